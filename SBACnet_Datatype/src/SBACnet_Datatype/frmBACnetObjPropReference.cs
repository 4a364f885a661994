/*
 * A modal dialog for editing a BACnet object property reference as text through an embedded
 * ctrlBACnetObjPropReference control. On load it normalizes the inherited sProperty and hands it
 * to the control. OK copies the control's string back into sProperty and closes with
 * DialogResult.OK, while Cancel closes without copying.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Summary for frmBACnetObjPropReference
    /// </summary>
    public class frmBACnetObjPropReference : DatatypeBaseForm
    {
        private Panel pa_Seperator_001;
        private Button bu_Cancel;
        private Button bu_OK;
        private ctrlBACnetObjPropReference ctrlObjPropReference;

        public frmBACnetObjPropReference()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent because the controls must exist before their style
            // can change.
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

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Required method for Designer support.
        /// Do not modify the contents with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pa_Seperator_001 = new System.Windows.Forms.Panel();
            bu_Cancel = new System.Windows.Forms.Button();
            bu_OK = new System.Windows.Forms.Button();
            ctrlObjPropReference = new ctrlBACnetObjPropReference();
            SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pa_Seperator_001.Location = new System.Drawing.Point(8, 168);
            pa_Seperator_001.Name = "pa_Seperator_001";
            pa_Seperator_001.Size = new System.Drawing.Size(296, 4);
            pa_Seperator_001.TabIndex = 19;
            // 
            // bu_Cancel
            // 
            bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            bu_Cancel.Location = new System.Drawing.Point(224, 184);
            bu_Cancel.Name = "bu_Cancel";
            bu_Cancel.TabIndex = 23;
            bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            bu_OK.Location = new System.Drawing.Point(144, 184);
            bu_OK.Name = "bu_OK";
            bu_OK.TabIndex = 22;
            bu_OK.Text = "OK";
            bu_OK.Click += new System.EventHandler(bu_OK_Click);
            // 
            // ctrlObjPropReference
            // 
            ctrlObjPropReference.Location = new System.Drawing.Point(16, 16);
            ctrlObjPropReference.Name = "ctrlObjPropReference";
            ctrlObjPropReference.PropertyString = null;
            ctrlObjPropReference.Size = new System.Drawing.Size(288, 144);
            ctrlObjPropReference.TabIndex = 24;
            // 
            // frmBACnetObjPropReference
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = bu_Cancel;
            ClientSize = new System.Drawing.Size(314, 215);
            Controls.Add(ctrlObjPropReference);
            Controls.Add(bu_Cancel);
            Controls.Add(bu_OK);
            Controls.Add(pa_Seperator_001);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBACnetObjPropReference";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "BACnetObjectPropertyReference";
            Load += new EventHandler(frmBACnetStatusFlags_Load);
            ResumeLayout(false);

        }


        private static readonly ILog log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected override bool ScanPropertyString()
        {
            // Null, empty and the "---" placeholder all become "", so the control never receives
            // null or the placeholder after load.
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            // Because load turns null into "", this guard only returns false if the method runs
            // before load.
            if (sProperty == null)
                return false;

            sProperty = ctrlObjPropReference.PropertyString;
            return true;
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            // The return value is ignored, so OK always closes the dialog even when nothing was
            // copied.
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetStatusFlags_Load(object sender, EventArgs e)
        {
            // Enter triggers bu_OK_Click and Esc triggers bu_Cancel.
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Errors are only logged, so the control still receives sProperty below.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetStatusFlags_Load", ex);
            }
            ctrlObjPropReference.PropertyString = sProperty;
        }
    }
}
