using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
	public class frmBACnetVtSession : DatatypeBaseForm
	{
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Label txtMac;
		private System.Windows.Forms.Label txtNetNo;
		private ExtendedComponents.ExtNumericUpDown nudRecAddress;
		private System.Windows.Forms.Label txtLocalId;
		private ExtendedComponents.ExtNumericUpDown nudLocal;
		private System.Windows.Forms.Label txtRemoteId;
		private ExtendedComponents.ExtNumericUpDown nudRemote;
		private ctrlMACAddress ctrlMAC;



		protected override bool ScanPropertyString()
		{

			//manually property string reading
			if (String.IsNullOrEmpty(sProperty) || (sProperty == "---")) {
				sProperty = "";
				return true;
			}

			sProperty = DeleteUnusedBrackets(sProperty);
			if (String.IsNullOrEmpty(sProperty) || (sProperty == "---")) {
				sProperty = "";
				return true;
			}

			string[] strArray = ScanSequence(sProperty);
			if (strArray != null && strArray.Length == 3) { //Local,Remote,Recipient_client

				nudLocal.Value = IsNumeric(strArray[0]) ? int.Parse(strArray[0]) : 0;
				nudRemote.Value = IsNumeric(strArray[1]) ? int.Parse(strArray[1]) : 0;


				string strMacNetAddr = DeleteUnusedBrackets(strArray[2]); //MAC-Net-Address
				string[] strMNAddr = strMacNetAddr.Split(',', ';');
				if (strMNAddr != null && strMNAddr.Length == 2) {

					nudRecAddress.Value = IsNumeric(strMNAddr[0]) ? int.Parse(strMNAddr[0]) : 0;
					ctrlMAC.PropertyString = strMNAddr[1];
				}
			}
			return true;
		}

		protected override bool BuildPropertyString()
		{
			/*
            BACnetAddress ::= SEQUENCE {
                              Unsigned16 (Network Number),
                              BACnetMACAddress (Mac-Address) - compatible to BACnetAddress if empty
                              } 
			 * (1,1,(1,(0xAC1F0978BAC0)));
			*/

			if (sProperty == null) return false;

			sProperty = "(";
			sProperty += Convert.ToString(nudLocal.Value).Replace(decimalSep, ".") + ",";
			sProperty += Convert.ToString(nudRemote.Value).Replace(decimalSep, ".") + ",";
			sProperty += "(" + Convert.ToString(nudRecAddress.Value).Replace(decimalSep, ".") + ",";
			sProperty += ctrlMAC.PropertyString + ")";
			sProperty += ")";
			return true;
		}


		// constructor and dispose //

		private System.ComponentModel.Container components = null;

		public frmBACnetVtSession()
		{
			InitializeComponent();
			ToFlatStyle(this.Controls);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			bu_Cancel = new System.Windows.Forms.Button();
			bu_OK = new System.Windows.Forms.Button();
			pa_Seperator_001 = new System.Windows.Forms.Panel();
			txtLocalId = new System.Windows.Forms.Label();
			nudLocal = new ExtendedComponents.ExtNumericUpDown();
			txtMac = new System.Windows.Forms.Label();
			txtNetNo = new System.Windows.Forms.Label();
			nudRecAddress = new ExtendedComponents.ExtNumericUpDown();
			txtRemoteId = new System.Windows.Forms.Label();
			nudRemote = new ExtendedComponents.ExtNumericUpDown();
			ctrlMAC = new ctrlMACAddress();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRemote)).BeginInit();
			this.SuspendLayout();
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(280, 182);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
			this.bu_Cancel.TabIndex = 2;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_OK.Location = new System.Drawing.Point(200, 182);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Size = new System.Drawing.Size(75, 23);
			this.bu_OK.TabIndex = 1;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 166);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(352, 4);
			this.pa_Seperator_001.TabIndex = 24;
			// 
			// txtLocalId
			// 
			this.txtLocalId.Location = new System.Drawing.Point(16, 8);
			this.txtLocalId.Name = "txtLocalId";
			this.txtLocalId.Size = new System.Drawing.Size(120, 24);
			this.txtLocalId.TabIndex = 25;
			this.txtLocalId.Text = "Local Session-Id.:";
			this.txtLocalId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudLocal
			// 
			this.nudLocal.Location = new System.Drawing.Point(119, 11);
			this.nudLocal.Maximum = new decimal(new int[] {
									-1,
									0,
									0,
									0});
			this.nudLocal.Name = "nudLocal";
			this.nudLocal.Size = new System.Drawing.Size(236, 20);
			this.nudLocal.TabIndex = 26;
			// 
			// txtMac
			// 
			this.txtMac.Location = new System.Drawing.Point(16, 88);
			this.txtMac.Name = "txtMac";
			this.txtMac.Size = new System.Drawing.Size(100, 23);
			this.txtMac.TabIndex = 40;
			this.txtMac.Text = "MAC-Address:";
			this.txtMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtNetNo
			// 
			this.txtNetNo.Location = new System.Drawing.Point(16, 64);
			this.txtNetNo.Name = "txtNetNo";
			this.txtNetNo.Size = new System.Drawing.Size(100, 23);
			this.txtNetNo.TabIndex = 39;
			this.txtNetNo.Text = "Network No.:";
			this.txtNetNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRecAddress
			// 
			this.nudRecAddress.Location = new System.Drawing.Point(119, 65);
			this.nudRecAddress.Maximum = new decimal(new int[] {
									65535,
									0,
									0,
									0});
			this.nudRecAddress.Name = "nudRecAddress";
			this.nudRecAddress.Size = new System.Drawing.Size(236, 20);
			this.nudRecAddress.TabIndex = 42;
			// 
			// txtRemoteId
			// 
			this.txtRemoteId.Location = new System.Drawing.Point(16, 32);
			this.txtRemoteId.Name = "txtRemoteId";
			this.txtRemoteId.Size = new System.Drawing.Size(120, 24);
			this.txtRemoteId.TabIndex = 43;
			this.txtRemoteId.Text = "Remote Session-Id.:";
			this.txtRemoteId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRemote
			// 
			this.nudRemote.Location = new System.Drawing.Point(119, 35);
			this.nudRemote.Maximum = new decimal(new int[] {
									-1,
									0,
									0,
									0});
			this.nudRemote.Name = "nudRemote";
			this.nudRemote.Size = new System.Drawing.Size(236, 20);
			this.nudRemote.TabIndex = 44;
			// 
			// ctrlMAC
			// 
			this.ctrlMAC.Location = new System.Drawing.Point(119, 91);
			this.ctrlMAC.Name = "ctrlMAC";
			this.ctrlMAC.PropertyString = "0x000000000";
			this.ctrlMAC.Size = new System.Drawing.Size(236, 53);
			this.ctrlMAC.TabIndex = 45;
			this.ctrlMAC.Load += new System.EventHandler(this.ctrlMAC_Load);
			// 
			// frmBACnetVtSession
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(362, 213);
			this.Controls.Add(this.ctrlMAC);
			this.Controls.Add(this.nudRemote);
			this.Controls.Add(this.txtRemoteId);
			this.Controls.Add(this.txtMac);
			this.Controls.Add(this.txtNetNo);
			this.Controls.Add(this.nudRecAddress);
			this.Controls.Add(this.nudLocal);
			this.Controls.Add(this.txtLocalId);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetVtSession";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetVTSession";
			this.Load += new System.EventHandler(this.frmBACnetVtSession_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRemote)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void frmBACnetVtSession_Load(object sender, System.EventArgs e)
		{
			try {
				ScanPropertyString();
			} catch (Exception E) {
                log.Error("frmBACnetVtSession_Load", E);
            }
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		private void tbRecAddress_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void ctrlMAC_Load(object sender, System.EventArgs e)
		{

		}

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
