/*
 * Edits one device-object-property reference: the object/property part, with an optional array
 * index, is shown in an embedded reference control, and the device instance is shown in a numeric
 * box where -1 stands for the local device. On load, ScanPropertyString splits the incoming
 * sProperty, hands the object/property part to the control and puts any device number into the
 * box. On OK, BuildPropertyString reads the control back and appends a "(device,N)" entry before
 * the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype {
	/// <summary>
	/// Summary description for frmBACnetDevObjPropReference.
	/// </summary>
	public class frmBACnetDevObjPropReference : DatatypeBaseForm {

		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		/// <summary>
		/// Its PropertyString is written by ScanPropertyString and read back by
		/// BuildPropertyString, so it carries the object/property part both ways.
		/// </summary>
		private ctrlBACnetObjPropReference ctrlObjPropReference;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Holds the device instance number; the label marks -1 as the local device.
		/// </summary>
		private ExtendedComponents.ExtNumericUpDown nudDevInst;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmBACnetDevObjPropReference() {

			InitializeComponent();
			ToFlatStyle(this.Controls);
			// Starts at -1 so that a blank reference shows the local device.
			nudDevInst.Value = -1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {

			if( disposing ) {

				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Cancel closes the dialog through its DialogResult alone, while OK goes through
		/// bu_OK_Click so the string is rebuilt before closing.
		/// </summary>
		private void InitializeComponent() {
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.ctrlObjPropReference = new ctrlBACnetObjPropReference();
			this.label1 = new System.Windows.Forms.Label();
			this.nudDevInst = new ExtendedComponents.ExtNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).BeginInit();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(16, 224);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(296, 4);
			this.pa_Seperator_001.TabIndex = 19;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(232, 240);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 23;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bu_OK.Location = new System.Drawing.Point(152, 240);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 22;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// ctrlObjPropReference
			// 
			this.ctrlObjPropReference.Location = new System.Drawing.Point(16, 8);
			this.ctrlObjPropReference.Name = "ctrlObjPropReference";
			this.ctrlObjPropReference.PropertyString = "";
			this.ctrlObjPropReference.Size = new System.Drawing.Size(288, 152);
			this.ctrlObjPropReference.TabIndex = 24;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 176);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 23);
			this.label1.TabIndex = 25;
			this.label1.Text = "Device Inst. No. (-1 = local):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudDevInst
			// 
			this.nudDevInst.Location = new System.Drawing.Point(200, 176);
			this.nudDevInst.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nudDevInst.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.nudDevInst.Name = "nudDevInst";
			this.nudDevInst.Size = new System.Drawing.Size(88, 20);
			this.nudDevInst.TabIndex = 26;
			this.nudDevInst.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			// 
			// frmBACnetDevObjPropReference
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(314, 271);
			this.Controls.Add(this.nudDevInst);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctrlObjPropReference);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetDevObjPropReference";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetDeviceObjectPropertyReference";
			this.Load += new System.EventHandler(this.frmBACnetDevObjPropReference_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).EndInit();
			this.ResumeLayout(false);
		}

		protected override bool ScanPropertyString() {

			// Empty input or "---" clears the string and leaves the control empty and the box at
			// -1.
			if (string.IsNullOrEmpty(sProperty) || (sProperty == "---")) {

				sProperty = "";
				return true;
			}

			sProperty = DeleteUnusedBrackets(sProperty);

			if (string.IsNullOrEmpty(sProperty)) {

				sProperty = "";
				return true;
			}

			string[] sSplit = ScanSequence(sProperty);
			// With fewer than two parts nothing reaches the control, so it keeps its empty string.
			if ((sSplit == null) || (sSplit.Length < 2)) return true;

			string[] sDevice;

			string sPassProp = sSplit[0] + ',' + sSplit[1];

			// Reset here so that a reference without a device entry shows as local.
			nudDevInst.Value = -1;
			if (sSplit.Length > 2) {

				string sNoBrackets;
				// A third part holding "(" is the device entry; any other third part is an array
				// index, and the device entry then comes fourth.
				if (sSplit[2].IndexOf("(") > -1) {

					sNoBrackets = DeleteUnusedBrackets(sSplit[2]);
					sDevice = ScanSequence(sNoBrackets);
					// The device entry must split into exactly two parts, and only the second, if
					// numeric, is used as the instance.
					if (sDevice.Length != 2) {
						MessageBox.Show(this, DtStrings.ERR_PARSE_DEVICE_ENTRY, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else {

						if (IsNumeric(sDevice[1])) SetDeviceInstance(sDevice[1]);
					}
				}
				else {
					sPassProp += ','  + sSplit[2];
					// The device part is read only when there are exactly four parts; with more,
					// the index is still kept but no device is read.
					if (sSplit.Length == 4) {

						sNoBrackets = DeleteUnusedBrackets(sSplit[3]);
						sDevice = ScanSequence(sNoBrackets);
						if (sDevice.Length != 2) {
							MessageBox.Show(this, DtStrings.ERR_PARSE_DEVICE_ENTRY, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else {

							if (IsNumeric(sDevice[1])) SetDeviceInstance(sDevice[1]);
						}
					}
				}
			}
		
			ctrlObjPropReference.PropertyString = sPassProp;
			return true;
		}

		/// <summary>
		/// Shows a stored device instance, widening the box's maximum when the instance lies above it.
		/// </summary>
		private void SetDeviceInstance(string sInst) {

			int iInst = int.Parse(sInst);
			// The Maximum is raised before Value is set because NumericUpDown rejects a value
			// above its Maximum.
			if (iInst > nudDevInst.Maximum) nudDevInst.Maximum = iInst;
			nudDevInst.Value = iInst;
		}

		protected override bool BuildPropertyString() {

			// Returns false without building when no string was ever set.
			if (sProperty == null) return false;

			sProperty = ctrlObjPropReference.PropertyString;

			// The device suffix is added only when the control returned text and the box text is
			// numeric; for box text 5 and control text X, the result is "(X,(device,5))", with X
			// passed through DeleteUnusedBrackets first.
			if (sProperty != "" && IsNumeric(nudDevInst.Text)) {
				sProperty = DeleteUnusedBrackets(sProperty);
				sProperty += ",(device," + nudDevInst.Text + ")";
				sProperty = "(" + sProperty + ")";
			}

			return true;
		}

		//***********************************************************************
		//							private	consts
		//***********************************************************************

		#region private consts

		#endregion private consts

		//***********************************************************************
		//							private	variables
		//***********************************************************************

		#region private variables

		/// <summary>
		/// logging object
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion private variables

		//***********************************************************************
		//							public properties
		//***********************************************************************

		#region public properties
		#endregion public properties


		#region EventHandler

		#region Form EventHandler

		#endregion Form EventHandler

		#region control EventHandler

		#region buttons

		private void bu_OK_Click(object sender, System.EventArgs e) {

			// The return value of BuildPropertyString is not checked; OK closes the dialog either
			// way.
			BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		#endregion buttons

		private void frmBACnetDevObjPropReference_Load(object sender, System.EventArgs e) {

			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			// Parse errors are logged, and the dialog still opens.
			try {
				ScanPropertyString();
			}
			catch (Exception exc) {
				log.Error("frmBACnetDevObjPropReference_Load", exc);
			}
		}



		#endregion control EventHandler

		#endregion EventHandler
	}
}
