// Stand-in for the GPS device behind Windows Mobile's GPS Intermediate Driver, in the shape of the
// managed wrapper that Windows Mobile programs use for it. It reads fixes from the text file named by
// the environment variable BASICGPS_FIXES, one fix a line: latitude;longitude;altitude in m;heading in
// degrees, with '.' decimals. Each GetPosition() returns the next line's fix and the last line repeats;
// with no variable or no file it returns a position with no valid fix.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.WindowsMobile.Samples.Location
{
    public class GpsPosition
    {
        public double Latitude = 0;
        public bool LatitudeValid = false;
        public double Longitude = 0;
        public bool LongitudeValid = false;
        public double SeaLevelAltitude = 0;
        public bool SeaLevelAltitudeValid = false;
        public double Heading = 0;
        public bool HeadingValid = false;
    }

    public class Gps
    {
        private List<string> fixes = new List<string>();
        private int next = 0;

        public void Open()
        {
            fixes.Clear();
            next = 0;
            string path = Environment.GetEnvironmentVariable("BASICGPS_FIXES");
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0)
                {
                    fixes.Add(line);
                }
            }
        }

        public void Close()
        {
            fixes.Clear();
        }

        public GpsPosition GetPosition()
        {
            GpsPosition position = new GpsPosition();
            if (fixes.Count == 0)
            {
                return position;
            }
            string[] values = fixes[Math.Min(next, fixes.Count - 1)].Split(';');
            next++;

            position.Latitude = double.Parse(values[0], CultureInfo.InvariantCulture);
            position.Longitude = double.Parse(values[1], CultureInfo.InvariantCulture);
            position.SeaLevelAltitude = double.Parse(values[2], CultureInfo.InvariantCulture);
            position.Heading = double.Parse(values[3], CultureInfo.InvariantCulture);
            position.LatitudeValid = true;
            position.LongitudeValid = true;
            position.SeaLevelAltitudeValid = true;
            position.HeadingValid = true;
            return position;
        }
    }
}
