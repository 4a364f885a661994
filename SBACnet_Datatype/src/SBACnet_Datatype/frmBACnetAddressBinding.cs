/*
 * Runs a modal dialog that edits one device address binding: a device instance, a network number
 * and a MAC string, all carried as text in sProperty. When the form loads, ScanPropertyString
 * parses sProperty into two numeric up-downs and the MAC control. The OK click runs
 * BuildPropertyString, which writes the controls back into sProperty, and then reports OK.
 * Scanning replaces sProperty with a bracket-stripped or empty form, so a cancelled dialog still
 * leaves that normalized text.
 */
#region using

using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ExtendedComponents;

using SBACnet_Datatype.Strings;

#endregion

namespace SBACnet_Datatype
{
	/// <summary>
	/// Summary description for frmBACnetAddressBinding.
	/// </summary>
	public class frmBACnetAddressBinding : DatatypeBaseForm
	{
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Label txtDevInst;
		private System.Windows.Forms.Label txtMac;
		private System.Windows.Forms.Label txtNetNo;
		/// <summary>
		/// Holds the network number, the first field of the address part; the designer caps it at
		/// 4194302.
		/// </summary>
		private ExtendedComponents.ExtNumericUpDown nudRecAddress;
		/// <summary>
		/// Holds the device instance; the designer caps it at 4194303.
		/// </summary>
		private ExtendedComponents.ExtNumericUpDown nudDevInst;
		/// <summary>
		/// Its PropertyString is copied in and out as text, without parsing here.
		/// </summary>
		private ctrlMACAddress ctrlMAC;

        /// <summary>
        /// Fills the controls from sProperty. If the input is empty or "---", before or after
        /// bracket stripping, it becomes "" and the controls keep their designer defaults. Always
        /// returns true.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            String[] strs;


            // Testing null here keeps null from ever reaching DeleteUnusedBrackets.
            if (String.IsNullOrEmpty(sProperty) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteUnusedBrackets(sProperty);
            if (String.IsNullOrEmpty(sProperty) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            // device instance:
            strs = ScanSequence(sProperty);
            // Only a two-part sequence is read. The second element of the first part is the device
            // instance. The second part is split at the first ',' or ';' into network number and MAC string. A
            // non-numeric number becomes 0.
            if (strs != null && strs.Length == 2)
            {
                String str = DeleteUnusedBrackets(strs[0]);
                String[] strs1 = ScanSequence(str);
                if (strs1 != null && strs1.Length == 2)
                {
                    // A number above the up-down's Maximum makes the Value setter throw
                    // ArgumentOutOfRangeException. The Load handler catches it, so the network
                    // number and MAC keep their defaults.
                    nudDevInst.Value = IsNumeric(strs1[1]) ? Int32.Parse(strs1[1]) : 0;
                }
                str = DeleteUnusedBrackets(strs[1]);
                // With a count of 2, Split keeps any later separators in the MAC part, so "0,a,b"
                // gives "0" and "a,b".
                strs1 = str.Split(new char[] { ',', ';' }, 2);
                if (strs1 != null && strs1.Length == 2)
                {
                    nudRecAddress.Value = IsNumeric(strs1[0]) ? Int32.Parse(strs1[0]) : 0;
                    ctrlMAC.PropertyString = strs1[1];
                }
            }

         
 
            return true;
        }
        /// <summary>
        /// Writes ((device,N),(net,mac)). For example, instance 5, network 0 and MAC string M give
        /// "((device,5),(0,M))". A null sProperty stays null and false is returned.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            // A null sProperty is left alone, so the caller can tell that nothing was built.
            if (sProperty == null)
                return false;

            sProperty = "(";

            // device
            sProperty = sProperty + "(" + "device" + ",";
            // The culture's decimal separator is replaced by '.', so the text does not depend on
            // the user's locale.
            sProperty = sProperty + Convert.ToString(nudDevInst.Value).Replace(DatatypeBaseForm.decimalSep, ".") + ")";
            // address
            sProperty = sProperty + ",";
            // The network number gets the same separator replacement as the device instance.
            sProperty = sProperty + "(" + Convert.ToString(nudRecAddress.Value).Replace(DatatypeBaseForm.decimalSep, ".") + ",";
            sProperty = sProperty + ctrlMAC.PropertyString;
            sProperty = sProperty + ")";
            sProperty = sProperty + ")";

            return true;
        }
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmBACnetAddressBinding()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Runs after InitializeComponent, because the controls must exist before they can be
            // restyled.
            ToFlatStyle(this.Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.txtDevInst = new System.Windows.Forms.Label();
            this.nudDevInst = new ExtendedComponents.ExtNumericUpDown();
            this.txtMac = new System.Windows.Forms.Label();
            this.txtNetNo = new System.Windows.Forms.Label();
            this.nudRecAddress = new ExtendedComponents.ExtNumericUpDown();
            this.ctrlMAC = new ctrlMACAddress();
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(280, 161);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 1;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(200, 161);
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
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 145);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(352, 4);
            this.pa_Seperator_001.TabIndex = 8;
            // 
            // txtDevInst
            // 
            this.txtDevInst.Location = new System.Drawing.Point(16, 8);
            this.txtDevInst.Name = "txtDevInst";
            this.txtDevInst.Size = new System.Drawing.Size(109, 24);
            this.txtDevInst.TabIndex = 5;
            this.txtDevInst.Text = "Device Instance No.:";
            this.txtDevInst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDevInst
            // 
            this.nudDevInst.Location = new System.Drawing.Point(122, 10);
            this.nudDevInst.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nudDevInst.Name = "nudDevInst";
            this.nudDevInst.Size = new System.Drawing.Size(236, 20);
            this.nudDevInst.TabIndex = 2;
            // 
            // txtMac
            // 
            this.txtMac.Location = new System.Drawing.Point(16, 63);
            this.txtMac.Name = "txtMac";
            this.txtMac.Size = new System.Drawing.Size(100, 23);
            this.txtMac.TabIndex = 7;
            this.txtMac.Text = "MAC-Address:";
            this.txtMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNetNo
            // 
            this.txtNetNo.Location = new System.Drawing.Point(16, 36);
            this.txtNetNo.Name = "txtNetNo";
            this.txtNetNo.Size = new System.Drawing.Size(100, 23);
            this.txtNetNo.TabIndex = 6;
            this.txtNetNo.Text = "Network No.:";
            this.txtNetNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudRecAddress
            // 
            this.nudRecAddress.Location = new System.Drawing.Point(122, 37);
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
            this.ctrlMAC.Location = new System.Drawing.Point(122, 63);
            this.ctrlMAC.Name = "ctrlMAC";
            this.ctrlMAC.PropertyString = "0x000000000";
            this.ctrlMAC.Size = new System.Drawing.Size(236, 53);
            this.ctrlMAC.TabIndex = 9;
            // 
            // frmBACnetAddressBinding
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 192);
            this.Controls.Add(this.ctrlMAC);
            this.Controls.Add(this.txtMac);
            this.Controls.Add(this.txtNetNo);
            this.Controls.Add(this.nudRecAddress);
            this.Controls.Add(this.nudDevInst);
            this.Controls.Add(this.txtDevInst);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetAddressBinding";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetAddressBinding";
            this.Load += new System.EventHandler(this.frmBACnetAddressBinding_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Eigene Methoden

        /// <summary>
        /// A single logger shared by all instances of this form; it records scan errors from the
        /// Load handler.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
       
		private void frmBACnetAddressBinding_Load(object sender, System.EventArgs e)
		{
			// Setting these at load lets Enter run bu_OK_Click and Escape close the dialog as
			// cancelled.
			this.AcceptButton = this.bu_OK;
			this.CancelButton = this.bu_Cancel;

            // A scan error is logged and the dialog opens anyway, with the controls set up to that
            // point.
            try { ScanPropertyString(); }
            catch (Exception ex) { log.Error("frmBACnetAddressBinding_Load", ex); }
		}

		/// <summary>
		/// The designer gives this button DialogResult.Cancel, so OK is reported only by this
		/// assignment. The result of BuildPropertyString is not checked.
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
            // sProperty is rebuilt before DialogResult is set, because setting it closes the modal
            // dialog and the caller then reads the result.
            BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		#endregion

        private void tbRecAddress_TextChanged(object sender, EventArgs e)
        {

        }

	}
}
