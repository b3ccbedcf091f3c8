/*
 * Holds six display settings as strings, starting from built-in defaults, and keeps them in a text
 * file beside the running assembly, one value a line in a fixed order. loadDefaults reads that
 * file into the fields and update writes them back in the same order. Form1 compares the strings
 * against fixed values, so an unknown value falls into the fallback branch.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BasicGPSOuput
{
    /// <summary>
    /// The settings that Options saves to BasicGPS.opts, one value a line.
    /// </summary>
    public class SetupOptions
    {
        public string disUnits = "Kilometers";
        public string posUnits = "Decimal";
        public string audio = "AudioOFF";
        public string nameOnScreen = "NoName";
        public string division = "DIV1";
        public string hideAlt = "show";

        private string optionsFile()
        {
            // The file sits in the folder of the running assembly, not in the working directory.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BasicGPS.opts");
        }

        public void loadDefaults()
        {
            try
            {
                if (!File.Exists(optionsFile()))
                {
                    return;
                }
                string[] values = File.ReadAllLines(optionsFile());
                // A file with fewer than six lines is ignored, so the defaults stay. Lines after
                // the sixth are never read.
                if (values.Length < 6)
                {
                    return;
                }
                disUnits = values[0];
                posUnits = values[1];
                audio = values[2];
                nameOnScreen = values[3];
                division = values[4];
                hideAlt = values[5];
            }
            catch (Exception ex)
            {
                // On a read error the fields keep the values they already held.
                MessageBox.Show("Error in 'loadDefaults()': " + ex.Message.ToString());
            }
        }

        public void update()
        {
            try
            {
                File.WriteAllLines(optionsFile(), new string[] { disUnits, posUnits, audio, nameOnScreen, division, hideAlt });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in 'update()': " + ex.Message.ToString());
            }
        }
    }
}
