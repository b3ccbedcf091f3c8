/*
 * Shows the web page at cacheLink in an embedded browser. The caller sets cacheLink before the
 * form loads, and the Back menu item closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BasicGPSOuput
{
    /// <summary>
    /// The geocaching.com page of a cache imported from a LOC file.
    /// </summary>
    public class CacheDetails : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        public string cacheLink = "";

        public CacheDetails()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Back";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(240, 268);
            // 
            // CacheDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.webBrowser1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "CacheDetails";
            this.Text = "Cache Details";
            this.Load += new System.EventHandler(this.CacheDetails_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void CacheDetails_Load(object sender, EventArgs e)
        {
            try
            {
                // An empty link or one that is not an absolute URI makes the Uri constructor
                // throw, and the catch below reports it in a message box.
                webBrowser1.Url = new Uri(cacheLink);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in 'CacheDetails_Load()': " + ex.Message.ToString());
            }
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
