/*
 * Shows a static map image of the current position in a WebBrowser, optionally with a second
 * marker for a target, and lets the user change the zoom and map type. Callers fill Latitude and
 * Longitude and optionally TarLat, TarLong and zoom. Map_Load chooses a starting zoom and loads
 * the URL built by GenerateURL, and every command that changes zoom or sat rebuilds and reloads
 * it. The form closes either through Back, leaving refresh false, or when the 90-second timer
 * fires, setting refresh true.
 */
#region Using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
#endregion


namespace BasicGPSOuput
{
	/// <summary>
	/// Summary description for Map.
	/// </summary>
	public class Map : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Current position, read by GenerateURL each time a URL is built; it supplies both the map
        /// centre and the first marker.
        /// </summary>
        public double Latitude;
        public double Longitude;
        /// <summary>
        /// Target position. GenerateURL treats the target as absent only when both values are
        /// exactly 0, and then leaves out the second marker.
        /// </summary>
        public double TarLat;
        public double TarLong;
        /// <summary>
        /// 0 selects the road map and any other value the hybrid map; the Sat and Map items set it.
        /// </summary>
        public int sat = 0;
        /// <summary>
        /// Records which path closed the form: true after a timer tick, false after Back.
        /// </summary>
        public bool refresh = false;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private MenuItem menuItem1;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private Timer timer1;
        private MenuItem menuItem2;
        private MenuItem menuItem5;
        /// <summary>
        /// Pieces that GenerateURL joins: the base with the centre parameter, a marker prefix for
        /// the current position, a marker prefix for the target, and the closing parameters.
        /// Coordinates are appended directly after each marker prefix.
        /// </summary>
        public string urlx = "http://maps.google.com/maps/api/staticmap?center=";
        public string urlYou = "&markers=size:mid|color:red|label:A|";
        public string urlcache = "&markers=size:mid|color:blue|label:B|";
        public string urlend = "&sensor=true&key=YOUR_API_KEY";



		public Map()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Web Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem3);
            this.mainMenu1.MenuItems.Add(this.menuItem4);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            this.mainMenu1.MenuItems.Add(this.menuItem5);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Back";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Zoom In";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Zoom Out";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Sat";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Map";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(240, 268);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 90000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Map
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.webBrowser1);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Map";
            this.Text = "Google Map";
            this.Load += new System.EventHandler(this.Map_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Map_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Back clears refresh before closing, so the close is recorded as the user's and not the
        /// timer's.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            refresh = false;
            Close();
        }

        /// <summary>
        /// Zoom level sent in the URL. The zoom commands keep it within 3..17, Map_Load may set it
        /// to 10 or 12, and a caller may preset it.
        /// </summary>
        public int zoom;
        /// <summary>
        /// With a target whose coordinates are both nonzero, zoom is forced to 12 and any preset is
        /// replaced; otherwise a preset zoom is kept and 0 becomes 10. Return also calls this, so
        /// pressing it with a target resets the zoom to 12, while without one it just reloads at
        /// the current zoom.
        /// </summary>
        private void Map_Load(object sender, EventArgs e)
        {
            if (TarLat != 0 && TarLong != 0)
                zoom = 12;

            if (zoom == 0)
               zoom = 10;
            
            webBrowser1.Url = new Uri(GenerateURL());

        }

        /// <summary>
        /// Covers four cases: road map or hybrid, each with or without the target marker. Every
        /// case asks for a 255 by 255 image centred on the current position, which also gets the
        /// first marker; only the road-map cases add mobile=true.
        /// </summary>
        private string GenerateURL()
        {
            if (sat == 0)
            {
                if (TarLat == 0 && TarLong == 0)
                {
                    return urlx.ToString()  + changeDecimalSeperator(Latitude) + "," + changeDecimalSeperator(Longitude) +
                            "&zoom=" + zoom.ToString() + "&size=255x255&maptype=roadmap&mobile=true" + urlYou.ToString() + changeDecimalSeperator(Latitude) + "," + 
                            changeDecimalSeperator(Longitude) + urlend.ToString();
                }
                else
                {
                    return urlx.ToString() + changeDecimalSeperator(Latitude) + "," + changeDecimalSeperator(Longitude) +
                          "&zoom=" + zoom.ToString() + "&size=255x255&maptype=roadmap&mobile=true" + urlYou.ToString() + changeDecimalSeperator(Latitude) + "," +
                          changeDecimalSeperator(Longitude) + urlcache.ToString() + changeDecimalSeperator(TarLat) + "," + 
                          changeDecimalSeperator(TarLong) + urlend.ToString();
                }
            }
            else
            {
                 if (TarLat == 0 && TarLong == 0)
                {
                    return urlx.ToString() + changeDecimalSeperator(Latitude) + "," + changeDecimalSeperator(Longitude) +
                            "&zoom=" + zoom.ToString() + "&size=255x255&maptype=hybrid" + urlYou.ToString() + changeDecimalSeperator(Latitude) + "," +
                            changeDecimalSeperator(Longitude) + urlend.ToString();
                }
                else
                {
                    return urlx.ToString() + changeDecimalSeperator(Latitude) + "," + changeDecimalSeperator(Longitude) +
                          "&zoom=" + zoom.ToString() + "&size=255x255&maptype=hybrid" + urlYou.ToString() + changeDecimalSeperator(Latitude) + "," +
                          changeDecimalSeperator(Longitude) + urlcache.ToString() + changeDecimalSeperator(TarLat) + "," +
                          changeDecimalSeperator(TarLong) + urlend.ToString();
                 }
            }
            
             
        }

        /// <summary>
        /// double.ToString follows the current culture, so where the decimal separator is a comma,
        /// 51.5 is written as 51,5. Replacing the comma gives 51.5 in the URL. On an exception it
        /// shows a message and returns whatever retValue holds.
        /// </summary>
        private string changeDecimalSeperator( double value )
        {
            string retValue = string.Empty;
            try
            {
                retValue = value.ToString();
                if( retValue.IndexOf(",") > 0 )
                    return retValue.Replace(",",".");
                else
                    return retValue;
            }
            catch( Exception exp )
            {
                MessageBox.Show("Error in 'changeDecimalSeperator()': " + exp.Message.ToString() );
            }
            return retValue;
        }

        /// <summary>
        /// Zooms in by one, capped at 17, and reloads; at 17 the click reloads the same URL.
        /// </summary>
        private void menuItem3_Click(object sender, EventArgs e)
        {
            zoom++;
            if (zoom > 17)
                zoom = 17;
            webBrowser1.Url = new Uri(GenerateURL());
        }

        /// <summary>
        /// Zooms out by one, floored at 3, and reloads.
        /// </summary>
        private void menuItem4_Click(object sender, EventArgs e)
        {
            zoom--;
            if (zoom < 3)
                zoom = 3;
            webBrowser1.Url = new Uri(GenerateURL());
        }

        /// <summary>
        /// KeyPreview is true, so the form gets these keys before the browser control does. Up and
        /// Down zoom, Left acts as Back, Return reruns Map_Load, and Right does nothing.
        /// </summary>
        private void Map_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                menuItem3_Click(sender, e);
            }
            if (e.KeyCode == Keys.Down)
            {
                menuItem4_Click(sender, e);
            }
            if (e.KeyCode == Keys.Left)
            {
                menuItem1_Click(sender, e);
            }
            if (e.KeyCode == Keys.Right)
            {

            }
            if (e.KeyCode == Keys.Return)
            {
                Map_Load(sender, e);
            }
        }

        /// <summary>
        /// With a 90000 ms interval, this closes the form 90 seconds after the timer starts and
        /// marks the close as a refresh.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            refresh = true;
            Close();
        }

        /// <summary>
        /// Switches to hybrid and reloads with the current zoom and markers.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            sat = 1;
            webBrowser1.Url = new Uri(GenerateURL());
        }

        /// <summary>
        /// Switches back to the road map and reloads.
        /// </summary>
        private void menuItem5_Click(object sender, EventArgs e)
        {
            sat = 0;
            webBrowser1.Url = new Uri(GenerateURL());
        }
	}
}
