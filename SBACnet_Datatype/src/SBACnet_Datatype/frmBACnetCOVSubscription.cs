/*
 * A dialog for one COV subscription. The recipient and the object-property reference are delegated
 * to their own controls, and the process id, confirmed flag, time remaining and optional increment
 * are held by this form's own controls. On Load, the inherited sProperty text is split into these
 * controls. OK rebuilds sProperty from them before closing with DialogResult.OK. Cancel closes
 * without rebuilding.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits one BACnetCOVSubscription "((recipient,processId),objPropRef,conf,timeRemaining[,covIncrement])",
    /// e.g. "(([0] (device,5)),1),((analog-input,1),present-value),T,300,0.5)".
    /// </summary>
    public class frmBACnetCOVSubscription : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetCOVSubscription));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private ctrlBACnetRecipient ctrlRecipient;
        private System.Windows.Forms.Label txtProcessId;
        private ExtendedComponents.ExtNumericUpDown nudProcessId;
        private ctrlBACnetObjPropReference ctrlPropRef;
        private System.Windows.Forms.CheckBox cbConfirmed;
        private System.Windows.Forms.Label txtTime;
        private ExtendedComponents.ExtNumericUpDown nudTime;
        private System.Windows.Forms.Label txtIncrement;
        private System.Windows.Forms.TextBox tbIncrement;

        public frmBACnetCOVSubscription()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlRecipient = new ctrlBACnetRecipient();
            this.txtProcessId = new System.Windows.Forms.Label();
            this.nudProcessId = new ExtendedComponents.ExtNumericUpDown();
            this.ctrlPropRef = new ctrlBACnetObjPropReference();
            this.cbConfirmed = new System.Windows.Forms.CheckBox();
            this.txtTime = new System.Windows.Forms.Label();
            this.nudTime = new ExtendedComponents.ExtNumericUpDown();
            this.txtIncrement = new System.Windows.Forms.Label();
            this.tbIncrement = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudProcessId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).BeginInit();
            this.SuspendLayout();
            // 
            // ctrlRecipient, nudProcessId
            // 
            this.ctrlRecipient.Location = new System.Drawing.Point(8, 8);
            this.ctrlRecipient.Name = "ctrlRecipient";
            this.ctrlRecipient.Size = new System.Drawing.Size(343, 137);
            this.txtProcessId.Location = new System.Drawing.Point(8, 152);
            this.txtProcessId.Size = new System.Drawing.Size(120, 16);
            this.txtProcessId.Text = "Process identifier:";
            this.nudProcessId.Location = new System.Drawing.Point(136, 148);
            this.nudProcessId.Maximum = 4294967295;
            this.nudProcessId.Name = "nudProcessId";
            this.nudProcessId.Size = new System.Drawing.Size(96, 20);
            // 
            // ctrlPropRef
            // 
            this.ctrlPropRef.Location = new System.Drawing.Point(8, 172);
            this.ctrlPropRef.Name = "ctrlPropRef";
            this.ctrlPropRef.Size = new System.Drawing.Size(296, 168);
            // 
            // cbConfirmed, nudTime, tbIncrement
            // 
            this.cbConfirmed.Location = new System.Drawing.Point(8, 344);
            this.cbConfirmed.Size = new System.Drawing.Size(200, 20);
            this.cbConfirmed.Name = "cbConfirmed";
            this.cbConfirmed.Text = "Confirmed notifications";
            this.txtTime.Location = new System.Drawing.Point(8, 372);
            this.txtTime.Size = new System.Drawing.Size(120, 16);
            this.txtTime.Text = "Time remaining:";
            this.nudTime.Location = new System.Drawing.Point(136, 368);
            this.nudTime.Maximum = 4294967295;
            this.nudTime.Name = "nudTime";
            this.nudTime.Size = new System.Drawing.Size(96, 20);
            this.txtIncrement.Location = new System.Drawing.Point(8, 400);
            this.txtIncrement.Size = new System.Drawing.Size(120, 16);
            this.txtIncrement.Text = "COV increment:";
            this.tbIncrement.Location = new System.Drawing.Point(136, 396);
            this.tbIncrement.Name = "tbIncrement";
            this.tbIncrement.Size = new System.Drawing.Size(96, 20);
            // 
            // pa_Seperator_001, bu_OK, bu_Cancel
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 428);
            this.pa_Seperator_001.Size = new System.Drawing.Size(336, 4);
            this.bu_OK.Location = new System.Drawing.Point(184, 440);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(264, 440);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmBACnetCOVSubscription
            // 
            this.ClientSize = new System.Drawing.Size(352, 471);
            this.Controls.Add(this.ctrlRecipient);
            this.Controls.Add(this.txtProcessId);
            this.Controls.Add(this.nudProcessId);
            this.Controls.Add(this.ctrlPropRef);
            this.Controls.Add(this.cbConfirmed);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.nudTime);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.tbIncrement);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetCOVSubscription";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetCOVSubscription";
            this.Load += new System.EventHandler(this.frmBACnetCOVSubscription_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudProcessId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).EndInit();
            this.ResumeLayout(false);
        }

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            string[] items = ScanSequence(DeleteUnusedBrackets(sProperty));
            // At least four top-level items are needed, and the first must split again into
            // exactly two parts: the recipient and the process id.
            string[] recProc = items != null && items.Length >= 4 ? ScanSequence(DeleteUnusedBrackets(items[0])) : null;
            if (recProc == null || recProc.Length != 2)
            {
                log.ErrorFormat("no COV subscription: {0}", sProperty);
                return false;
            }
            ctrlRecipient.PropertyString = recProc[0];
            // A process id that is not numeric leaves the control at its current value.
            if (IsNumeric(recProc[1]))
                nudProcessId.Value = decimal.Parse(recProc[1]);
            ctrlPropRef.PropertyString = items[1];
            string sConf = items[2].Trim();
            // Any spelling of true, or "T", "t" or "1", checks the box; anything else unchecks it.
            cbConfirmed.Checked = (sConf == "T" || sConf == "t" || sConf == "1" || sConf.ToUpper() == "TRUE");
            if (IsNumeric(items[3]))
                nudTime.Value = decimal.Parse(items[3]);
            // The fifth item is optional. When it is missing the box is left empty, so
            // BuildPropertyString writes no increment field.
            tbIncrement.Text = items.Length > 4 ? items[4] : "";
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            // The numeric fields are written from each control's Text, and confirmation always
            // becomes "T" or "F", whatever spelling was read.
            sProperty = "((" + ctrlRecipient.PropertyString + "," + nudProcessId.Text + ")," + ctrlPropRef.PropertyString + ","
                + (cbConfirmed.Checked ? "T" : "F") + "," + nudTime.Text;
            if (tbIncrement.Text.Trim() != "")
                sProperty += "," + tbIncrement.Text.Trim().Replace(decimalSep, ".");
            sProperty += ")";
            return true;
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            // The string is rebuilt before the result is set, because setting DialogResult closes
            // the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetCOVSubscription_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // An exception while scanning is only logged. The dialog still opens with whatever
                // controls were filled before the failure.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetCOVSubscription_Load", ex);
            }
        }
    }
}
