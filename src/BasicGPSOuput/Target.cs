/*
 * Keeps a list of named cache positions in a delimited text file beside the executable, lets the
 * user pick, add, edit, delete and import entries on a Windows CE form, and hands the chosen
 * coordinates back through public fields. Before the form loads, the caller sets the flags, the
 * tar coordinates and myOptions; Target_Load then reads the file into Positions, sorts it by name
 * and fills the combo box and text boxes, and may switch into new-point or import-only mode. Every
 * change rewrites the whole file from Positions through WriteFile, and deletions and imports then
 * reread the file through reLoad. Coordinates appear either as decimal degrees or as hemisphere,
 * degree and minute text, depending on myOptions.posUnits; getDMFormat and parsePosition convert
 * between the two. Imported LOC and GPX files become position records, and the GPX detail is
 * packed as an XML string in the link field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Reflection;

namespace BasicGPSOuput
{
	/// <summary>
	/// Form for selecting, editing and importing cache locations.
	/// </summary>
	public class Target : System.Windows.Forms.Form
	{
		/// <summary>
		/// Output of the form. BtnSelect_Click sets these to the chosen entry, while Cancel, or
		/// Select with empty coordinates, resets them to 0, 0 and "". They are also inputs: with
		/// existingCache set, Target_Load picks the entry with exactly these coordinates, and with
		/// newPoint set, the new-entry fields are prefilled from them.
		/// </summary>
		public Double tarLatitude = 0;
		public Double tarLongitude = 0;
		public String tarName = "";

        public Double newTarLat = 0;
        public Double newTarLong = 0;

        /// <summary>
        /// One-shot switch read by Target_Load. When true, the load clears it, runs the import
        /// dialog and then closes the form, so the form opens only to import.
        /// </summary>
        public bool importDirect = false;

        /// <summary>
        /// When true, Target_Load and reLoad put the form into new-entry mode, prefilled with
        /// tarLatitude and tarLongitude. It also lets btnNew_Click clear the fields even when some
        /// of them are empty.
        /// </summary>
        public bool newPoint = false;
        /// <summary>
        /// When true at load, the first entry whose latitude and longitude equal tarLatitude and
        /// tarLongitude is preselected; btnCancel_Click resets it to false.
        /// </summary>
        public bool existingCache = false;

        /// <summary>
        /// In-memory copy of the position file, replaced as a whole by loadFile. It is sorted by
        /// name before it fills the combo box, so a combo index and a list index refer to the same
        /// entry.
        /// </summary>
        private List<position> Positions = new List<position>();
        /// <summary>
        /// The entry matched by the last combo selection. Delete removes this instance, and the two
        /// picture boxes open its link.
        /// </summary>
        private position selected = new position(); 

        /// <summary>
        /// Only the posUnits value is read here: "DMSFormat" selects hemisphere, degree and minute
        /// text, and any other value selects plain decimal degrees.
        /// </summary>
        public SetupOptions myOptions = new SetupOptions();

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cboDestination;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtLongitude;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtLatitude;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button BtnSelect;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnImport;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ComboBox cboCacheStatus;
		private System.Windows.Forms.Label label5;
		private MainMenu mainMenu1;
	
		private System.ComponentModel.IContainer components = null;

		public Target()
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
			// components is only disposed on an explicit Dispose call, and only when the designer
			// created a container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Target));
			this.label1 = new System.Windows.Forms.Label();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cboDestination = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cboCacheStatus = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.txtLongitude = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtLatitude = new System.Windows.Forms.TextBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnNew = new System.Windows.Forms.Button();
			this.BtnSelect = new System.Windows.Forms.Button();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(234, 12);
			this.label1.Text = "Select Cache";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(165, 193);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(72, 17);
			this.btnUpdate.TabIndex = 8;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(0, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 17);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cboDestination
			// 
			this.cboDestination.Location = new System.Drawing.Point(0, 15);
			this.cboDestination.Name = "cboDestination";
			this.cboDestination.Size = new System.Drawing.Size(240, 22);
			this.cboDestination.TabIndex = 1;
			this.cboDestination.SelectedIndexChanged += new System.EventHandler(this.cboDestination_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.SteelBlue;
			this.panel1.Controls.Add(this.cboCacheStatus);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.txtLongitude);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.txtLatitude);
			this.panel1.Controls.Add(this.txtName);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(0, 41);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 146);
			// 
			// cboCacheStatus
			// 
			this.cboCacheStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cboCacheStatus.Items.Add("Select Status");
			this.cboCacheStatus.Items.Add("FOUND");
			this.cboCacheStatus.Items.Add("NOT FOUND");
			this.cboCacheStatus.Location = new System.Drawing.Point(3, 123);
			this.cboCacheStatus.Name = "cboCacheStatus";
			this.cboCacheStatus.Size = new System.Drawing.Size(95, 20);
			this.cboCacheStatus.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Location = new System.Drawing.Point(3, 111);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(69, 13);
			this.label5.Text = "Cache Status";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(191, 94);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(30, 30);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(191, 52);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(30, 30);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// txtLongitude
			// 
			this.txtLongitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtLongitude.Location = new System.Drawing.Point(3, 89);
			this.txtLongitude.MaxLength = 20;
			this.txtLongitude.Name = "txtLongitude";
			this.txtLongitude.Size = new System.Drawing.Size(164, 19);
			this.txtLongitude.TabIndex = 0;
			this.txtLongitude.GotFocus += new System.EventHandler(this.txtLongitude_GotFocus);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(3, 74);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(161, 13);
			this.label4.Text = "Longitude (W)";
			// 
			// txtLatitude
			// 
			this.txtLatitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtLatitude.Location = new System.Drawing.Point(3, 52);
			this.txtLatitude.MaxLength = 20;
			this.txtLatitude.Name = "txtLatitude";
			this.txtLatitude.Size = new System.Drawing.Size(164, 19);
			this.txtLatitude.TabIndex = 0;
			this.txtLatitude.GotFocus += new System.EventHandler(this.txtLatitude_GotFocus);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(3, 14);
			this.txtName.MaxLength = 36;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(231, 21);
			this.txtName.TabIndex = 0;
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			this.txtName.GotFocus += new System.EventHandler(this.txtName_GotFocus);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(3, 38);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(161, 15);
			this.label3.Text = "Latitude (N)";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(95, 11);
			this.label2.Text = "Location Description";
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(81, 193);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(72, 17);
			this.btnNew.TabIndex = 7;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// BtnSelect
			// 
			this.BtnSelect.Location = new System.Drawing.Point(0, 193);
			this.BtnSelect.Name = "BtnSelect";
			this.BtnSelect.Size = new System.Drawing.Size(72, 17);
			this.BtnSelect.TabIndex = 6;
			this.BtnSelect.Text = "Select";
			this.BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
			// 
			// btnDel
			// 
			this.btnDel.Location = new System.Drawing.Point(81, 216);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(72, 17);
			this.btnDel.TabIndex = 10;
			this.btnDel.Text = "Delete";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(165, 216);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(72, 17);
			this.btnImport.TabIndex = 11;
			this.btnImport.Text = "Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			// 
			// Target
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnDel);
			this.Controls.Add(this.BtnSelect);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cboDestination);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.label1);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Target";
			this.Text = "Basic GPS - Select Cache";
			this.Load += new System.EventHandler(this.Target_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Target_KeyDown);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Saves the three text boxes as an entry, keyed by name. If an entry with the same name
		/// exists, it is replaced and keeps its link. Otherwise a new entry with link "*" and
		/// status 0 is added. The file is then rewritten, the combo box is rebuilt, and the saved
		/// name is reselected.
		/// </summary>
		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
            position loader = new position();
            bool exists = false;

            //strip separator chars from names
            txtName.Text = txtName.Text.Replace("|", "");
            // '|' and ';' are the entry and field separators that WriteFile writes and loadFile
            // splits on. A name still holding one would break the entry into pieces or change its
            // five-field count, and it would be dropped on the next load.
            txtName.Text = txtName.Text.Replace(";", "");

            // All three fields must hold text; otherwise the warning in the else branch is shown
            // and nothing is saved.
            if (txtName.Text.Length > 0 && txtLatitude.Text.Length > 0 && txtLongitude.Text.Length > 0)
            {
                if (!myOptions.posUnits.Equals("DMSFormat") && !checkDecimalInput())
                {
                    return;
                }

                // Names act as the key. Every entry with the typed name is visited; if duplicates
                // exist, loader ends up built from the last one, with that entry's link.
                foreach (position pos in Positions)
                {
                    if (pos.name.Equals(txtName.Text.ToString()))
                    {
                        loader.name = pos.name;

                        if (myOptions.posUnits.Equals("DMSFormat"))
                        {
                            double latx = getDecimalFormat(txtLatitude.Text.ToString());
                            // 999 is the failure value from getDecimalFormat, which has already
                            // shown its own message. It lies outside both the ±90 and ±180 ranges,
                            // so it cannot be a real coordinate.
                            if (latx == 999) { return; }
                            double longx = getDecimalFormat(txtLongitude.Text.ToString());
                            if (longx == 999) { return; }

                            // Both values must pass the inclusive range check: latitude from -90
                            // to 90 and longitude from -180 to 180.
                            if (CheckPositionValid(latx, longx))
                            {
                                loader.Latitude = latx;
                                loader.Longitude = longx;
                            }
                            else
                            {
                                MessageBox.Show("Location Coordinates are Incorrect. (Outwith Range)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return;
                            }

                            // Status is the combo index: 0 means status not set, 1 FOUND and 2 NOT
                            // FOUND, matching the items added in InitializeComponent.
                            loader.status = cboCacheStatus.SelectedIndex;
                        }
                        else
                        {
                            if (CheckPositionValid(Convert.ToDouble(txtLatitude.Text.ToString()), Convert.ToDouble(txtLongitude.Text.ToString())))
                            {
                                loader.Latitude = Convert.ToDouble(txtLatitude.Text.ToString());
                                loader.Longitude = Convert.ToDouble(txtLongitude.Text.ToString());
                            }
                            else
                            {
                                MessageBox.Show("Location Coordinates are Incorrect. (Outwith Range)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return;
                            }

                            loader.status = cboCacheStatus.SelectedIndex;
                        }
                        // Keeping the old link preserves imported web or GPX details when only the
                        // name, coordinates or status are edited.
                        loader.link = pos.link;
                        exists = true;
                    }

                }
                if (!exists)
                {
                    //new point
                    loader = new position();
                    loader.name = txtName.Text.ToString();
                    // "*" marks an entry with no link. cboDestination_SelectedIndexChanged hides
                    // both detail icons for it, and it keeps the link field non-empty in the file.
                    loader.link = "*";
                    loader.status = 0;

                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        double latx = getDecimalFormat(txtLatitude.Text.ToString());
                        if (latx == 999) { return; }
                        double longx = getDecimalFormat(txtLongitude.Text.ToString());
                        if (longx == 999) { return; }

                        if (CheckPositionValid(latx, longx))
                        {
                            loader.Latitude = latx;
                            loader.Longitude = longx;
                        }
                        else
                        {
                            MessageBox.Show("Location Coordinates are Incorrect. (Outwith Range)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                    else
                    {
                        if (CheckPositionValid(Convert.ToDouble(txtLatitude.Text.ToString()), Convert.ToDouble(txtLongitude.Text.ToString())))
                        {
                            loader.Latitude = Convert.ToDouble(txtLatitude.Text.ToString());
                            loader.Longitude = Convert.ToDouble(txtLongitude.Text.ToString());
                        }
                        else
                        {
                            MessageBox.Show("Location Coordinates are Incorrect. (Outwith Range)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }
                    if (loader.link.Equals(String.Empty) || loader.link.Equals(""))
                    {
                        loader.link = "*";
                    }
                    Positions.Add(loader);
                }
                else
                {
                    // Replacement step: the stored entry with the same name is found (the last one
                    // if there are duplicates), removed and replaced by loader. The list count is
                    // unchanged for a single match.
                    position old = new position();
                    foreach (position pointer in Positions)
                    {
                        if (pointer.name.Equals(txtName.Text.ToString()))
                        {
                            old = pointer;
                        }
                    }

                    Positions.Remove(old);
                    if (loader.link.Length < 1)
                    {
                        loader.link = "*";
                    }
                    Positions.Add(loader);
                }
                // WriteFile also sorts Positions by name, so the combo box rebuilt below comes out
                // in alphabetical order.
                WriteFile();

                // The combo box is rebuilt from the sorted list so that its indices again match
                // Positions.
                cboDestination.Items.Clear();
                foreach (position loc in Positions)
                {
                    cboDestination.Items.Add(loc.name.ToString());
                }

                // Setting SelectedIndex raises cboDestination_SelectedIndexChanged, which refills
                // the fields, the detail icons and selected from the saved entry.
                int setPointer = cboDestination.Items.IndexOf(loader.name.ToString());
                cboDestination.SelectedIndex = setPointer;
            }
            else
            {
                MessageBox.Show("Please Check Position Data!", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // Restores every button that btnNew_Click disabled while a new entry was being typed.
            btnCancel.Enabled = true;
            BtnSelect.Enabled = true;
            btnUpdate.Enabled = true;
            btnNew.Enabled = true;
            btnImport.Enabled = true;
            btnDel.Enabled = true;
		}

		/// <summary>
		/// Fills the form from the file, then acts on the flags the caller set. The list must be
		/// loaded first, because existingCache indexes into it and newPoint and importDirect build
		/// on the filled form. Any exception is reported in a message box, and the form stays open.
		/// </summary>
		private void Target_Load(object sender, System.EventArgs e)
		{
            int selectionindex = 0;
            try
            {
                // Labels are set before the fields so that the example formats shown match
                // myOptions.posUnits.
                setUpLabels();
                //Load position file
                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The data file lives in the directory of the executing assembly; reLoad and
                // WriteFile build the same path.
                path = System.IO.Path.Combine(path, "PositionsFile.gpsd");
                Positions = loadFile(path);

                //Sort by name
                sortLocationAlpha();

                // With no entries, the combo box and text boxes stay empty and only the flag
                // handling below runs.
                if (Positions.Count != 0)
                {
                    //Populate location list
                    cboDestination.Items.Clear();
                    foreach (position pos in Positions)
                    {
                        cboDestination.Items.Add(pos.name.ToString());
                    }

                    //Set position selected point
                    if (existingCache)
                    {
                        // findLocMatch compares doubles exactly and returns 0 when nothing
                        // matches, so an inexact match falls back to the first entry.
                        selectionindex = findLocMatch(tarLatitude, tarLongitude);
                        cboDestination.SelectedIndex = selectionindex;     
                    }
                    else
                    {
                        cboDestination.SelectedIndex = selectionindex;
                    }
                    // The same index is used for Positions and the combo box; this is valid
                    // because both were filled from the same sorted list above.
                    position tempLook = Positions[selectionindex];
                    
                    //Populate position name lat and long values
                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        txtLatitude.Text = getDMFormat("Lat", tempLook.Latitude);
                        txtLongitude.Text = getDMFormat("Long", tempLook.Longitude);
                    }
                    else
                    {
                        txtLatitude.Text = tempLook.Latitude.ToString();
                        txtLongitude.Text = tempLook.Longitude.ToString();
                    }
                    txtName.Text = tempLook.name.ToString();
                }
                // Processes pending window messages, such as the SelectedIndexChanged repaint,
                // before the flag handling changes the fields again.
                Application.DoEvents();

                // btnNew_Click clears the fields and leaves only Update and Cancel enabled;
                // newPoint lets it skip its filled-fields check. The coordinates passed in then
                // prefill the fields, and the name is left blank for the user.
                if (newPoint)
                {
                    //setup new point
                    this.btnNew_Click(this, EventArgs.Empty);
                    Application.DoEvents();
                    txtName.Text = "";
                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        txtLatitude.Text = getDMFormat("Lat", tarLatitude);
                        txtLongitude.Text = getDMFormat("Long", tarLongitude);
                    }
                    else
                    {
                        txtLatitude.Text = tarLatitude.ToString();
                        txtLongitude.Text = tarLongitude.ToString();
                    }
                    this.txtName.Focus();
                }

                // Clearing the flag before the import makes it act once. The form closes right
                // after the import, so no selection is made in this mode.
                if (importDirect)
                {
                    //open import dialog only

                    importDirect = false;
                    this.btnImport_Click(this, EventArgs.Empty);
                    Application.DoEvents();
                    Application.DoEvents();
                    this.Close();
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'Target_Load()': " + ex.Message.ToString());
            }
        
        }

        /// <summary>
        /// Hands the chosen position back through tarLatitude, tarLongitude and tarName, then
        /// closes the form. With an empty coordinate field it returns 0, 0 and "" as Cancel does,
        /// but existingCache is left unchanged.
        /// </summary>
        private void BtnSelect_Click(object sender, System.EventArgs e)
		{
            //return selected position to mainForm

            if (txtLatitude.Text == "" || txtLongitude.Text == "")
            {
                tarLongitude = 0;
                tarLatitude = 0;
                tarName = "";
                this.Close();
                return;
            }

            // In DMS mode the values come from the stored entry with the typed name, not from the
            // text boxes, so coordinate edits not saved with Update are not returned. If no entry
            // has that name, the tar fields keep their previous values.
            if (myOptions.posUnits.Equals("DMSFormat"))
            {
                string tempName = txtName.Text.ToString();
                foreach (position tempPos in Positions)
                {
                    if (tempPos.name.Equals(tempName))
                    {
                        tarLatitude = tempPos.Latitude;
                        tarLongitude = tempPos.Longitude;
                        tarName = tempPos.name;
                        break;
                    }
                }
            }
            else
            {
                // In decimal mode the text boxes are read directly, after checkDecimalInput, so
                // unsaved edits are returned as typed.
                if (!checkDecimalInput())
                {
                    return;
                }
                tarLatitude = Convert.ToDouble(txtLatitude.Text);
                tarLongitude = Convert.ToDouble(txtLongitude.Text);
                tarName = txtName.Text.ToString();
            }

            DialogResult result1 = DialogResult.None;

            // Index 1 is FOUND. Only then is confirmation asked; answering No returns without
            // closing, although the tar fields have already been assigned above.
            if (this.cboCacheStatus.SelectedIndex == 1)
            {
                //warn for found caches only
                result1 = MessageBox.Show("You have Selected a Cache which is Already Marked as being 'FOUND'. Are you sure you wish to do this ?", "BasicGPS", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                
                if (result1 == DialogResult.Yes)
                {
                    GC.Collect();
                    this.Close();
                }
                else { return; }
            }

            // Every case other than FOUND with No ends here, closing the form with the tar fields
            // set.
            GC.Collect();
            this.Close();
        }

		/// <summary>
		/// Clears all outputs so the caller sees no selection, and drops the existing-cache
		/// preselection.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			tarLongitude = 0;
			tarLatitude = 0;
			tarName = "";
            existingCache = false;

            GC.Collect();
            this.Close();
		}
	
		#region Private Methods

        /// <summary>
        /// Parses the position file: entries are separated by '|' and fields by ';', in the order
        /// name, latitude, longitude, link, status. For example, "Oak;55.5;-3.25;*;1|" yields one
        /// entry, and the empty piece after the final '|' is skipped. A missing file yields an
        /// empty list.
        /// </summary>
        private List<position> loadFile(string path)
        {
            //load point data file into memory
            List<position> loader = new List<position>();
            try
            {
                if (System.IO.File.Exists(path))
                {
                    System.IO.StreamReader myDataStream = new System.IO.StreamReader(path, Encoding.UTF8);

                    //Read caches
                    string fileText = myDataStream.ReadToEnd();
                    myDataStream.Close();

                    //sort position data into list
                    char entrySep = '|';
                    char fieldSep = ';';

                    string[] entries = fileText.Split(entrySep);

                    if (entries.Length == 0) { return loader; }

                    loader = new List<position>();
                    position pointer = new position();
                    foreach (string location in entries)
                    {
                        if (location != null)
                        {
                            // Pieces of six characters or fewer are ignored; this includes the
                            // empty trailing piece left by the final separator.
                            if (location.Length > 6)
                            {
                                //Name, Latitude, Longitude, Link, Status
                                string[] sepLine = location.Split(fieldSep);
                                // Only pieces with exactly five fields are kept; any other count
                                // is dropped without a message.
                                if (sepLine.Length == 5)
                                {
                                    try
                                    {
                                        pointer = new position();
                                        pointer.name = sepLine[0].ToString();
                                        pointer.Latitude = Convert.ToDouble(sepLine[1].ToString());
                                        pointer.Longitude = Convert.ToDouble(sepLine[2].ToString());
                                        pointer.link = sepLine[3].ToString();
                                        pointer.status = Convert.ToInt32(sepLine[4].ToString());
                                        loader.Add(pointer);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A bad number in one entry shows a message and skips only
                                        // that entry; loading continues with the next piece.
                                        MessageBox.Show("Error in 'loadFile()': " + ex.Message.ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                return loader;
            }
            catch (System.Exception ex)
            {
                // On a read failure the list built so far is returned, so the form still opens
                // with whatever was parsed.
                MessageBox.Show("Error in 'loadFile()': " + ex.Message.ToString());
                return loader;
            }
        }

		/// <summary>
		/// Writes the whole of Positions back to the position file, sorted by name, one entry per
		/// '|'-terminated record. If the file does not already exist, nothing is written and a
		/// message is shown instead.
		/// </summary>
		private void WriteFile()
		{
            //updates pos file with list in memory
            char marker = new char();
            char convert = new char();
            try
            {

                marker = '"';
                convert = '\'';

                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                path = System.IO.Path.Combine(path, "PositionsFile.gpsd");

                string writeFile = string.Empty;

                if (System.IO.File.Exists(path))
                {

                    //sort all caches by name
                    sortLocationAlpha();

                    foreach (position wayMark in Positions)
                    {
                        // Empty links become "*", so the link field is never empty in the file and
                        // the picture-box logic can treat "*" as "no link".
                        if (wayMark.link == "" || wayMark.link.Length == 0 || wayMark.link.Equals(String.Empty))
                        {
                            wayMark.link = "*";
                        }

                        // Every double quote in the link becomes a single quote. This changes the
                        // in-memory entry as well as the file text; reLoad then shows the
                        // converted value.
                        wayMark.link = wayMark.link.Replace(marker, convert);

                        //write entry to file
                        string loader = wayMark.name.ToString() + ";" + wayMark.Latitude.ToString() + ";" + wayMark.Longitude.ToString() + ";" + wayMark.link.ToString() + ";" + wayMark.status.ToString() + "|";
                        writeFile = writeFile + loader;
                    }

                    System.IO.File.Delete(path);
                    System.IO.StreamWriter myDataStream = new System.IO.StreamWriter(path, false, Encoding.UTF8);
                    myDataStream.Write(writeFile);
                    myDataStream.Close();
                }
                else
                {
                    MessageBox.Show("Error in 'WriteFile()': Can't find file 'Positions.gpsd'");
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'WriteFile()': " + ex.Message.ToString());
            }
		}

        /// <summary>
        /// Sorts in place by name with string.CompareTo, which is culture-sensitive. Any entry with
        /// a null name makes the comparison throw; the exception is shown and the list stays in its
        /// order at that point.
        /// </summary>
        private void sortLocationAlpha()
        {
            try
            {
                Positions.Sort(delegate(position p1, position p2) { return p1.name.CompareTo(p2.name); });
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'sortLocationAlpha()': " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs for user selections and also whenever code sets SelectedIndex. It copies the entry
        /// with the selected name into the fields, chooses which detail icon to show, sets the
        /// status combo, enables all buttons, records the entry in selected and hides the soft
        /// keyboard.
        /// </summary>
        private void cboDestination_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string name = cboDestination.SelectedItem.ToString();
            
            //Get position details and load fields
            if (this.Positions.Count == 0) { this.btnImport.Focus(); }

            // Matching is by name. If several entries share it, each one is applied in turn, and
            // the last one ends up in the fields and in selected.
            foreach (position spot in Positions)
            {
                if (spot.name == name)
                {
                    txtName.Text = spot.name.ToString();

                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        txtLatitude.Text = getDMFormat("Lat", spot.Latitude);
                        txtLongitude.Text = getDMFormat("Long", spot.Longitude);
                    }
                    else
                    {
                        txtLatitude.Text = spot.Latitude.ToString();
                        txtLongitude.Text = spot.Longitude.ToString();
                    }

                    // An "http:" link shows pictureBox1 (web details), a link starting "<?xml"
                    // shows pictureBox2 (packed GPX details), and "*" hides both. Any other link
                    // leaves the icons as the previous selection set them.
                    if (!spot.link.Equals("*"))
                    {
                        if (spot.link.StartsWith("http:"))
                        {
                            this.pictureBox1.Visible = true;
                            this.pictureBox2.Visible = false;
                        }
                        if (spot.link.StartsWith("<?xml"))
                        {
                            this.pictureBox2.Visible = true;
                            this.pictureBox1.Visible = false;
                        }
                    }
                    else
                    {
                        this.pictureBox1.Visible = false;
                        this.pictureBox2.Visible = false;
                    }

                    // Status values outside 0 to 2 leave the status combo on its previous choice.
                    switch (spot.status)
                    {
                        case 0:
                            this.cboCacheStatus.SelectedIndex = 0;  //not set
                            break;
                        case 1:
                            this.cboCacheStatus.SelectedIndex = 1;  //found
                            break;
                        case 2:
                            this.cboCacheStatus.SelectedIndex = 2;  //not found
                            break;
                    }

                    this.btnCancel.Enabled = true;
                    this.BtnSelect.Enabled = true;
                    this.btnUpdate.Enabled = true;
                    this.btnNew.Enabled = true;
                    this.btnDel.Enabled = true;
                    this.btnImport.Enabled = true;

                    selected = spot;
                }
            }
            // Hides the soft keyboard that the text boxes' GotFocus handlers opened.
            inputPanel1.Enabled = false;
        }

        /// <summary>
        /// The &amp;&amp; binds tighter than ||, so the test reads: newPoint, or all three fields
        /// filled. When it passes, the fields are cleared and only Update and Cancel stay enabled
        /// until btnUpdate_Click restores the rest. When it fails, only the warning is shown.
        /// </summary>
        private void btnNew_Click(object sender, System.EventArgs e)
		{
            //clear contents lat and lon contents
            if (newPoint || txtName.Text.Length > 0 && txtLatitude.Text.Length > 0 && txtLongitude.Text.Length > 0)
            {
                txtName.Text = "";
                txtLatitude.Text = "";
                txtLongitude.Text = "";

                //enable ok and cancel button
                btnUpdate.Enabled = true;
                btnCancel.Enabled = true;
                BtnSelect.Enabled = false;
                btnNew.Enabled = false;
                btnDel.Enabled = false;
                btnImport.Enabled = false;
                this.pictureBox1.Visible = false;
            }
            else
            {
                MessageBox.Show("Please check your Position Data!", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// After an OK on the confirmation (Cancel is the default button), the entry held in
        /// selected is removed, the file is rewritten and reLoad refills the form from it,
        /// selecting the first entry.
        /// </summary>
        private void btnDel_Click(object sender, System.EventArgs e)
		{
            //delete selected position
            if (Positions.Count == 0)
            {
                //should not be able to get here
                cboDestination.Items.Clear();
            }
            else
            {
                //delete selected position
                DialogResult result1 = DialogResult.None;

                result1 = MessageBox.Show("Sure to Delete Location?", "BasicGPS", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result1 == DialogResult.OK)
                {
                    Positions.Remove(selected);
                    sortLocationAlpha();
                    WriteFile();
                    reLoad();
                }
            }

        }

        /// <summary>
        /// Imports entries from a file the user picks, starting in the install directory.
        /// checkImportFileType decides the parser: 0 unknown, 1 LOC, 2 GPX, 3 missing or
        /// unreadable. The parsed entries are merged into Positions, saved and reloaded, and a
        /// summary count is shown.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            //BasicGPS 2.0.2.4 -support for import of LOC files
            //Install directory - Caches are saved in this root
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            //Load cache file Dialog
            OpenFileDialog ofg = new OpenFileDialog();
            ofg.InitialDirectory = path;
            // Filter pairs are description|pattern; the dialog's type list offers these five
            // choices in this order.
            ofg.Filter = "loc files (*.loc)|*.loc|aspx files (*.*)|*.aspx|gpx files (*.gpx)|*.gpx|xml files (*.xml)|*.xml|All Files (*.*)|*.*";

            if (ofg.ShowDialog() == DialogResult.OK)
            {
                int caches = 0;
                int moves = 0;

                try
                {

                    //load caches into buffer and update
                    List<position> buffer = new List<position>();

                    string path1 = ofg.FileName.ToString();
                    Application.DoEvents();
                    switch (checkImportFileType(path1))
                    {
                        case 0:
                            // exit unknown types
                            MessageBox.Show("This seems to be an Unknown File Type and cannot be Loaded. At contains not instance of '<gpx>' or '<loc>' xml Tags.", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;

                        case 1:
                            //load loc file format
                            buffer = loadLocFormat(path1);
                            break;

                        case 2:
                            //load gpx format file
                            buffer = loadGpxFormat(path1);
                            break;
                        case 3:
                            //exit - empty or error data
                            return;
                    }

                    // An entry whose name already exists is skipped and counted in moves; an entry
                    // out of range is dropped without being counted. Because Positions grows
                    // during the loop, a repeated name within the same import file is also counted
                    // as skipped. For example, 10 parsed with 3 existing names and 1 out of range
                    // gives caches 6 and moves 3.
                    foreach (position loader in buffer)
                    {
                        if (checkExists(loader))
                        {
                            moves += 1;
                            continue;
                        }
                        if (CheckPositionValid(loader.Latitude, loader.Longitude))
                        {
                            Positions.Add(loader);
                            caches += 1;
                        }
                    }

                    // Sorting, writing and reloading mean the form afterwards shows exactly what
                    // was stored, with the first entry selected.
                    sortLocationAlpha();
                    WriteFile();
                    this.reLoad();

                    if (moves > 0)
                    {
                        //Caches Skipped - give user info
                        MessageBox.Show("Import Completed: (" + caches.ToString() + ") Caches Loaded and (" + moves.ToString() + ") Not Loaded as already existing in Database.", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("Import Completed: (" + caches.ToString() + ") Caches Loaded.", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
                catch (Exception ex)
                {
                    // The parsers catch their own errors and return the entries read before the
                    // failure, so a fault partway through a file still imports the earlier
                    // waypoints; this handler covers the rest of the import.
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
            //All done
        }

        /// <summary>
        /// Rereads the file after a delete or import, so the form shows what WriteFile actually
        /// stored. It rebuilds the combo box, selects index 0 and fills the fields. With no entries
        /// left it blanks every field and hides both icons. It repeats Target_Load's newPoint
        /// handling but not the other flags.
        /// </summary>
        private void reLoad()
        {
            try
            {
                //Load position file
                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                path = System.IO.Path.Combine(path, "PositionsFile.gpsd");
                Positions = loadFile(path);

                //Sort by name
                sortLocationAlpha();

                if (Positions.Count != 0)
                {
                    //Populate location list
                    cboDestination.Items.Clear();
                    foreach (position pos in Positions)
                    {
                        cboDestination.Items.Add(pos.name.ToString());
                    }
                    // Setting index 0 raises SelectedIndexChanged, which also updates selected and
                    // the icons for the first entry.
                    cboDestination.SelectedIndex = 0;
                    position tempLook = Positions[0];

                    //Populate position name lat and long values
                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        txtLatitude.Text = getDMFormat("Lat", tempLook.Latitude);
                        txtLongitude.Text = getDMFormat("Long", tempLook.Longitude);
                    }
                    else
                    {
                        txtLatitude.Text = tempLook.Latitude.ToString();
                        txtLongitude.Text = tempLook.Longitude.ToString();
                    }
                    txtName.Text = tempLook.name.ToString();
                }
                else
                {
                    //last position deleted - clear list and fields
                    cboDestination.Items.Clear();
                    cboDestination.Text = "";
                    txtName.Text = "";
                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    this.pictureBox1.Visible = false;
                    this.pictureBox2.Visible = false;
                }
                Application.DoEvents();

                if (newPoint)
                {
                    //setup new point
                    this.btnNew_Click(this, EventArgs.Empty);
                    Application.DoEvents();
                    txtName.Text = "";
                    if (myOptions.posUnits.Equals("DMSFormat"))
                    {
                        txtLatitude.Text = getDMFormat("Lat", tarLatitude);
                        txtLongitude.Text = getDMFormat("Long", tarLongitude);
                    }
                    else
                    {
                        txtLatitude.Text = tarLatitude.ToString();
                        txtLongitude.Text = tarLongitude.ToString();
                    }
                    this.txtName.Focus();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'reLoad()': " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Streams through a LOC file with XmlTextReader. It takes the first name element (its id
        /// attribute becomes the code) and the first coord element, and it keeps the inner XML of
        /// the last link element. It also fills the text boxes as a side effect. It returns the
        /// entry, or null after a message on any error; milestone names the stage reached.
        /// </summary>
        private position loadLocFile(string path)
        {
            //BasicGPS 2.0.5.2 - Support for Import of LOC Data from geocaching.com

            //milestones for try catch loops
            int milestone = 0;
            bool nameD = false;
            bool locationD = false;

            //define waypoint for output
            position loader = new position();

            try
            {
                //open loc file for reading
                XmlTextReader reader = new XmlTextReader(path.ToString());
                // With no resolver, the reader does not fetch external DTDs or entities the file
                // refers to.
                reader.XmlResolver = null;
                milestone = 1;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "name" && nameD == false)
                        {
                            // If the id attribute is missing, GetAttribute returns null and
                            // ToString throws; the error is reported with milestone 1.
                            string gcnumber = reader.GetAttribute("id").ToString();
                            string datax = reader.ReadString();
                            //check length of cache name - pad out if less than 22
                            if (datax.Length < 22)
                            {
                                // Names are padded to 22 characters, then cut to 22, with the id
                                // appended. "Oak" with id X1 becomes "Oak", then 19 spaces, then "
                                // (X1)".
                                datax = datax.PadRight(22, ' ');
                            }

                            loader.name = datax.Substring(0, 22).ToString() + " (" + gcnumber.ToString() + ")";
                            nameD = true;
                            milestone = 2;
                        }

                        if (reader.Name == "coord" && locationD == false)
                        {
                            //read latitude
                            loader.Latitude = Convert.ToDouble(reader.GetAttribute("lat").ToString());
                            //read longitude
                            loader.Longitude = Convert.ToDouble(reader.GetAttribute("lon").ToString());
                            locationD = true;
                            milestone = 3;
                        }
                        if (reader.Name == "link")
                        {
                            //read link data
                            loader.link = reader.ReadInnerXml().ToString();
                        }
                    }
                }
                reader.Close();

                //publish name
                txtName.Text = loader.name;

                milestone = 4;
                //load textboxes with position of points
                if (myOptions.posUnits.Equals("DMSFormat"))
                {
                    this.txtLatitude.Text = getDMFormat("Lat", loader.Latitude);
                    this.txtLongitude.Text = getDMFormat("Long", loader.Longitude);
                }
                else
                {
                    this.txtLatitude.Text = loader.Latitude.ToString();
                    this.txtLongitude.Text = loader.Longitude.ToString();
                }

                return loader;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'loadLocFile': " + ex.Message.ToString() + "[section=" + milestone.ToString() + "]");
                return null;
            }
        }

        /// <summary>
        /// Loads a whole LOC document and turns each waypoint element into an entry. The name child
        /// gives the code (its first attribute) and the text; the coord child gives latitude and
        /// longitude; the link child gives the link. The name is cleared of separators and shaped
        /// to a fixed width. The list built so far is returned even on error.
        /// </summary>
        private List<position> loadLocFormat(string path)
        {
            // load loc format file, strip separator chars from names

            XmlNodeList sublayer;
            int milestone = 0;
            int element = 0;

            XmlDocument Doc = new XmlDocument();
            Doc.XmlResolver = null;
            List<position> outData = new List<position>();

            try
            {
                //Sercure file - open for reading
                StreamReader myDataStream = new StreamReader(path, Encoding.UTF8);

                //Load data
                Doc.Load(myDataStream);
                myDataStream.Close();

                //Read caches
                XmlNodeList fileLayer = Doc.GetElementsByTagName("waypoint");
                foreach (XmlNode node in fileLayer)
                {
                    if (node.Name == "waypoint")
                    {
                        // milestone counts waypoints, so an error message can say which waypoint
                        // failed.
                        milestone += 1;

                        position loader = new position();
                        string gcnumber = "";
                        string name = "";

                        sublayer = node.ChildNodes;

                        foreach (XmlNode data in sublayer)
                        {
                            string local = data.Name.ToString();

                            switch (local)
                            {
                                case "name":
                                    element = 0;
                                    if (data.Attributes.Count > 0)
                                    {
                                        gcnumber = data.Attributes[0].Value.ToString();
                                    }
                                    else
                                    {
                                        // A name element with no attributes gets the literal code
                                        // "GCXXXX".
                                        gcnumber = "GCXXXX";
                                    }

                                    name = data.InnerText.ToString();
                                    break;

                                case "coord":
                                    element = 1;
                                    //lat
                                    loader.Latitude = Convert.ToDouble(data.Attributes[0].Value.ToString());
                                    //long
                                    loader.Longitude = Convert.ToDouble(data.Attributes[1].Value.ToString());
                                    break;

                                case "link":
                                    // element records which child was being read; value 1 (coord)
                                    // selects the decimal-separator hint in the error message.
                                    element = 2;
                                    //link
                                    if (data.InnerXml == null)
                                    {
                                        loader.link = "http://www.geocaching.com";
                                        break;
                                    }
                                    loader.link = data.InnerXml.ToString();
                                    break;

                                default:
                                    break;
                            }
                        }

                        name = name.Replace("|", "");
                        name = name.Replace(";", "");

                        loader.code = gcnumber;

                        // Every name ends up exactly 27 characters long before the code is added:
                        // shorter names are padded to 28 and cut to 27, longer ones are cut. "Old
                        // Mill" with code X1 gives "Old Mill" plus 19 spaces and " (X1)".
                        if (name.Length < 28)
                        {
                            name = name.PadRight(28, ' ');
                        }

                        name = name.Substring(0, 27).ToString() + " (" + gcnumber.ToString() + ")";

                        loader.name = name;

                        outData.Add(loader);
                    }
                }
                return outData;
            }
            catch (System.Exception ex)
            {
                if (element == 1)
                {
                    MessageBox.Show("Error in 'loadLocFormat': " + ex.Message.ToString() + "[file waypoint No: " + milestone.ToString() + "] - Commas(,) detected in Lat/Long Value! - You must set Demical Symbol to dot (.) in Windows Regional Settings.");
                }
                else
                {
                    MessageBox.Show("Error in 'loadLocFormat': " + ex.Message.ToString() + "[file waypoint No: " + milestone.ToString() + "]");
                }
                return outData;
            }
        }

        /// <summary>
        /// Loads a whole GPX document and turns each wpt element into an entry. The wpt's name
        /// child supplies the code; the cache child element supplies the title, descriptions, hint,
        /// type, container, difficulty, terrain and logs. Each text is cleared of separators, and
        /// everything is packed into an XML string stored as the link, which pictureBox2 later
        /// hands to CacheDesc.
        /// </summary>
        private List<position> loadGpxFormat(string path)
        {
            // load gpx format file, strip separator chars from text data

            XmlNodeList subLayer, laterLayer, floor;
            List<logEntry> entrys;
            logEntry log = new logEntry();

            int element = 0;
            int milestone = 0;

            string logType = "";

            XmlDocument Doc = new XmlDocument();
            Doc.XmlResolver = null;
            List<position> outData = new List<position>();

            try
            {
                //Sercure file - open for reading
                StreamReader myDataStream = new StreamReader(path, Encoding.UTF8);

                //Load data
                Doc.Load(myDataStream);
                myDataStream.Close();

                //Read caches
                XmlNodeList fileLayer = Doc.GetElementsByTagName("wpt");
                foreach (XmlNode node in fileLayer)
                {
                    if (node.Name == "wpt")
                    {
                        milestone += 1;

                        position loader = new position();
                        // Log entries are gathered per waypoint, so a waypoint without a logs
                        // element gets an empty log block.
                        entrys = new List<logEntry>();

                        // element marks the stage for the error message: 1 is coordinate parsing,
                        // 2 to 7 are child elements and 8 is post-processing.
                        element = 1;
                        // As in the LOC parser, the first two attributes are read as latitude then
                        // longitude by position, not by name.
                        loader.Latitude = Convert.ToDouble(node.Attributes[0].Value.ToString());
                        loader.Longitude = Convert.ToDouble(node.Attributes[1].Value.ToString());

                        string shortDesc = "";
                        string longDesc = "";
                        string hint = "";
                        string name = "";
                        string cacheName = "";
                        string fType = "";
                        string cont = "";
                        string dif = "";
                        string ter = "";

                        subLayer = node.ChildNodes;
                        
                        foreach (XmlNode data in subLayer)
                        {
                            string local = data.Name.ToString();

                            switch (local)
                            {
                                case "name":
                                    element = 2;
                                    name = data.InnerText.ToString();
                                    break;

                                case "groundspeak:cache":
                                    element = 3;
                                    // Nested switch over the cache element's children; element
                                    // names not listed are ignored.
                                    laterLayer = data.ChildNodes;
                                    {
                                        foreach (XmlNode node1 in laterLayer)
                                        {
                                            local = node1.Name.ToString();
                                            switch (local)
                                            {
                                                //groundspeak:name
                                                case "groundspeak:name":
                                                    element = 4;
                                                    if (node1.InnerText != null)
                                                    {
                                                        cacheName = node1.InnerText.ToString();
                                                    }
                                                    break;

                                                case "groundspeak:long_description":
                                                    {
                                                        element = 5;
                                                        if (node1.InnerText != null)
                                                        {
                                                            longDesc = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            longDesc = "[No Cache Description Found in File]";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:short_description":
                                                    element = 6;
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            shortDesc = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            shortDesc = "[No Short Description Found in File]";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:encoded_hints":
                                                    element = 7;
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            hint = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            hint = "[No Hint Found in File]";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:type":
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            fType = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            fType = "[No Cache Type Found]";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:container":
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            cont = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            cont = "?";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:difficulty":
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            dif = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            dif = "?";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:terrain":
                                                    {
                                                        if (node1.InnerText != null)
                                                        {
                                                            ter = node1.InnerText.ToString();
                                                        }
                                                        else
                                                        {
                                                            ter = "?";
                                                        }
                                                        break;
                                                    }

                                                case "groundspeak:logs":
                                                    //get log entries
                                                    floor = node1.ChildNodes;
                                                    entrys = new List<logEntry>();

                                                    foreach (XmlNode node2 in floor)
                                                    {
                                                        local = node2.Name.ToString();
                                                        switch (local)
                                                        {
                                                            case "groundspeak:log":
                                                                {
                                                                    // Reassigning subLayer does not disturb the outer
                                                                    // foreach, which keeps the collection it started
                                                                    // enumerating.
                                                                    subLayer = node2.ChildNodes;
                                                                    log = new logEntry();
                                                                    foreach (XmlNode datum in subLayer)
                                                                    {
                                                                        local = datum.Name.ToString();
                                                                        switch (local)
                                                                        {
                                                                            case "groundspeak:date":
                                                                                // Dates are parsed with the current culture. A
                                                                                // failure aborts the whole import at this waypoint,
                                                                                // and the waypoints finished before it are kept.
                                                                                log.fDate = Convert.ToDateTime(datum.InnerText.ToString());
                                                                                break;
                                                                            case "groundspeak:type":
                                                                                if (datum.InnerText != null)
                                                                                {
                                                                                    log.type = datum.InnerText.ToString();
                                                                                }
                                                                                else
                                                                                {
                                                                                    log.type = "[Unknown Log Type]";
                                                                                }
                                                                                break;
                                                                            case "groundspeak:finder":
                                                                                if (datum.InnerText != null)
                                                                                {
                                                                                    log.Finder = datum.InnerText.ToString();
                                                                                }
                                                                                else
                                                                                { 
                                                                                    log.Finder = "[Unknown Finder]";
                                                                                }
                                                                                break;
                                                                            case "groundspeak:text":
                                                                                if (datum.InnerText != null)
                                                                                {
                                                                                    log.entry = datum.InnerText.ToString();
                                                                                }
                                                                                else
                                                                                {
                                                                                    log.entry = "[No Log Entry]";
                                                                                }
                                                                                    break;
                                                                            default:
                                                                                break;
                                                                        }
                                                                    }
                                                                    // One logEntry is appended per log element, in file
                                                                    // order; processLogEntries later keeps only the
                                                                    // first five.
                                                                    entrys.Add(log);
                                                                    break;
                                                                }

                                                            default:
                                                                break;
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        element = 8;
                        longDesc = longDesc.Replace("|", "");
                        longDesc = longDesc.Replace(";", "");

                        shortDesc = shortDesc.Replace("|", "");
                        shortDesc = shortDesc.Replace(";", "");

                        hint = hint.Replace("|", "");
                        hint = hint.Replace(";", "");

                        cacheName = cacheName.Replace("|", "");
                        cacheName = cacheName.Replace(";", "");

                        fType = fType.Replace("|", "");
                        fType = fType.Replace(";", "");

                        cont = cont.Replace("|", "");
                        cont = cont.Replace(";", "");

                        dif = dif.Replace("|", "");
                        dif = dif.Replace(";", "");

                        ter = ter.Replace("|", "");
                        ter = ter.Replace(";", "");

                        // The rendered log block is cleared of separators and has '&' replaced by
                        // "[and]" before it is embedded in the link XML.
                        logType = processLogEntries(entrys);
                        logType = logType.Replace("|", "");
                        logType = logType.Replace(";", "");
                        logType = logType.Replace("&", "[and]");

                        //move nums to loc structure
                        loader.code = name;

                        // Waypoints with no cache title get a label chosen by code prefix: "PK"
                        // gives the parking label, "GC" the unknown-cache label, anything else the
                        // additional-waypoint label.
                        if (cacheName.Length == 0 || cacheName.Equals(""))
                        {
                            if (name.StartsWith("PK"))
                            {
                                cacheName = "Parking Waypoint  ";
                            }
                            if (name.StartsWith("GC"))
                            {
                                cacheName = "Unknown Cache Waypoint  ";
                            }
                            if (!name.StartsWith("GC") && !name.StartsWith("PK"))
                            {
                                cacheName = "Additional Waypoint  ";
                            }
                        }
                        // Link layout: code, name, type, container, difficulty, terrain, then the
                        // short and long descriptions joined by "---", the hint, the log block,
                        // all under a gpx root. The declaration uses single quotes, so WriteFile's
                        // quote conversion leaves it intact.
                        loader.link = "<?xml version='1.0' encoding='utf-8'?><gpx><code>" + name.ToString() + "</code><name>" + cacheName.ToString() + "</name><type>" + fType.ToString() 
                                            + "</type><contain>" + cont.ToString() + "</contain><diff>" + dif.ToString() + "</diff><ter>" + ter.ToString() 
                                            + "</ter><desc>" + shortDesc.ToString() + "---" + longDesc.ToString() + ".<br><br></desc><hint><b>HINT: " 
                                            + hint.ToString() + "</b></hint>" + logType.ToString() + "</gpx>";

                        if (cacheName.Length < 28)
                        {
                            cacheName = cacheName.PadRight(28, ' ');
                        }

                        // Same fixed width as LOC names: the title becomes exactly 27 characters,
                        // followed by " (code)".
                        cacheName = cacheName.Substring(0, 27).ToString() + " (" + name.ToString() + ")";

                        loader.name = cacheName;
                        outData.Add(loader);
                    }
                }
                return outData;
            }
            catch (System.Exception ex)
            {
                if (element == 1)
                {
                    MessageBox.Show("Error in 'loadGpxFormat': " + ex.Message.ToString() + "[file waypoint No: " + milestone.ToString() + "] - Commas(,) detected in Lat/Long Value! - You must set Demical Symbol to dot (.) in Windows Regional Settings.");
                }
                else
                {
                    MessageBox.Show("Error in 'loadGpxFormat': " + ex.Message.ToString() + "[file waypoint No: " + milestone.ToString() + "]");
                }
                return outData;
            }
        }

        /// <summary>
        /// Streams through a GPX file for a single cache without logs. It takes the first wpt's
        /// coordinates and the first cache title; the last name element starting "GC" and shorter
        /// than 10 characters becomes the code. It builds a shorter link XML, fills the text boxes
        /// and txtName, and returns the entry, or null after a message on error.
        /// </summary>
        private position loadGpxFile(string path)
        {
            //Load GPX named points - no log entries

            //milestones for try catch loops
            int milestone = 0;
            bool fileD = false;
            bool locationD = false;

            //define waypoint for output
            position loader = new position();

            //define link value
            string linkData = "*";

            //define values
            string longDesc = "";
            string shortDesc = "";
            string nameValue = "";
            string claculatedName = "";
            string hint = "";

            try
            {
                //open gpx file for reading
                XmlTextReader reader = new XmlTextReader(path.ToString());
                reader.XmlResolver = null;
                milestone = 1;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "wpt" && locationD == false)
                        {
                            //Read value [as decimal string] 
                            loader.Latitude = Convert.ToDouble(reader.GetAttribute("lat"));
                            //read longitude
                            loader.Longitude = Convert.ToDouble(reader.GetAttribute("lon"));
                            locationD = true;
                        }

                        if (reader.Name == "groundspeak:short_description")
                        {
                            shortDesc = reader.ReadString();
                            shortDesc = shortDesc.Replace("|", "");
                            shortDesc = shortDesc.Replace(";", "");
                        }

                        if (reader.Name == "groundspeak:long_description")
                        {
                            longDesc = reader.ReadString(); ;
                        }

                        if (reader.Name == "groundspeak:name" && fileD == false)
                        {
                            nameValue = reader.ReadString();
                            fileD = true;
                        }

                        if (reader.Name == "name")
                        {
                            string datax = reader.ReadString();
                            // Only short "GC" names count as a code; for example, "GC1A2B3" (7
                            // characters) is kept, and a longer name is ignored.
                            if (datax.StartsWith("GC") && datax.Length < 10)
                            {
                                claculatedName = datax.ToString();
                            }
                        }

                        if (reader.Name == "groundspeak:encoded_hints")
                        {
                            hint = reader.ReadString();
                            hint = hint.Replace("|", "");
                            hint = hint.Replace(";", "");
                        }
                    }
                }
                reader.Close();

                //load textboxes with position of points
                milestone = 2;

                if (myOptions.posUnits.Equals("DMSFormat"))
                {
                    this.txtLatitude.Text = getDMFormat("Lat", loader.Latitude);
                    this.txtLongitude.Text = getDMFormat("Long", loader.Longitude);
                }
                else
                {
                    this.txtLatitude.Text = loader.Latitude.ToString();
                    this.txtLongitude.Text = loader.Longitude.ToString();
                }

                milestone = 3;

                longDesc = longDesc.Replace("|", "");
                longDesc = longDesc.Replace(";", "");

                nameValue = nameValue.Replace("|", "");
                nameValue = nameValue.Replace(";", "");

                //Add xml start and end tags for description parsing
                linkData = "<?xml version='1.0' encoding='utf-8'?><gpx><code>" + claculatedName.ToString() + "</code><name>" + nameValue.ToString() + "</name><desc>" + shortDesc.ToString() + "---" + longDesc.ToString() + ".   HINT: " + hint.ToString() + "</desc></gpx>";

                if (nameValue.Length < 28)
                {
                    nameValue = nameValue.PadRight(28, ' ');
                }

                //milestones for try catch loops
                milestone = 4;

                // Same 27-character shaping as the other GPX parser; if no code was found, the
                // suffix is " ()".
                nameValue = nameValue.Substring(0, 27).ToString() + " (" + claculatedName.ToString() + ")";
                this.txtName.Text = nameValue.ToString();
                loader.name = nameValue.ToString();
                loader.link = linkData.ToString();

                return loader;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'loadGpxFile': " + ex.Message.ToString() + "[section=" + milestone.ToString() + "]");
                return null;
            }
        }

        /// <summary>
        /// An entry counts as existing when any stored entry has the same name; coordinates are not
        /// compared.
        /// </summary>
        private bool checkExists(position loader)
        {
            foreach (position pos in Positions)
            {
                if (pos.name == loader.name)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    
        #region Demical Format Functions

//Format
// N 45°12.0634
// W 21° .003

        public static string getDMFormat(string dim, double posValue)
        {
            char filler = ' ';
            string data = "";
            int degrees = 0;
            double fraction = 0;
            double minutes = 0;
            string Deg = "";

            if (dim.Equals("Lat"))
            {
                //get N/S dimension
                //ref lat = 51.26372 e.g 51 + 0.26372
                //ref lon = -0.00485 e.g. 0 + -0.00485
                degrees = Convert.ToInt32(decimal.Truncate(Convert.ToDecimal(posValue)));

                // For values between -1 and 1 the degrees are 0, and posValue % 0 would be NaN, so
                // the fraction is the value itself. -0.00485 becomes 0 degrees and -0.291 minutes,
                // shown as "W   0° 0.291".
                if (degrees == 0)
                {
                    fraction = posValue;
                }
                else
                {
                    fraction = posValue % degrees;
                    //fraction = 0.26372
                }
                
                minutes = Math.Round((60 * fraction),4);
                Deg = degrees.ToString();
                // Degrees are left-padded with spaces to three characters, so 3 becomes "  3" and
                // 51 becomes " 51".
                Deg = Deg.PadLeft(3, filler);

                if (posValue > 0)
                {
                    //Northern Dimension
                    data = "N " + Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                if (posValue < 0)
                {
                    //Southern Dimension
                    degrees = degrees * -1;
                    minutes = minutes * -1;
                    Deg = degrees.ToString();
                    Deg = Deg.PadLeft(3, filler);
                    data = "S " + Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                // Exactly 0 has no hemisphere letter: "  0° 0.0". Text without a letter fails
                // CheckFormat if it is submitted back in DMS mode.
                if (posValue == 0)
                {
                    //special case Zero New Zone D = 0 M = 0 D = 0
                    data = Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                return data;
            }

            //is Longitude - W 45" .05343'
            if (dim.Equals("Long"))
            {
                //get E/W dimension
                degrees = Convert.ToInt32(decimal.Truncate(Convert.ToDecimal(posValue)));
                if (degrees == 0)
                {
                    fraction = posValue;
                }
                else
                {
                    fraction = posValue % degrees;
                }

                minutes = Math.Round((60 * fraction), 4);
                Deg = degrees.ToString();
                Deg = Deg.PadLeft(3, filler);

                if (posValue > 0)
                {
                    //East Dimension
                    data = "E " + Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                if (posValue < 0)
                {
                    //West Dimension
                    degrees = degrees * -1;
                    minutes = minutes * -1;
                    Deg = degrees.ToString();
                    Deg = Deg.PadLeft(3, filler);

                    data = "W " + Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                if (posValue == 0)
                {
                    //special case Zero New Zone D = 0 M = 0 D = 0
                    data = Deg.ToString() + '°' + " " + minutes.ToString("0.0###");
                    return data;
                }
                return data;
            }
            // A dim other than "Lat" or "Long" returns an empty string.
            return data;
        }

        /// <summary>
        /// Sets the latitude and longitude labels to show an example in the active format, so the
        /// user knows which text parsePosition or checkDecimalInput will expect.
        /// </summary>
        private void setUpLabels()
        {
            //BasicGPS 2.0.5.2 - Support for Import of LOC Data from geocaching.com
            if (myOptions.posUnits.Equals("DMSFormat"))
            {
                label3.Text = "Latitude (eg. 'N 55" + (char)176 + " 41.78034')";
                label4.Text = "Longitude (eg.'W 28" + (char)176 + " 17.03190')";
            }
            else
            {
                label3.Text = "Latitude (eg. '55.9889017')";
                label4.Text = "Longitude (eg. '-32.670892')";
            }
        } 

        /// <param name="dimension">Lat Or Long Field</param>
        /// <returns>decimal format position [a double]</returns>
        private double getDecimalFormat(string dimension)
        {
            // Turns DMS text into decimal degrees, returning 999 after showing a message when the
            // text fails CheckFormat or parsePosition. Text shorter than two characters makes
            // CheckFormat's Substring throw; the catch here reports it and also returns 999.
            try
            {
                if (this.CheckFormat(dimension))
                {
                    double view = 0;

                    view = this.parsePosition(dimension);

                    // parsePosition has already shown its own error message by this point, so the
                    // user sees two messages for one bad value.
                    if (view == 999)
                    {
                        MessageBox.Show("Error in Parsing Format: Should be 'N 71" + (char)176 + " 43.209674' Style. (Is your 'Decimal Symbol' set to comma(,) instead of dot(.) in 'Windows Regional Settings' ?)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return 999;
                    }
                    return view;
                }
                MessageBox.Show("Error in Position Format: Should be 'N 71" + (char)176 + " 43.209674' Style. (Is your Decimal Symbol set to comma(,) instead of dot(.) in 'Windows Regional Settings' ?)", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return 999;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in 'getDecimalFormat()': " + ex.ToString());
                return 999;
            }
        }

        /// <summary>
        /// A loose shape test: the text must start with N, S, E or W followed by a space, and it
        /// must contain a degree sign and a dot after the first character. "N 51° 15" fails for
        /// lack of a dot, so whole minutes must be typed as "15.0".
        /// </summary>
        private bool CheckFormat(string datax)
        {
            //check contents are in format '[N, S, E, W] [NN]° [NN.NNNNNN]' style
            if (datax.Substring(0, 2).Equals("N ") || datax.Substring(0, 2).Equals("S ") || datax.Substring(0, 2).Equals("W ") || datax.Substring(0, 2).Equals("E "))
            {
                if (datax.IndexOf('°') > 0 && datax.IndexOf(".", 0) > 0)
                {
                    //assume true
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits the text after the hemisphere letter at the degree sign and computes degrees plus
        /// minutes/60, negated for W and S. For example, "N  51° 15.8232" gives 51 + 15.8232/60 =
        /// 51.26372, and "W   3° 15.0" gives -3.25. It returns 999 for any count of parts other
        /// than two, or after a parse error.
        /// </summary>
        private double parsePosition(string inputData)
        {
            //parse N/S/E/W ##° ##.#### string and return decimal formatted value if possible (or '999' if failed) 

            //Input format filter has been applied previosly

            //define
            int degree = 0;
            double minutes = 0;
            double value = 0;
            string polarity = "";

            try
            {

                // A comma only triggers a warning; parsing continues and may still succeed or fail
                // depending on the culture's decimal separator.
                if (inputData.IndexOf(",") > 0)
                {
                    MessageBox.Show("A comma (,) has found in the input position data: You must set your Windows Regional Settings > Number > 'Decimal Symbol' to dot(.) to use this software.", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                //Array of items ["[NSEW]","##","#.####]
                char sep = '°';
                //get position base
                char[] SplitStyle = new char[] { sep };
                string temp = inputData.Substring(1);
                string[] posData = temp.Split(SplitStyle);

                if (posData.Length != 2)
                {
                    //error 
                    return 999;
                }

                //get polarity
                if (inputData.StartsWith("N") || inputData.StartsWith("E"))
                {
                    polarity = "+";
                }

                if (inputData.StartsWith("W") || inputData.StartsWith("S"))
                {
                    polarity = "-";
                }

                //degree part
                string localData = posData[0];
                localData = localData.Replace(" ", "");
                localData = localData.Replace(sep.ToString(), "");
                degree = Convert.ToInt32(localData);

                //minutes part
                localData = posData[1];
                localData = localData.Replace(" ", "");
                // Apostrophes are removed, so a trailing minute mark such as "15.8232'" is
                // accepted.
                localData = localData.Replace("'", "");
                minutes = Convert.ToDouble(localData);
                
                //calculate dec position value number should be a decimal string '51.389872'
                value = (degree + (minutes / 60));

                if (polarity.Equals("-"))
                {
                    value = value * -1;
                }

                //return data
                return value;
            }
            catch (System.Exception ex)
            {
                
                MessageBox.Show("Error in parsePosition():" + ex.Message.ToString() + polarity.ToString() + value.ToString());
                return 999;
            }
        }

        /// <summary>
        /// Loads the chosen file as XML and looks at the document's top-level nodes: a node named
        /// "gpx" gives 2, one named "loc" gives 1, and neither gives 0. A missing file, or text
        /// that is not well-formed XML, shows a message and gives 3.
        /// </summary>
        private int checkImportFileType(string path)
        {
            //return '1' if LOC file
            //return '2' if GPX file
            //return '3' if missing or unreadable
            //Else return '0'
            StreamReader myDataStream = null;
            int fileType=0;

            try
            {
                if (System.IO.File.Exists(path))
                {
                    myDataStream = new StreamReader(path, Encoding.UTF8);
                    XmlDocument Doc = new XmlDocument();
                    Doc.XmlResolver = null;

                    //Load data
                    Doc.Load(myDataStream);
                    myDataStream.Close();

                    XmlNodeList sub = Doc.ChildNodes;

                    // Only the exact node names count, so a root written with a namespace prefix
                    // is reported as unknown.
                    foreach (XmlNode node in sub)
                    {
                        //If GPX Tag at start then GPX file
                        if (node.Name.Equals("gpx"))
                        {
                                return 2;                       
                        }

                        if (node.Name.Equals("loc"))
                        {
                            return 1;
                        }
                    }
                    // type not found - unknown
                        return fileType;
                }
                MessageBox.Show("Selected File does not Exist!", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return 3;
            }
            catch (System.Exception ex)
            {
                if (myDataStream != null)
                {
                    myDataStream.Close();
                }
                MessageBox.Show("Error in 'checkImportFileType()': " + ex.Message.ToString());
                return 3;
            }
        }

        #endregion

        #region LAT AND LONG VALIDATION

        /// <summary>
        /// Both fields must parse as doubles in the current culture; the parsed values are thrown
        /// away because callers convert the text again themselves.
        /// </summary>
        private bool checkDecimalInput()
        {
            //both fields must be numbers in decimal mode
            double latd, longd;
            if (Double.TryParse(txtLatitude.Text, out latd) && Double.TryParse(txtLongitude.Text, out longd))
            {
                return true;
            }
            MessageBox.Show("Please Check Position Data!", "BasicGPS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            return false;
        }

        /// <summary>
        /// Bounds are inclusive, so exactly ±90 latitude and ±180 longitude are accepted.
        /// </summary>
        private bool CheckPositionValid(double latx, double longx)
        {
            if (latx < -90 || latx > 90)
            {
                return false;
            }

            if (longx < -180 || longx > 180)
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Returns the index of the first entry with exactly equal coordinates, which is also its
        /// combo index because both come from the same sorted list. The 0 returned for no match
        /// cannot be told apart from a match at index 0.
        /// </summary>
        private int findLocMatch(double exLat, double exLong)
        {
            int i = 0;
            foreach (position posx in Positions)
            {
                if (posx.Latitude == exLat && posx.Longitude == exLong)
                {
                    return i;
                }
                i += 1;
            }
            return 0;
        }

        #region Enter details - onscreen keyboard events

        /// <summary>
        /// Each coordinate and name box opens the soft keyboard on focus;
        /// cboDestination_SelectedIndexChanged closes it again.
        /// </summary>
        private void txtName_GotFocus(object sender, EventArgs e)
        {
            //open input panel - show keyboard
            this.inputPanel1.Enabled = true;
        }

        private void txtLatitude_GotFocus(object sender, EventArgs e)
        {
            //open input panel - show keyboard
            this.inputPanel1.Enabled = true;
        }

        private void txtLongitude_GotFocus(object sender, EventArgs e)
        {
            //open input panel - show keyboard
            this.inputPanel1.Enabled = true;
        }

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            //ignore keyboard enable\disable events
        }
        #endregion

        /// <summary>
        /// Shown only for links starting "http:". It opens CacheDetails with the stored link plus a
        /// fixed "&amp;Submit6=Go" query suffix; an empty link does nothing.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                if (selected.link.Length > 0)
                {
                    CacheDetails popUp = new CacheDetails();

                    popUp.cacheLink = selected.link.ToString() + "&Submit6=Go";

                    popUp.ShowDialog();
                    return;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error in building link to loc data: " + ex.Message.ToString());
                return;
            }
        }
        
        /// <summary>
        /// Opens CacheDesc with the packed GPX XML, only when the selected link starts with an XML
        /// declaration.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (selected.link.StartsWith("<?xml"))
            {
                CacheDesc popUp = new CacheDesc();
                popUp.xmlData = selected.link.ToString();
                popUp.ShowDialog();
            }
        }

        #region Input Panel - keyboard by pass

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its controls do. The arrow keys take no
        /// action here; Enter while the combo box has focus moves focus to Select.
        /// </summary>
        private void Target_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Up) { }
            if (e.KeyCode == System.Windows.Forms.Keys.Down) { }
            if (e.KeyCode == System.Windows.Forms.Keys.Left) { }
            if (e.KeyCode == System.Windows.Forms.Keys.Right) { }

            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (this.cboDestination.Focused)
                {
                    BtnSelect.Focus();
                }
            }
        }       
       #endregion

        /// <summary>
        /// Renders at most the first five log entries, in list order, as
        /// "&lt;logs&gt;&lt;log&gt;&lt;date/&gt;&lt;finder/&gt;&lt;ftype/&gt;&lt;ftext/&gt;&lt;/log&gt;…&lt;/logs&gt;",
        /// with each date printed by DateTime.ToString in the current culture. An empty list, or
        /// any error, yields "&lt;logs&gt;&lt;/logs&gt;".
        /// </summary>
        private String processLogEntries(List<logEntry> myEntries)
        {
            string temp = "<logs>";
            logEntry local = new logEntry();
            try
            {
            
                    if (myEntries.Count == 0)
                    {
                        temp = "<logs></logs>";
                        return temp;
                    }

                    // The loop stops early at the end of the list, so two entries produce two log
                    // elements.
                    for (int i = 0; i < 5; i++)
                    {
                        if (myEntries.Count > i )
                        {
                            local = myEntries[i];
                            local.entry.Replace("&", " [And] ");
                            local.Finder.Replace("&", " [And] ");

                            temp = temp + "<log><date>" + local.fDate.ToString() + "</date>";
                            temp = temp + "<finder>" + local.Finder.ToString() + "</finder>";
                            temp = temp + "<ftype>" + local.type.ToString() + "</ftype>";
                            temp = temp + "<ftext>" + local.entry.ToString() + "</ftext></log>";
                        }
                        else
                        {
                            break;
                        }
                    }
                    temp += "</logs>";
                return temp;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error Parsing GPX Log Entries: " + ex.Message.ToString());
                return "<logs></logs>";
            }
        }

        /// <summary>
        /// Wired to txtName.TextChanged in InitializeComponent; it takes no action.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {

        }

        }
}
