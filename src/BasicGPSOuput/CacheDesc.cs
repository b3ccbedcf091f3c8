/*
 * Shows a cache's details as plain text in a read-only box. On load, the tagged text in xmlData is
 * scanned once from front to back: each readTag call moves a shared cursor past the tag it read.
 * So the tags are looked for in this order: code, name, type, contain, diff, ter, desc, hint, then
 * each log's date, finder, ftype and ftext. A tag that is not found yields an empty string and
 * leaves the cursor where it was. xmlData must be set before the form loads, and Back closes the
 * form.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BasicGPSOuput
{
    /// <summary>
    /// The description, hint and logs of a cache imported from a GPX file.
    /// </summary>
    public class CacheDesc : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.TextBox txtDesc;
        //built by Target's loadGpxFormat: tagged text, not well-formed xml
        public string xmlData = "";

        public CacheDesc()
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
            this.txtDesc = new System.Windows.Forms.TextBox();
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
            // txtDesc
            // 
            this.txtDesc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDesc.Location = new System.Drawing.Point(0, 0);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.ReadOnly = true;
            this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDesc.Size = new System.Drawing.Size(240, 268);
            this.txtDesc.TabIndex = 0;
            // 
            // CacheDesc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.txtDesc);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "CacheDesc";
            this.Text = "Cache Description";
            this.Load += new System.EventHandler(this.CacheDesc_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void CacheDesc_Load(object sender, EventArgs e)
        {
            try
            {
                int at = 0;
                string text = readTag("code", ref at) + " - " + readTag("name", ref at) + "\r\n";
                text += "Type: " + readTag("type", ref at) + "\r\n";
                text += "Container: " + readTag("contain", ref at) + "\r\n";
                text += "Difficulty: " + readTag("diff", ref at) + "  Terrain: " + readTag("ter", ref at) + "\r\n\r\n";
                text += readTag("desc", ref at) + "\r\n\r\n";
                text += readTag("hint", ref at) + "\r\n\r\nLogs:\r\n";

                // Each pass moves the cursor past the 5-character "<log>", so the loop ends once
                // no log remains after it.
                while (xmlData.IndexOf("<log>", at) >= 0)
                {
                    at = xmlData.IndexOf("<log>", at) + 5;
                    text += "\r\n" + readTag("date", ref at) + " - " + readTag("finder", ref at) + " (" + readTag("ftype", ref at) + ")\r\n";
                    text += readTag("ftext", ref at) + "\r\n";
                }
                txtDesc.Text = text;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in 'CacheDesc_Load()': " + ex.Message.ToString());
            }
        }

        private string readTag(string tag, ref int at)
        {
            //text between <tag> and </tag>, read from 'at' on, html turned into plain text
            int start = xmlData.IndexOf("<" + tag + ">", at);
            if (start < 0)
            {
                return "";
            }
            // Skips the opening tag, e.g. for "desc" start moves 6 characters past the '<'.
            start += tag.Length + 2;
            int end = xmlData.IndexOf("</" + tag + ">", start);
            // An unclosed tag takes the rest of the data.
            if (end < 0)
            {
                end = xmlData.Length;
            }
            // The next search starts at this closing tag, not after the opening one.
            at = end;

            // br and closing p tags become line breaks before all other tags are stripped, so
            // paragraph breaks survive.
            string text = Regex.Replace(xmlData.Substring(start, end - start), "<br */?>|</p>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            // Entities are decoded after stripping, so an encoded "&lt;b&gt;" stays visible as
            // literal text.
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
