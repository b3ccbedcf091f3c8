/*
 * Plain record of one log entry; its date defaults to the moment of construction.
 */
using System;
using System.Windows.Forms;

namespace BasicGPSOuput
{
    class logEntry
    {
        public int Id = 0;
        public string Finder = "";
        public DateTime fDate = DateTime.Now;
        public string type = "";
        public string entry = "";
    }
}
