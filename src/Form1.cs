/*
 * Drives the main screen: a one-second timer reads a fix from the GPS, formats its coordinates and
 * altitude as the loaded settings say, turns the compass to the heading and, once a cache is
 * chosen, works out the great-circle distance and bearing to it. The target coordinates live in
 * fields that the Select Cache dialog fills and that showDestination, the map and the audio steps
 * all read. Settings are read again from file after the Options dialog closes and take effect at
 * once. Form1_Load must run before the first tick, because it loads the settings and opens the
 * GPS.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Samples.Location;

namespace BasicGPSOuput
{
    /// <summary>
    /// Main screen: the GPS fix, the compass and the distance and bearing to the chosen cache.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuSelect;
        private System.Windows.Forms.MenuItem menuMenu;
        private System.Windows.Forms.MenuItem menuSave;
        private System.Windows.Forms.MenuItem menuImport;
        private System.Windows.Forms.MenuItem menuMap;
        private System.Windows.Forms.MenuItem menuOptions;
        private System.Windows.Forms.MenuItem menuExit;
        private System.Windows.Forms.Label lblLatitude;
        private System.Windows.Forms.Label lblLongitude;
        private System.Windows.Forms.Label lblAltitude;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.Label lblBearing;
        private System.Windows.Forms.Label lblName;
        private BasicGPSOuput.Compass2 compass2;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Opened in Form1_Load and closed in Dispose; GetPosition is called once per tick.
        /// </summary>
        private Gps gps = new Gps();
        private SetupOptions myOptions = new SetupOptions();
        private bool hasFix = false;
        /// <summary>
        /// The last valid fix, after any division by 100. It keeps its old value while there is no
        /// fix, and Save Position and Map use it as it stands.
        /// </summary>
        private double latitude = 0;
        private double longitude = 0;
        /// <summary>
        /// A target of exactly 0,0 counts as no cache chosen everywhere in this class, and Cancel
        /// on the Select Cache dialog hands back 0,0 to clear it.
        /// </summary>
        private double tarLatitude = 0;
        private double tarLongitude = 0;
        private string tarName = "";
        /// <summary>
        /// Carried from one Map dialog to the next, including across the refresh loop in
        /// menuMap_Click.
        /// </summary>
        private int mapZoom = 0;
        private int mapSat = 0;
        //announcement distances in m, and how many of them the cache is already inside
        private double[] audioSteps = new double[] { 100, 50, 20, 10 };
        /// <summary>
        /// Reset to 0 when a new cache is chosen. announceDistance sounds only when the count
        /// rises, so moving away and coming back in sounds again.
        /// </summary>
        private int audioStep = 0;

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped before the GPS is closed, so no later tick calls GetPosition
            // after Close.
            if (disposing)
            {
                //closed by the title bar as well as by Exit
                timer1.Enabled = false;
                gps.Close();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuSelect = new System.Windows.Forms.MenuItem();
            this.menuMenu = new System.Windows.Forms.MenuItem();
            this.menuSave = new System.Windows.Forms.MenuItem();
            this.menuImport = new System.Windows.Forms.MenuItem();
            this.menuMap = new System.Windows.Forms.MenuItem();
            this.menuOptions = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.lblLatitude = new System.Windows.Forms.Label();
            this.lblLongitude = new System.Windows.Forms.Label();
            this.lblAltitude = new System.Windows.Forms.Label();
            this.lblDistance = new System.Windows.Forms.Label();
            this.lblBearing = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.compass2 = new BasicGPSOuput.Compass2();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSelect);
            this.mainMenu1.MenuItems.Add(this.menuMenu);
            // 
            // menuSelect
            // 
            this.menuSelect.Text = "Select Cache";
            this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menuMenu
            // 
            this.menuMenu.MenuItems.Add(this.menuSave);
            this.menuMenu.MenuItems.Add(this.menuImport);
            this.menuMenu.MenuItems.Add(this.menuMap);
            this.menuMenu.MenuItems.Add(this.menuOptions);
            this.menuMenu.MenuItems.Add(this.menuExit);
            this.menuMenu.Text = "Menu";
            // 
            // menuSave
            // 
            this.menuSave.Text = "Save Position";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuImport
            // 
            this.menuImport.Text = "Import";
            this.menuImport.Click += new System.EventHandler(this.menuImport_Click);
            // 
            // menuMap
            // 
            this.menuMap.Text = "Map";
            this.menuMap.Click += new System.EventHandler(this.menuMap_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.Text = "Options";
            this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
            // 
            // menuExit
            // 
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // lblLatitude
            // 
            this.lblLatitude.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblLatitude.ForeColor = System.Drawing.Color.White;
            this.lblLatitude.Location = new System.Drawing.Point(3, 3);
            this.lblLatitude.Name = "lblLatitude";
            this.lblLatitude.Size = new System.Drawing.Size(234, 20);
            this.lblLatitude.Text = "No fix";
            // 
            // lblLongitude
            // 
            this.lblLongitude.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblLongitude.ForeColor = System.Drawing.Color.White;
            this.lblLongitude.Location = new System.Drawing.Point(3, 23);
            this.lblLongitude.Name = "lblLongitude";
            this.lblLongitude.Size = new System.Drawing.Size(234, 20);
            // 
            // lblAltitude
            // 
            this.lblAltitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblAltitude.ForeColor = System.Drawing.Color.White;
            this.lblAltitude.Location = new System.Drawing.Point(3, 43);
            this.lblAltitude.Name = "lblAltitude";
            this.lblAltitude.Size = new System.Drawing.Size(113, 16);
            // 
            // lblDistance
            // 
            this.lblDistance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblDistance.ForeColor = System.Drawing.Color.White;
            this.lblDistance.Location = new System.Drawing.Point(124, 66);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(113, 20);
            // 
            // lblBearing
            // 
            this.lblBearing.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblBearing.ForeColor = System.Drawing.Color.White;
            this.lblBearing.Location = new System.Drawing.Point(124, 90);
            this.lblBearing.Name = "lblBearing";
            this.lblBearing.Size = new System.Drawing.Size(113, 16);
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Location = new System.Drawing.Point(3, 190);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(234, 16);
            // 
            // compass2
            // 
            this.compass2.BackColor = System.Drawing.Color.LightSteelBlue;
            this.compass2.Location = new System.Drawing.Point(3, 66);
            this.compass2.Name = "compass2";
            this.compass2.range = 40;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.compass2);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblBearing);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.lblAltitude);
            this.Controls.Add(this.lblLongitude);
            this.Controls.Add(this.lblLatitude);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "Basic GPS";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void Form1_Load(object sender, EventArgs e)
        {
            // Settings come first so the altitude label is placed before the first tick, and the
            // timer starts only after the GPS is open.
            loadOptions();
            gps.Open();
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            showPosition(gps.GetPosition());
        }

        private void showPosition(GpsPosition fix)
        {
            try
            {
                // Without a valid fix the coordinates keep their last values and showDestination
                // is skipped, so the distance, bearing and compass stay as last drawn.
                if (!fix.LatitudeValid || !fix.LongitudeValid)
                {
                    hasFix = false;
                    lblLatitude.Text = "No fix";
                    lblLongitude.Text = "";
                    lblAltitude.Text = "";
                    return;
                }
                hasFix = true;
                latitude = fix.Latitude;
                longitude = fix.Longitude;
                // DIV100 divides the raw values by 100, so 5598.95 and -367.2 become 55.9895 and
                // -3.672.
                if (myOptions.division.Equals("DIV100"))
                {
                    latitude = latitude / 100;
                    longitude = longitude / 100;
                }

                if (myOptions.posUnits.Equals("DMSFormat"))
                {
                    lblLatitude.Text = Target.getDMFormat("Lat", latitude);
                    lblLongitude.Text = Target.getDMFormat("Long", longitude);
                }
                else
                {
                    // Prints the magnitude to five places with a hemisphere letter, so -3.672
                    // gives "3.67200 W".
                    lblLatitude.Text = Math.Abs(latitude).ToString("0.00000") + (latitude < 0 ? " S" : " N");
                    lblLongitude.Text = Math.Abs(longitude).ToString("0.00000") + (longitude < 0 ? " W" : " E");
                }

                lblAltitude.Text = fix.SeaLevelAltitudeValid ? "Alt: " + fix.SeaLevelAltitude.ToString("0") + " m" : "";
                if (fix.HeadingValid)
                {
                    // The heading is rounded to the nearest degree and 360 wraps to 0. Without a
                    // valid heading the compass keeps its last heading.
                    compass2.heading = Convert.ToInt32(fix.Heading) % 360;
                }
                showDestination();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in 'showPosition()': " + ex.Message.ToString());
            }
        }

        private void showDestination()
        {
            // showcache is set before the fix check, so the compass hides the cache marker as soon
            // as the target is cleared, even with no fix.
            compass2.showcache = tarLatitude != 0 || tarLongitude != 0;
            if (!compass2.showcache || !hasFix)
            {
                lblDistance.Text = "";
                lblBearing.Text = "";
                lblName.Text = "";
                compass2.Invalidate();
                return;
            }

            //great-circle distance and initial bearing
            double lat1 = latitude * Math.PI / 180;
            double lat2 = tarLatitude * Math.PI / 180;
            double dLong = (tarLongitude - longitude) * Math.PI / 180;
            // Haversine term. From 55.9895,-3.672 to 55.95,-3.2 the distance comes to about 29698
            // m.
            double a = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLong / 2), 2);
            double metres = 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            double bearing = Math.Atan2(Math.Sin(dLong) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLong)) * 180 / Math.PI;
            // Atan2 gives -180..180, and adding 360 before rounding and taking % 360 maps that to
            // 0..359. So -90 becomes 270, 359.6 rounds to 360 and becomes 0, and the route above
            // gives 98.
            compass2.bearing = Convert.ToInt32(bearing + 360) % 360;

            // Any disUnits value other than Miles or MilesNM falls back to kilometres. 29698 m
            // shows as 18.454 mi, 16.036 NM or 29.698 km.
            if (myOptions.disUnits.Equals("Miles"))
            {
                lblDistance.Text = (metres / 1609.344).ToString("0.000") + " mi";
            }
            else if (myOptions.disUnits.Equals("MilesNM"))
            {
                lblDistance.Text = (metres / 1852).ToString("0.000") + " NM";
            }
            else
            {
                lblDistance.Text = (metres / 1000).ToString("0.000") + " km";
            }
            // (char)176 is the degree sign.
            lblBearing.Text = "Bearing: " + compass2.bearing.ToString() + (char)176;
            // The cache name is shown only under the Name setting.
            lblName.Text = myOptions.nameOnScreen.Equals("Name") ? tarName : "";
            compass2.Invalidate();
            // Runs on every redraw with a valid fix and a target, including the redraws after
            // Select and Options.
            announceDistance(metres);
        }

        private void announceDistance(double metres)
        {
            // With audio off, audioStep is not updated at all, so it keeps its last value.
            if (!myOptions.audio.Equals("AudioON"))
            {
                return;
            }
            // step counts how many of the descending thresholds the distance is under. 150 m gives
            // 0, 80 m is under 100 only and gives 1, 30 m gives 2, and 5 m gives 4.
            int step = 0;
            while (step < audioSteps.Length && metres < audioSteps[step])
            {
                step++;
            }
            // Sounds only when the step rises above the stored one, so staying inside a ring is
            // silent and entering each smaller ring sounds.
            if (step > audioStep)
            {
                SystemSounds.Exclamation.Play();
            }
            // Stored even when nothing sounds, so moving away lowers the step and a later approach
            // sounds again.
            audioStep = step;
        }

        private void loadOptions()
        {
            // Starting from a fresh SetupOptions means a missing or short file gives the built-in
            // defaults, not values kept from earlier.
            myOptions = new SetupOptions();
            myOptions.loadDefaults();
            // "hide" moves the altitude into the right column under the bearing. Any other value
            // puts it back under the longitude.
            if (myOptions.hideAlt.Equals("hide"))
            {
                lblAltitude.Location = new System.Drawing.Point(124, 110);
            }
            else
            {
                lblAltitude.Location = new System.Drawing.Point(3, 43);
            }
        }

        private void menuSelect_Click(object sender, EventArgs e)
        {
            Target target = new Target();
            target.myOptions = myOptions;
            // The current target is handed to the dialog only when one is set.
            if (tarLatitude != 0 || tarLongitude != 0)
            {
                target.existingCache = true;
                target.tarLatitude = tarLatitude;
                target.tarLongitude = tarLongitude;
            }
            target.ShowDialog();

            // Whatever the dialog leaves is taken, so Cancel, which leaves 0,0 and an empty name,
            // clears the target.
            tarLatitude = target.tarLatitude;
            tarLongitude = target.tarLongitude;
            tarName = target.tarName;
            // Announcements start again for the new cache.
            audioStep = 0;
            target.Dispose();
            // Redraws at once instead of waiting for the next tick.
            showDestination();
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            Target target = new Target();
            target.myOptions = myOptions;
            target.newPoint = true;
            // Saves the last fix as it stands, which is 0,0 if no fix has come yet.
            target.tarLatitude = latitude;
            target.tarLongitude = longitude;
            target.ShowDialog();
            target.Dispose();
        }

        private void menuImport_Click(object sender, EventArgs e)
        {
            Target target = new Target();
            target.myOptions = myOptions;
            // When opened this way the cache screen closes again after importing, as the
            // main-screen import test expects.
            target.importDirect = true;
            target.ShowDialog();
            target.Dispose();
        }

        private void menuMap_Click(object sender, EventArgs e)
        {
            Map map;
            // The Map dialog is opened again as long as it closes with refresh set, and zoom and
            // sat pass from each instance to the next.
            do
            {
                map = new Map();
                map.Latitude = latitude;
                map.Longitude = longitude;
                map.TarLat = tarLatitude;
                map.TarLong = tarLongitude;
                map.zoom = mapZoom;
                map.sat = mapSat;
                map.ShowDialog();
                mapZoom = map.zoom;
                mapSat = map.sat;
                map.Dispose();
            }
            while (map.refresh);
        }

        private void menuOptions_Click(object sender, EventArgs e)
        {
            Options options = new Options();
            options.ShowDialog();
            options.Dispose();
            // Settings are read again from file whether the dialog saved or cancelled, and
            // showDestination applies the new units and name at once.
            loadOptions();
            showDestination();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
