/*
 * Edits a single object property reference by hosting a ctrlBACnetObjReference control and passing
 * text into and out of it. Load feeds the inherited sProperty through ScanPropertyString into the
 * control, and OK copies the control's PropertyString back into sProperty before closing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;

using SBACnet_Datatype.Strings;


namespace SBACnet_Datatype
{
    /// <summary>
    /// Dateneditor Formular BACnetObjectPropertyReference
    /// </summary>
    public class frmBACnetObjReference : DatatypeBaseForm
    {
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private ctrlBACnetObjReference ctrlObjReference;
        private readonly System.ComponentModel.Container components = null;

        public frmBACnetObjReference(string sExtraDialogParam)
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);

            // The filter is set after InitializeComponent because the control does not exist
            // before it.
            ctrlObjReference.Filter = sExtraDialogParam;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.ctrlObjReference = new SBACnet_Datatype.ctrlBACnetObjReference();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(16, 178);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(296, 4);
            this.pa_Seperator_001.TabIndex = 19;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(232, 194);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bu_OK.Location = new System.Drawing.Point(152, 194);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 22;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // ctrlObjReference
            // 
            this.ctrlObjReference.Location = new System.Drawing.Point(16, 8);
            this.ctrlObjReference.Name = "ctrlObjReference";
            this.ctrlObjReference.PropertyString = "((---,0))";
            this.ctrlObjReference.Size = new System.Drawing.Size(288, 105);
            this.ctrlObjReference.TabIndex = 24;
            // 
            // frmBACnetObjReference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(314, 229);
            this.Controls.Add(this.ctrlObjReference);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetObjReference";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetObjectPropertyReference";
            this.Load += new System.EventHandler(this.frmBACnetObjReference_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Empty input, "---" or text that DeleteUnusedBrackets reduces to nothing becomes "" and
        /// leaves the control at its designer value. Otherwise only the first element from
        /// ScanSequence is passed to the control.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteUnusedBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            if (!sProperty.StartsWith("(")) sProperty = "(" + sProperty + ")";

            string[] sSplit = ScanSequence(sProperty);
            // A null or empty split also leaves the control unchanged but still reports success.
            if (sSplit == null || sSplit.Length < 1) return true;

            string tag = sSplit[0];

            ctrlObjReference.PropertyString = tag;

            return true;
        }

        /// <summary>
        /// The control is the only source of the result; a null sProperty returns false and is left
        /// null.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;

            // Aufbau der Eigenschafts-Referenz
            sProperty = ctrlObjReference.PropertyString;
            return true;
        }


        #region EVENTS 

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void frmBACnetObjReference_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = this.bu_OK;
            this.CancelButton = this.bu_Cancel;

            try
            {
                // Errors while filling the control are logged, and the dialog still opens.
                ScanPropertyString();
            }
            catch (Exception eLoad)
            {
                log.Error("frmBACnetObjReference_Load", eLoad);
            }
        }
        #endregion
    }
}
