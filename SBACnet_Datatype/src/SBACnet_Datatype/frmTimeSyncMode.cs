/*
 * Edits a time-synchronization mode string held in the inherited sProperty, such as "SLAVE" or
 * "UTC_MASTER(15)". Load selects MASTER, then ScanPropertyString parses the stored string into the
 * mode combo, the UTC check box and the time text box; on OK, BuildPropertyString writes those
 * controls back into sProperty. The time box, its label and the UTC box are visible only while
 * MASTER (index 0) is selected.
 */
using System;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Constructed data for the Timesynchronization-Mode
    /// </summary>
    public class frmTimeSyncMode : DatatypeBaseForm
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ComboBox cbbMode;
        private System.Windows.Forms.TextBox tbTime;
        private System.Windows.Forms.Label txtTime;
        private System.Windows.Forms.CheckBox cbUTC;

        /// <summary>
        ///    Scan the PropertyString
        /// </summary>
        /// <returns>true on success</returns>
        protected override Boolean ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sProperty) || "---" == sProperty)
            {
                sProperty = "";
                return true;            	
            }
            // Text before the first "(" is the mode; without a "(" the whole string is. For
            // "UTC_MASTER(15)", idx is 10, the mode is "UTC_MASTER", UTC gets checked and the time
            // becomes "15" once the closing ")" is trimmed; a mode that is neither SLAVE nor ends
            // in MASTER leaves the controls unchanged.
            Int32 idx = sProperty.IndexOf("(");
            String mode = "MASTER";
            mode = idx != -1 ? sProperty.Substring(0, idx) : sProperty;
            mode = mode.Trim();
            if (mode == "SLAVE")
                cbbMode.SelectedIndex = 1;
            else if (mode.EndsWith("MASTER"))
            {
                cbUTC.Checked = mode.StartsWith("UTC_");
                String val = sProperty.Substring(idx + 1);
                val = val.Trim();
                val = val.TrimEnd(')');
                // Load has already selected index 0, so for a MASTER mode the time box is filled.
                if (cbbMode.SelectedIndex == 0)
                {                    
                    tbTime.Text = val;
                }

            }
            return true;
        }

        /// <summary>
        /// Assemble the time synchronization mode string out of the form controls.
        /// </summary>
        /// <returns></returns>
        protected override Boolean BuildPropertyString()
        {
            if (null == sProperty) 
                return (false);
            // Worked example: MASTER with UTC checked and time "01:00:00" gives
            // "UTC_MASTER(01:00:00)"; for any index other than 0 only the combo text is written,
            // e.g. "SLAVE".
            sProperty = cbbMode.Text;
			if (cbbMode.SelectedIndex == 0)
			{
                if(cbUTC.Checked) 
                    sProperty = "UTC_" + cbbMode.Text;
				sProperty = sProperty + "(" + tbTime.Text + ")";
			}
			return (true);
        }




        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmTimeSyncMode()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            ToFlatStyle(Controls);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cbbMode = new System.Windows.Forms.ComboBox();
            this.tbTime = new System.Windows.Forms.TextBox();
            this.txtTime = new System.Windows.Forms.Label();
            this.cbUTC = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(141, 88);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(61, 88);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 72);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(205, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // cbbMode
            // 
            this.cbbMode.Items.AddRange(new object[] {
            "MASTER",
            "SLAVE"});
            this.cbbMode.Location = new System.Drawing.Point(8, 8);
            this.cbbMode.Name = "cbbMode";
            this.cbbMode.Size = new System.Drawing.Size(136, 21);
            this.cbbMode.TabIndex = 25;
            this.cbbMode.Text = "MASTER";
            this.cbbMode.SelectedIndexChanged += new System.EventHandler(this.cbbMode_SelectedIndexChanged);
            // 
            // tbTime
            // 
            this.tbTime.Location = new System.Drawing.Point(8, 40);
            this.tbTime.Name = "tbTime";
            this.tbTime.Size = new System.Drawing.Size(64, 20);
            this.tbTime.TabIndex = 26;
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(88, 34);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(100, 32);
            this.txtTime.TabIndex = 27;
            this.txtTime.Text = "minutes or time (HH:MM:SS)";
            this.txtTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbUTC
            // 
            this.cbUTC.AutoSize = true;
            this.cbUTC.Location = new System.Drawing.Point(169, 10);
            this.cbUTC.Name = "cbUTC";
            this.cbUTC.Size = new System.Drawing.Size(48, 17);
            this.cbUTC.TabIndex = 28;
            this.cbUTC.Text = "UTC";
            this.cbUTC.UseVisualStyleBackColor = true;
            // 
            // frmTimeSyncMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(225, 127);
            this.Controls.Add(this.cbUTC);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.tbTime);
            this.Controls.Add(this.cbbMode);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTimeSyncMode";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Time Synchronization Mode";
            this.Load += new System.EventHandler(this.frmTimeSyncMode_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void frmTimeSyncMode_Load(object sender, System.EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            // Going through index 1 makes sure the change to index 0 raises SelectedIndexChanged,
            // so the MASTER controls are shown before the stored string is scanned.
            cbbMode.SelectedIndex = 1;
            cbbMode.SelectedIndex = 0;
            // Scan errors are logged and swallowed; the dialog then opens with the MASTER
            // defaults.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmTimeSyncMode_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set to OK here after building the string, because the designer gives
            // this button DialogResult.Cancel.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void cbbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All three time-related controls are hidden first and shown again only for MASTER, so
            // SLAVE, or typed text that selects no item, leaves them hidden.
            txtTime.Hide();
            tbTime.Hide();
            cbUTC.Hide();

			if( cbbMode.SelectedIndex == 0 )
			{
				txtTime.Show();
				tbTime.Show();
                cbUTC.Show();
            }
        }
    }
}
