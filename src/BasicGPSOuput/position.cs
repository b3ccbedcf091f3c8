using System;

namespace BasicGPSOuput
{
    /// <summary>
    /// A saved cache: one entry of PositionsFile.gpsd.
    /// </summary>
    public class position
    {
        /// <summary>
        /// Strings start empty, not null, so a fresh entry needs no null checks.
        /// </summary>
        public string name = "";
        public double Latitude = 0;
        public double Longitude = 0;
        //page address (LOC import), cache description (GPX import) or '*'
        public string link = "";
        //0 not set, 1 FOUND, 2 NOT FOUND
        public int status = 0;
        public string code = "";
    }
}
