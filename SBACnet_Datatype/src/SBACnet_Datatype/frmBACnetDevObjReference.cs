/*
 * A dialog that edits a device object reference. On load it splits the property string into an
 * object reference, shown in ctrlObjReference, and a device instance number, shown in nudDevInst.
 * On OK it joins the two back into one string. Parsing and building use sProperty and helper
 * methods from DatatypeBaseForm.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Reflection;

#endregion

namespace SBACnet_Datatype {
	/// <summary>
	/// This component provides the Dialog for Datatype BACnetDeviceObjectReference
	/// </summary>
	public class frmBACnetDevObjReference : DatatypeBaseForm {

		#region Property declarations
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private Panel pa_Seperator_001;
		private Button bu_Cancel;
		private Button bu_OK;
		private ctrlBACnetObjReference ctrlObjReference;
		private Label label1;
		private ExtendedComponents.ExtNumericUpDown nudDevInst;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors and Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="frmBACnetDevObjReference"/> class.
		/// </summary>
		public frmBACnetDevObjReference(){
			InitializeComponent();
			ToFlatStyle(this.Controls);
			// The dialog starts at -1, which the label shows as the local device, until
			// ScanPropertyString reads a stored instance.
			this.nudDevInst.Value = -1;
		}

		#endregion

		#region Protected: Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">The disposing.</param>
		protected override void Dispose(bool disposing){
			if(disposing){
				if (components != null) {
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
		private void InitializeComponent(){
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.ctrlObjReference = new ctrlBACnetObjReference();
            this.label1 = new System.Windows.Forms.Label();
            this.nudDevInst = new ExtendedComponents.ExtNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).BeginInit();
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
            this.ctrlObjReference.Filter = "";
            this.ctrlObjReference.Location = new System.Drawing.Point(16, 8);
            this.ctrlObjReference.Name = "ctrlObjReference";
            this.ctrlObjReference.PropertyString = "((---,0))";
            this.ctrlObjReference.Size = new System.Drawing.Size(288, 105);
            this.ctrlObjReference.TabIndex = 24;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 130);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 23);
            this.label1.TabIndex = 25;
            this.label1.Text = "Device Inst. No. (-1 = local):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDevInst
            // 
            this.nudDevInst.Location = new System.Drawing.Point(200, 130);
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
            // frmBACnetDevObjReference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(314, 229);
            this.Controls.Add(this.nudDevInst);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ctrlObjReference);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetDevObjReference";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetDeviceObjectReference";
            this.Load += new System.EventHandler(this.frmBACnetDevObjReference_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#region Private: Methods
		/// <summary>
		/// Displays the datatype string.
		/// </summary>
		/// <returns></returns>
		protected override bool ScanPropertyString(){
			// A null value, an empty value or "---" all mean no value, and sProperty is cleared.
			if (string.IsNullOrEmpty(sProperty) || (sProperty == "---")) {
				sProperty = "";
				return true;
			} else {
				this.sProperty = DeleteUnusedBrackets(this.sProperty);
				// Stripping brackets can leave nothing, and that case is also treated as no value.
				if (string.IsNullOrEmpty(sProperty)) {
					sProperty = "";
					return true;
				} else {
					// have to be 2 objects
					// ((<objid>)(<devid>))
					if (!sProperty.StartsWith("("))
						sProperty = "(" + sProperty + ")";

					// As the code uses it, parser[0] is the object reference and parser[1], when
					// present, is the device part.
					string[] parser = ScanSequence(sProperty);
					if (parser == null || parser.Length < 1) return true;

					string str1 = parser[0];
					// get second objid
					nudDevInst.Value = -1;
					// A missing or unbracketed device part leaves the instance at -1, which is
					// local.
					if (parser.Length > 1) {
						if (parser[1].IndexOf("(") > -1) {
							string str2 = DeleteUnusedBrackets(parser[1]);

							string[] parser2 = ScanSequence(str2);
							// The device part must split into exactly two elements, and the second
							// is taken as the instance number. Any other count shows an error and
							// keeps -1.
							if (parser2.Length != 2)
								MessageBox.Show(this, Strings.DtStrings.ERR_PARSE_DEVICE_ENTRY, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
							else {
								if (IsNumeric(parser2[1])) {
									// A stored instance above the box's maximum, such as the wildcard, widens it.
									int devInst = int.Parse(parser2[1]);
									if (devInst > nudDevInst.Maximum) nudDevInst.Maximum = devInst;
									nudDevInst.Value = devInst;
								}
							}
						}
					}
					// The object reference goes to the control even when the device part could not
					// be read.
					ctrlObjReference.PropertyString = str1;
					return true;
				}
			}
		}
		/// <summary>
		/// Builds the datatype string.
		/// </summary>
		/// <returns></returns>
		protected override bool BuildPropertyString() {
			// A null sProperty is refused. Any other value is overwritten by the control's string.
			if (sProperty == null) return false;

			sProperty = ctrlObjReference.PropertyString;
			// A device part is added only when there is an object reference and the box holds a
			// number. For example, reference X with instance 5 becomes "((X),(device,5))".
			if (sProperty != "" && IsNumeric(nudDevInst.Text)) {
				sProperty = DeleteUnusedBrackets(sProperty);
				sProperty = sProperty + "),(device," + nudDevInst.Text + ")";
				sProperty = "((" + sProperty + ")";
			}

			return true;
		}
		#endregion

		#region Private: GUI handling
		/// <summary>
		/// Handles the Click event of the bu_OK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void bu_OK_Click(object sender, EventArgs e) {
			// The dialog closes with OK whatever BuildPropertyString returns.
			BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		private void frmBACnetDevObjReference_Load(object sender, EventArgs e) {
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			// A parse exception is logged, and the dialog still opens with whatever was set before
			// the exception.
			try{
				ScanPropertyString();
			} catch (Exception ex){
				log.Error("frmBACnetDevObjReference_Load", ex);
			}
		}
		#endregion
	}

}
