/*
 * Dialog that edits one date value through a single ctrlBACnetDate control. On load,
 * ScanPropertyString hands sProperty to the control, and on OK, BuildPropertyString reads the
 * control's PropertyString back into sProperty. The control alone parses and formats the date
 * text.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using log4net;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    public class frmBACnetDate : DatatypeBaseForm
    {
        // Logger
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private ctrlBACnetDate ctrlValue;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        #region scan property

        /// <summary>
        /// An empty, null or "---" value becomes "" but does not return early: it is still assigned
        /// to the control's PropertyString, replacing the designer default.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // text empty
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
            }

            ctrlValue.PropertyString = sProperty;

            return (true);
        }		

        /// <summary>
        /// Returns false and leaves sProperty null only when it was null before; otherwise the
        /// control's text is taken as it is.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return (false);
            sProperty = ctrlValue.PropertyString;
            return(true);
        }

        #endregion

        #region constructor / destructor

        public frmBACnetDate()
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
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlValue = new SBACnet_Datatype.ctrlBACnetDate();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(232, 88);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // bu_OK
            // 
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(152, 88);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 72);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(304, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // ctrlValue
            // 
            this.ctrlValue.Location = new System.Drawing.Point(8, 8);
            this.ctrlValue.Name = "ctrlValue";
            this.ctrlValue.PropertyString = "(?,?-?-?)";
            this.ctrlValue.Size = new System.Drawing.Size(296, 64);
            this.ctrlValue.TabIndex = 25;
            // 
            // frmBACnetDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(314, 119);
            this.Controls.Add(this.ctrlValue);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetDate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Date";
            this.Load += new System.EventHandler(this.frmBACnetDate_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region event handling: form

        // load form
        private void frmBACnetDate_Load(object sender, System.EventArgs e)
        {
            // tab control
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Errors from the control while it takes the string are logged instead of thrown, so
            // the dialog still opens.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetDate_Load", ex);
            }

        }			
		

        #endregion

        #region event handling: buttons

        // ok button
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The button's own DialogResult is Cancel, which WinForms applies before raising
            // Click; this assignment overrides it, so callers see OK.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        // cancel button
        private void bu_Cancel_Click(object sender, System.EventArgs e)
        {
         }
        #endregion
    }
}
