/*
 * Dialog that edits a date-and-time value, with a ctrlBACnetDate in a Date group and a
 * ctrlBACnetTime in a Time group. On load, ScanPropertyString splits sProperty into two elements
 * and passes the first to the date control and the second to the time control. On OK,
 * BuildPropertyString joins the two controls' strings as "(date,time)".
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using log4net;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    public class frmBACnetDateTime : DatatypeBaseForm
    {
        // Logger
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private ctrlBACnetTime ctrlTime;
        private ctrlBACnetDate ctrlDate;
        private System.Windows.Forms.GroupBox grpDate;
        private System.Windows.Forms.GroupBox grpTime;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region constructor / destructor

        public frmBACnetDateTime()
        {
            InitializeComponent();

            // appearance
            this.ToFlatStyle(this.Controls);
        }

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

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.ctrlTime = new SBACnet_Datatype.ctrlBACnetTime(-1);
            this.ctrlDate = new SBACnet_Datatype.ctrlBACnetDate();
            this.grpDate = new System.Windows.Forms.GroupBox();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.grpDate.SuspendLayout();
            this.grpTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 224);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(304, 4);
            this.pa_Seperator_001.TabIndex = 19;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(240, 240);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(152, 240);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 22;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // ctrlTime
            // 
            this.ctrlTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlTime.Location = new System.Drawing.Point(3, 16);
            this.ctrlTime.Name = "ctrlTime";
            this.ctrlTime.PropertyString = "(?:?:?.?)";
            this.ctrlTime.Size = new System.Drawing.Size(298, 101);
            this.ctrlTime.TabIndex = 24;
            // 
            // ctrlDate
            // 
            this.ctrlDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlDate.Location = new System.Drawing.Point(3, 16);
            this.ctrlDate.Name = "ctrlDate";
            this.ctrlDate.PropertyString = "";
            this.ctrlDate.Size = new System.Drawing.Size(298, 61);
            this.ctrlDate.TabIndex = 25;
            // 
            // grpDate
            // 
            this.grpDate.Controls.Add(this.ctrlDate);
            this.grpDate.Location = new System.Drawing.Point(8, 8);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new System.Drawing.Size(304, 80);
            this.grpDate.TabIndex = 26;
            this.grpDate.TabStop = false;
            this.grpDate.Text = "Date";
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.ctrlTime);
            this.grpTime.Location = new System.Drawing.Point(8, 96);
            this.grpTime.Name = "grpTime";
            this.grpTime.Size = new System.Drawing.Size(304, 120);
            this.grpTime.TabIndex = 27;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time";
            // 
            // frmBACnetDateTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(322, 271);
            this.Controls.Add(this.grpTime);
            this.Controls.Add(this.grpDate);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetDateTime";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetDateTime";
            this.Load += new System.EventHandler(this.frmBACnetDateTime_Load);
            this.grpDate.ResumeLayout(false);
            this.grpTime.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region scan property

        /// <summary>
        /// Returns true on every path; a null, empty or "---" value, or one left empty after
        /// DeleteUnusedBrackets, becomes "" and both controls keep their designer defaults.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // text empty
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            // remove brackets
            sProperty = DeleteUnusedBrackets(sProperty);

            // check empty time
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            string[] s = ScanSequence(sProperty);
            // A sequence is applied only when it has exactly two elements, date first and time
            // second; one, three or more elements leave both controls unchanged.
            if (s != null && s.Length == 2)
            {
                ctrlDate.PropertyString = s[0];
                ctrlTime.PropertyString = s[1];
            }
            return (true);
        }

        /// <summary>
        /// Always rebuilds the value from the two controls and returns true; with a date "D" and a
        /// time "T" the result is "(D,T)".
        /// </summary>
        protected override bool BuildPropertyString()
        {
            sProperty = "(";
            sProperty = sProperty + ctrlDate.PropertyString + ",";
            sProperty += ctrlTime.PropertyString;
            sProperty += ")";
            return (true);
        }

        #endregion

        #region event handling: buttons

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // DialogResult becomes OK after the rebuild, and assigning it closes the modal dialog.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region event handling: form

        // load form
        private void frmBACnetDateTime_Load(object sender, System.EventArgs e)
        {
            // tab control
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Errors while splitting the value or assigning it to the controls are logged rather
            // than thrown, so the dialog still opens.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetDateTime_Load", ex);
            }

        }			
		

        #endregion

    }
}
