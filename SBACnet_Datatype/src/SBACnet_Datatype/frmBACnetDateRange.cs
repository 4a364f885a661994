/*
 * Dialog that edits a date range with two ctrlBACnetDate controls, one for the start and one for
 * the end. On load, ScanPropertyString splits sProperty into two bracketed parts and gives one to
 * each control. On OK, BuildPropertyString writes them back as "(from,to)". If a part is missing,
 * that control keeps its designer default.
 */
using System;
using log4net;
using System.Reflection;

namespace SBACnet_Datatype
{
    public class frmBACnetDateRange : DatatypeBaseForm
    {
        // Logger
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Label la_Static_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        /// <summary>
        /// Receives the first bracketed part of the range and supplies the first element when the
        /// range is saved.
        /// </summary>
        private ctrlBACnetDate ctrlDateFrom;
        private ctrlBACnetDate ctrlDateTo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        #region constructor / destructor

        public frmBACnetDateRange()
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
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlDateFrom = new SBACnet_Datatype.ctrlBACnetDate();
            this.ctrlDateTo = new SBACnet_Datatype.ctrlBACnetDate();
            this.SuspendLayout();
            // 
            // la_Static_001
            // 
            this.la_Static_001.Location = new System.Drawing.Point(144, 64);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(24, 24);
            this.la_Static_001.TabIndex = 1;
            this.la_Static_001.Text = "to";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(248, 176);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(168, 176);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 22;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 160);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
            this.pa_Seperator_001.TabIndex = 21;
            // 
            // ctrlDateFrom
            // 
            this.ctrlDateFrom.Location = new System.Drawing.Point(16, 0);
            this.ctrlDateFrom.Name = "ctrlDateFrom";
            this.ctrlDateFrom.PropertyString = "(?,?-?-?)";
            this.ctrlDateFrom.Size = new System.Drawing.Size(320, 64);
            this.ctrlDateFrom.TabIndex = 24;
            // 
            // ctrlDateTo
            // 
            this.ctrlDateTo.Location = new System.Drawing.Point(16, 88);
            this.ctrlDateTo.Name = "ctrlDateTo";
            this.ctrlDateTo.PropertyString = "(?,?-?-?)";
            this.ctrlDateTo.Size = new System.Drawing.Size(320, 56);
            this.ctrlDateTo.TabIndex = 25;
            // 
            // frmBACnetDateRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(338, 207);
            this.Controls.Add(this.ctrlDateTo);
            this.Controls.Add(this.ctrlDateFrom);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.la_Static_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetDateRange";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetDateRange";
            this.Load += new System.EventHandler(this.frmBACnetDateRange_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region scan property

        /// <summary>
        /// Returns true on every path; a null, empty or "---" value, or one left empty after
        /// DeleteUnusedBrackets, becomes "" and both controls are left untouched.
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

            // check empty range
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            // ParseBrackets is used as a splitter here: s[0], the first bracketed piece, becomes
            // the start date, and s[1], the remainder, is split again so its first piece becomes
            // the end date.
            string[] s = ParseBrackets(sProperty);
            if (s != null && s[0] != null)
            {
                ctrlDateFrom.PropertyString = s[0];
            }
            if (s != null && s[1] != null)
            {
                s = ParseBrackets(s[1]);
                if (s != null && s[0] != null)
                {
                    ctrlDateTo.PropertyString = s[0];
                }
            }
            return (true);
        }		

        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return (false);
            // With a start of "A" and an end of "B" this gives "(A,B)"; it returns false, leaving
            // sProperty null, only when sProperty was null before.
            sProperty = String.Format("({0},{1})", ctrlDateFrom.PropertyString, ctrlDateTo.PropertyString);
            return(true);
        }

        #endregion

        #region event handling: form

        // load form
        private void frmBACnetDateRange_Load(object sender, System.EventArgs e)
        {
            // tab control
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // A parse failure is logged instead of thrown, so the dialog still opens, with any
            // control already set keeping its value.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetDateRange_Load", ex);
            }

        }			
		

        #endregion

        #region event handling: buttons

        // ok button
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // DialogResult becomes OK whatever BuildPropertyString returns, and assigning it
            // closes the modal dialog.
            BuildPropertyString();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #endregion
    }
}
