/*
 * Edits an address value, held in the inherited sProperty, as a network number and a MAC string.
 * The Load handler calls ScanPropertyString, which strips brackets, splits the value into two
 * entries and fills the numeric control and ctrlMAC. The OK handler calls BuildPropertyString,
 * which writes both controls back into sProperty, and then sets DialogResult to OK. Cancel closes
 * without rebuilding.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using log4net;

namespace SBACnet_Datatype
{
    public class frmBACnetAddress : DatatypeBaseForm
    {
        private Button bu_Cancel;
        private Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private System.Windows.Forms.Label txtMac;
        private System.Windows.Forms.Label txtNetNo;
        private ExtendedComponents.ExtNumericUpDown nudRecAddress;
        private ctrlMACAddress ctrlMAC;
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
            {
                this.sProperty = "";
                return true;
            }

            this.sProperty = DeleteUnusedBrackets(this.sProperty);
            
            // Bracket removal can leave an empty string or "---", so the value is checked again.
            if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
            {
                this.sProperty = "";
                return true;
            }

            // Only a pair is accepted. Its second entry is split on ';' into the network number and
            // the MAC string; without a ';' the first entry is the network number and the second
            // the MAC string. Any other shape leaves both controls at their designer defaults.
            string[] sEntryList = ScanSequence(sProperty);
            if (sEntryList != null && sEntryList.Length == 2)
            {
                string sDevice = DeleteUnusedBrackets(sEntryList[0]);
                string[] sTempList = ScanSequence(sDevice);
                sDevice = DeleteUnusedBrackets(sEntryList[1]);
                sTempList = sDevice.Split(';');
                // For entries 1 and 3;m, the network number is 3 and the MAC string is m. For
                // entries 4 and m, they are 4 and m. A second entry with more than one ';' matches
                // neither branch, and both controls are left unchanged.
                if (sTempList.Length == 2)
                {
                    // A non-numeric network number becomes 0. An exception thrown here is caught
                    // and logged by the Load handler.
                    nudRecAddress.Value = IsNumeric(sTempList[0]) ? int.Parse(sTempList[0]) : 0;

                    ctrlMAC.PropertyString = sTempList[1];
                }
                else if (sTempList.Length == 1)
                {
                    string sNetNo = DeleteUnusedBrackets(sEntryList[0]);
                    nudRecAddress.Value = IsNumeric(sNetNo) ? int.Parse(sNetNo) : 0;

                    ctrlMAC.PropertyString = sTempList[0];
                }
            }
            
            return true;
        }

        protected override bool BuildPropertyString()
        {
            // Returns false without building when sProperty is null. ScanPropertyString turns
            // empty and "---" values into "", so those are still built from the controls.
            if (this.sProperty == null) return false;

            this.sProperty = "(";

            // The decimal separator is replaced with "." so the output does not depend on culture.
            // For example, network 5 and MAC string m give "((5,m))".
            this.sProperty += "(" + Convert.ToString(nudRecAddress.Value).Replace(decimalSep, ".") + ",";

            // The MAC control's string is inserted unchanged between the comma and the closing
            // bracket.
            this.sProperty += ctrlMAC.PropertyString + ")";

            this.sProperty += ")";

            return true;
        }

        public frmBACnetAddress()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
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

        /// <summary>
        /// Lays out the controls. The ctrlMAC default PropertyString and the numeric control's
        /// starting value are what the dialog shows when ScanPropertyString finds no usable pair.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.txtMac = new System.Windows.Forms.Label();
            this.txtNetNo = new System.Windows.Forms.Label();
            this.nudRecAddress = new ExtendedComponents.ExtNumericUpDown();
            this.ctrlMAC = new ctrlMACAddress();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(280, 120);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 1;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(200, 120);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 0;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 104);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(352, 4);
            this.pa_Seperator_001.TabIndex = 8;
            // 
            // txtMac
            // 
            this.txtMac.Location = new System.Drawing.Point(16, 40);
            this.txtMac.Name = "txtMac";
            this.txtMac.Size = new System.Drawing.Size(100, 23);
            this.txtMac.TabIndex = 7;
            this.txtMac.Text = "MAC-Address:";
            this.txtMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNetNo
            // 
            this.txtNetNo.Location = new System.Drawing.Point(16, 13);
            this.txtNetNo.Name = "txtNetNo";
            this.txtNetNo.Size = new System.Drawing.Size(100, 23);
            this.txtNetNo.TabIndex = 6;
            this.txtNetNo.Text = "Network No.:";
            this.txtNetNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudRecAddress
            // 
            this.nudRecAddress.Location = new System.Drawing.Point(122, 14);
            this.nudRecAddress.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudRecAddress.Name = "nudRecAddress";
            this.nudRecAddress.Size = new System.Drawing.Size(236, 20);
            this.nudRecAddress.TabIndex = 3;
            // 
            // ctrlMAC
            // 
            this.ctrlMAC.Location = new System.Drawing.Point(122, 40);
            this.ctrlMAC.Name = "ctrlMAC";
            this.ctrlMAC.PropertyString = "0x00000000BAC0";
            this.ctrlMAC.Size = new System.Drawing.Size(236, 53);
            this.ctrlMAC.TabIndex = 9;
            // 
            // frmBACnetAddress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 151);
            this.Controls.Add(this.ctrlMAC);
            this.Controls.Add(this.txtMac);
            this.Controls.Add(this.txtNetNo);
            this.Controls.Add(this.nudRecAddress);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetAddress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetAddressBinding";
            this.Load += new System.EventHandler(this.frmBACnetAddressBinding_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Parse errors are logged, and the dialog still opens with whatever values were set before
        /// the error.
        /// </summary>
        private void frmBACnetAddressBinding_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = this.bu_OK;
            this.CancelButton = this.bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception Exc)
            {
                log.Error(MethodInfo.GetCurrentMethod().Name, Exc);
            }
        }

        /// <summary>
        /// BuildPropertyString runs before DialogResult is set, so the caller reads the rebuilt
        /// sProperty once the dialog returns OK.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();

            this.DialogResult = DialogResult.OK;
        }

        private void tbRecAddress_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
