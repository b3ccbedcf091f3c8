/*
 * Lets the user view and change display and audio settings held in a SetupOptions object. On load
 * the form replaces defaultOptions with a fresh instance, calls loadDefaults and maps each stored
 * string onto a check box. Update maps the boxes back to strings, calls update and closes, while
 * Cancel just closes. Two check-box pairs, miles/kilometers and degrees-minutes/decimal, act like
 * radio buttons through their CheckStateChanged handlers. A separate button deletes two registry
 * values under the GPS Settings control panel key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;

namespace BasicGPSOuput
{
	/// <summary>
	/// Summary description for Options.
	/// </summary>
	public class Options : System.Windows.Forms.Form
	{
        private System.Windows.Forms.CheckBox chkAudio;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.CheckBox chkDiv100;
        private System.Windows.Forms.CheckBox chkDipslayName;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox chkHideAlt;
        private System.Windows.Forms.CheckBox chkNM;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.chkAudio = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.chkDipslayName = new System.Windows.Forms.CheckBox();
            this.chkDiv100 = new System.Windows.Forms.CheckBox();
            this.btnSettings = new System.Windows.Forms.Button();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.chkHideAlt = new System.Windows.Forms.CheckBox();
            this.chkNM = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkAudio
            // 
            this.chkAudio.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.chkAudio.ForeColor = System.Drawing.Color.White;
            this.chkAudio.Location = new System.Drawing.Point(2, 133);
            this.chkAudio.Name = "chkAudio";
            this.chkAudio.Size = new System.Drawing.Size(199, 20);
            this.chkAudio.TabIndex = 6;
            this.chkAudio.Text = "\'Distance to Destination\' anouncements";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(13, 287);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 20);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(143, 287);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(72, 20);
            this.btnUpdate.TabIndex = 11;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkBox1.ForeColor = System.Drawing.Color.White;
            this.checkBox1.Location = new System.Drawing.Point(2, 159);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(186, 20);
            this.checkBox1.TabIndex = 7;
            this.checkBox1.Text = "\'Compass-in-your-head\' Audio";
            // 
            // chkDipslayName
            // 
            this.chkDipslayName.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.chkDipslayName.ForeColor = System.Drawing.Color.White;
            this.chkDipslayName.Location = new System.Drawing.Point(2, 107);
            this.chkDipslayName.Name = "chkDipslayName";
            this.chkDipslayName.Size = new System.Drawing.Size(188, 20);
            this.chkDipslayName.TabIndex = 5;
            this.chkDipslayName.Text = "Display Cache Name on Main Screen";
            // 
            // chkDiv100
            // 
            this.chkDiv100.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.chkDiv100.ForeColor = System.Drawing.Color.White;
            this.chkDiv100.Location = new System.Drawing.Point(2, 185);
            this.chkDiv100.Name = "chkDiv100";
            this.chkDiv100.Size = new System.Drawing.Size(199, 20);
            this.chkDiv100.TabIndex = 8;
            this.chkDiv100.Text = "Divide Lat/Lng by 100 (older GPS units)";
            // 
            // btnSettings
            // 
            this.btnSettings.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.btnSettings.Location = new System.Drawing.Point(15, 263);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(186, 17);
            this.btnSettings.TabIndex = 9;
            this.btnSettings.Text = "Enable Windows GPS Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // checkBox2
            // 
            this.checkBox2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkBox2.ForeColor = System.Drawing.Color.White;
            this.checkBox2.Location = new System.Drawing.Point(2, 3);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(216, 20);
            this.checkBox2.TabIndex = 12;
            this.checkBox2.Text = "Display Distances in Miles";
            this.checkBox2.CheckStateChanged += new System.EventHandler(this.checkBox2_CheckStateChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkBox3.ForeColor = System.Drawing.Color.White;
            this.checkBox3.Location = new System.Drawing.Point(2, 29);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(188, 20);
            this.checkBox3.TabIndex = 13;
            this.checkBox3.Text = "Display Distances in Kilometers";
            this.checkBox3.CheckStateChanged += new System.EventHandler(this.checkBox3_CheckStateChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkBox4.ForeColor = System.Drawing.Color.White;
            this.checkBox4.Location = new System.Drawing.Point(2, 55);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(213, 20);
            this.checkBox4.TabIndex = 14;
            this.checkBox4.Text = "Show Position in Degrees Minutes Format";
            this.checkBox4.CheckStateChanged += new System.EventHandler(this.checkBox4_CheckStateChanged);
            // 
            // checkBox5
            // 
            this.checkBox5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkBox5.ForeColor = System.Drawing.Color.White;
            this.checkBox5.Location = new System.Drawing.Point(2, 81);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(214, 20);
            this.checkBox5.TabIndex = 15;
            this.checkBox5.Text = "Show Position in Decimal (eg. 55.67587 N)";
            this.checkBox5.CheckStateChanged += new System.EventHandler(this.checkBox5_CheckStateChanged);
            // 
            // chkHideAlt
            // 
            this.chkHideAlt.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.chkHideAlt.ForeColor = System.Drawing.Color.White;
            this.chkHideAlt.Location = new System.Drawing.Point(2, 211);
            this.chkHideAlt.Name = "chkHideAlt";
            this.chkHideAlt.Size = new System.Drawing.Size(222, 20);
            this.chkHideAlt.TabIndex = 16;
            this.chkHideAlt.Text = "Move Altitude Label (320x320 Displays Only)";
            // 
            // chkNM
            // 
            this.chkNM.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.chkNM.ForeColor = System.Drawing.Color.White;
            this.chkNM.Location = new System.Drawing.Point(3, 237);
            this.chkNM.Name = "chkNM";
            this.chkNM.Size = new System.Drawing.Size(222, 20);
            this.chkNM.TabIndex = 17;
            this.chkNM.Text = "Display Range in Nautical Miles (NM)";
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.chkNM);
            this.Controls.Add(this.chkHideAlt);
            this.Controls.Add(this.checkBox5);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.chkDipslayName);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.chkAudio);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.chkDiv100);
            this.Controls.Add(this.btnCancel);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.Text = "Basic GPS - Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Options_KeyDown);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Options_Load overwrites this with a new instance, so any object assigned before the form
        /// loads is discarded.
        /// </summary>
        public SetupOptions defaultOptions = new SetupOptions();

		public Options()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
            // *** Set the values that will be saved to the options file ***
            if (checkBox2.Checked)
            {
                // The nautical-mile flag only counts with miles: miles plus chkNM gives MilesNM,
                // and kilometers ignores chkNM.
                if (chkNM.Checked)
                {
                    defaultOptions.disUnits = "MilesNM";
                }
                else
                {
                    defaultOptions.disUnits = "Miles";
                }
            }

            // Tested after the miles branch, so Kilometers wins if both boxes are checked; with
            // neither checked, disUnits keeps the value from Options_Load.
            if (checkBox3.Checked)
            {
                defaultOptions.disUnits = "Kilometers";
            }

            if (checkBox4.Checked)
            {
                defaultOptions.posUnits = "DMSFormat";
            }

            // Same pattern for position format: Decimal wins over DMSFormat, and with neither box
            // checked posUnits is left as loaded.
            if (checkBox5.Checked)
            {
                defaultOptions.posUnits = "Decimal";
            }

            // The remaining options are two-valued, each box writing one of two fixed strings that
            // Options_Load compares against.
            if (chkAudio.Checked)
            {
                defaultOptions.audio = "AudioON";
            }
            else
            {
                defaultOptions.audio = "AudioOFF";
            }

            if (chkDipslayName.Checked)
            {
                defaultOptions.nameOnScreen = "Name";
            }
            else
            {
                defaultOptions.nameOnScreen = "NoName";
            }

            if (chkDiv100.Checked)
            {
                defaultOptions.division = "DIV100";
            }
            else
            {
                defaultOptions.division = "DIV1";
            }

            if (chkHideAlt.Checked)
            {
                defaultOptions.hideAlt = "hide";
            }
            else
            {
                defaultOptions.hideAlt = "show";
            }

            defaultOptions.update();

            Close();
		}

        private void Options_Load(object sender, System.EventArgs e)
        {
            // Starting from a fresh loadDefaults means the form never shows values left over from
            // an earlier, unsaved state of this field.
            defaultOptions = new SetupOptions();
            defaultOptions.loadDefaults();

            // Any disUnits other than Miles or MilesNM, including an unrecognised string, shows as
            // kilometers; for example MilesNM checks both miles and chkNM.
            if (defaultOptions.disUnits.Equals("Miles") || defaultOptions.disUnits.Equals("MilesNM"))
            {
                if (defaultOptions.disUnits.Equals("Miles"))
                {
                    checkBox2.Checked = true;
                    checkBox3.Checked = false;
                    chkNM.Checked = false;
                }

                if (defaultOptions.disUnits.Equals("MilesNM"))
                {
                    // Setting checkBox2 fires its handler, which already unchecks checkBox3 before
                    // the explicit assignment below.
                    checkBox2.Checked = true;
                    checkBox3.Checked = false;
                    chkNM.Checked = true;
                }
            }
            else
            {
                checkBox2.Checked = false;
                checkBox3.Checked = true;
                chkNM.Checked = false;
            }

            // Likewise any value other than DMSFormat shows as decimal.
            if (defaultOptions.posUnits.Equals("DMSFormat"))
            {
                checkBox4.Checked = true;
                checkBox5.Checked = false;
            }
            else
            {
                checkBox4.Checked = false;
                checkBox5.Checked = true;
            }

            // Audio counts as on unless the value is exactly AudioOFF, whereas the later flags
            // count as off unless they match their on-string.
            if (defaultOptions.audio.Equals("AudioOFF"))
            {
                chkAudio.Checked = false;
            }
            else
            {
                chkAudio.Checked = true;
            }

            if (defaultOptions.nameOnScreen.Equals("Name"))
            {
                chkDipslayName.Checked = true;
            }
            else
            {
                chkDipslayName.Checked = false;
            }

            if (defaultOptions.division.Equals("DIV100"))
            {
                chkDiv100.Checked = true;
            }
            else
            {
                chkDiv100.Checked = false;
            }

            if (defaultOptions.hideAlt.Equals("hide"))
            {
                chkHideAlt.Checked = true;
            }
            else
            {
                chkHideAlt.Checked = false;
            }
        }


        private void Options_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Left)
            {
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Right)
            {
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
            }
        }

        private void showGPSSettings()
        {
            try
            {
                // Opened writable because values are deleted; if the key is absent, OpenSubKey
                // returns null and the next call throws into the catch.
                using (RegistryKey key1 = Registry.LocalMachine.OpenSubKey("ControlPanel\\GPS Settings", true))
                {
                    // Each value is deleted only when present, since DeleteValue throws for a
                    // missing name.
                    if (key1.GetValue("Hide") != null)
                        key1.DeleteValue("Hide");
                    if (key1.GetValue("Redirect") != null)
                        key1.DeleteValue("Redirect");
                }
            }
            catch (Exception e)
            {
                // Any failure is dropped without telling the caller.
                e = null;
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            showGPSSettings();
            // Disabled after one attempt whether or not the deletes succeeded.
            btnSettings.Enabled = false;
        }

        /// <summary>
        /// Flips checkBox3 to the opposite state; its handler then sets checkBox2 to the value it
        /// already has, so no further event fires and the chain stops.
        /// </summary>
        private void checkBox2_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox2.Checked)
            {
                checkBox3.Checked = false;
            }
            else
            {
                checkBox3.Checked = true;
            }
        }

        private void checkBox3_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox3.Checked)
            {
                checkBox2.Checked = false;
                // Choosing kilometers also clears chkNM; unchecking kilometers does not restore
                // it.
                chkNM.Checked = false;
            }
            else
            {
                checkBox2.Checked = true;
            }
        }

        /// <summary>
        /// Same mutual exclusion for the position-format pair as checkBox2 and checkBox3.
        /// </summary>
        private void checkBox4_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox4.Checked)
            {
                checkBox5.Checked = false;
            }
            else
            {
                checkBox5.Checked = true;
            }
        }

        private void checkBox5_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox5.Checked)
            {
                checkBox4.Checked = false;
            }
            else
            {
                checkBox4.Checked = true;
            }
        }
    }
}
