/*
 * Edits one accumulator record in a dialog. The record has a timestamp (a date control and a time
 * control), a present value, an accumulated value and a status chosen from five entries. On Load,
 * ScanPropertyString splits the inherited sProperty string into these fields. Pressing OK makes
 * BuildPropertyString rebuild sProperty from the controls, and the dialog closes with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using ExtendedComponents;
using SBACnet_Datatype.Strings;
using log4net;
using System.Reflection;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Summary description for frmBACnetAccumulatorRecord.
	/// </summary>
	public class frmBACnetAccumulatorRecord : DatatypeBaseForm
	{
        /// <summary>
        /// Logger for this class; it receives exceptions thrown while parsing on Load.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region "Controls"
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.GroupBox grpTimestamp;
		private ExtendedComponents.ExtNumericUpDown nudPresValue;
		private System.Windows.Forms.Label txtPresValue;
		private System.Windows.Forms.Label txtAccValue;
		private ExtendedComponents.ExtNumericUpDown nudAccValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbbAccStatus;
		private ctrlBACnetDate ctrlDate;
		private ctrlBACnetTime ctrlTime;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        protected override bool ScanPropertyString()
        {
            // An empty string or the "---" placeholder means no value, so the controls keep their
            // defaults and the result becomes an empty string.
            if (String.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteUnusedBrackets(sProperty);
            if (String.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }
            string[] tValue = ScanSequence(sProperty);

            // Expects ((date,time),present,accumulated,status). For example, ((D,T),5,12,1) sets
            // present 5 and accumulated 12, and selects "starting". Any other element count only
            // shows a warning, leaves the controls unchanged and still returns true.
            if (tValue.Length == 4)
            {
                string[] tValue2 = ScanSequence(
                    DeleteUnusedBrackets(tValue[0]));
                if (tValue2.Length == 2)
                {
                    ctrlDate.PropertyString = tValue2[0];
                    ctrlTime.PropertyString = tValue2[1];
                }
                // Each number is applied only when it passes IsNumeric. The status index is also
                // ignored when it lies past the last of the five entries.
                if (IsNumeric(tValue[1]))
                    nudPresValue.Value = (decimal)uint.Parse(tValue[1]);
                if (IsNumeric(tValue[2]))
                     nudAccValue.Value = (decimal)uint.Parse(tValue[2]);
                 if (IsNumeric(tValue[3]))
                {
                    int tPos = int.Parse(tValue[3]);
                    if (tPos < cbbAccStatus.Items.Count)
                        cbbAccStatus.SelectedIndex = tPos;
                }
            }
            else
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_ACCUMULATOR,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // Overwrites the old string entirely. Present 5, accumulated 12 and status index 1
            // give ((D,T),5,12,1), the same layout the scan reads.
            sProperty = "(";

            sProperty += "(" + ctrlDate.PropertyString + "," +
                ctrlTime.PropertyString + "),";

            sProperty += nudPresValue.Text + ",";
            sProperty += nudAccValue.Text + ",";
            sProperty += Convert.ToString(cbbAccStatus.SelectedIndex);

            sProperty += ")";

            return true;
        }

		public frmBACnetAccumulatorRecord()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            ToFlatStyle(Controls);
            // Gives the status a valid index before any scan, so a string without a parsed status
            // is rebuilt with index 0 ("normal").
            cbbAccStatus.SelectedIndex = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.grpTimestamp = new System.Windows.Forms.GroupBox();
			this.ctrlTime = new ctrlBACnetTime(-1);
			this.ctrlDate = new ctrlBACnetDate();
			this.nudPresValue = new ExtendedComponents.ExtNumericUpDown();
			this.txtPresValue = new System.Windows.Forms.Label();
			this.txtAccValue = new System.Windows.Forms.Label();
			this.nudAccValue = new ExtendedComponents.ExtNumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.cbbAccStatus = new System.Windows.Forms.ComboBox();
			this.grpTimestamp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPresValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAccValue)).BeginInit();
			this.SuspendLayout();
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(256, 320);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 2;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_OK.Location = new System.Drawing.Point(176, 320);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 1;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(16, 304);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
			this.pa_Seperator_001.TabIndex = 24;
			// 
			// grpTimestamp
			// 
			this.grpTimestamp.Controls.Add(this.ctrlTime);
			this.grpTimestamp.Controls.Add(this.ctrlDate);
			this.grpTimestamp.Location = new System.Drawing.Point(16, 8);
			this.grpTimestamp.Name = "grpTimestamp";
			this.grpTimestamp.Size = new System.Drawing.Size(320, 192);
			this.grpTimestamp.TabIndex = 25;
			this.grpTimestamp.TabStop = false;
			this.grpTimestamp.Text = "Timestamp";
			// 
			// ctrlTime
			// 
			this.ctrlTime.Location = new System.Drawing.Point(8, 80);
			this.ctrlTime.Name = "ctrlTime";
			this.ctrlTime.PropertyString = "(?:?:?.?)";
			this.ctrlTime.Size = new System.Drawing.Size(264, 104);
			this.ctrlTime.TabIndex = 1;
			// 
			// ctrlDate
			// 
			this.ctrlDate.Location = new System.Drawing.Point(8, 16);
			this.ctrlDate.Name = "ctrlDate";
			this.ctrlDate.PropertyString = "(?,?-?-?)";
			this.ctrlDate.Size = new System.Drawing.Size(304, 72);
			this.ctrlDate.TabIndex = 0;
			// 
			// nudPresValue
			// 
			this.nudPresValue.Location = new System.Drawing.Point(144, 208);
			this.nudPresValue.Maximum = new System.Decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.nudPresValue.Name = "nudPresValue";
			this.nudPresValue.Size = new System.Drawing.Size(152, 20);
			this.nudPresValue.TabIndex = 26;
			// 
			// txtPresValue
			// 
			this.txtPresValue.Location = new System.Drawing.Point(16, 208);
			this.txtPresValue.Name = "txtPresValue";
			this.txtPresValue.Size = new System.Drawing.Size(104, 24);
			this.txtPresValue.TabIndex = 27;
			this.txtPresValue.Text = "Present Value:";
			this.txtPresValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAccValue
			// 
			this.txtAccValue.Location = new System.Drawing.Point(16, 240);
			this.txtAccValue.Name = "txtAccValue";
			this.txtAccValue.Size = new System.Drawing.Size(112, 24);
			this.txtAccValue.TabIndex = 29;
			this.txtAccValue.Text = "Accumulated Value:";
			this.txtAccValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAccValue
			// 
			this.nudAccValue.Location = new System.Drawing.Point(144, 240);
			this.nudAccValue.Maximum = new System.Decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.nudAccValue.Name = "nudAccValue";
			this.nudAccValue.Size = new System.Drawing.Size(152, 20);
			this.nudAccValue.TabIndex = 28;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 272);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 24);
			this.label1.TabIndex = 30;
			this.label1.Text = "Accumulator Status:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbbAccStatus
			// 
			this.cbbAccStatus.Items.AddRange(new object[] {
            "normal",
            "starting",
            "recovered",
            "abnormal",
            "failed"});
			this.cbbAccStatus.Location = new System.Drawing.Point(144, 272);
			this.cbbAccStatus.Name = "cbbAccStatus";
			this.cbbAccStatus.Size = new System.Drawing.Size(152, 21);
			this.cbbAccStatus.TabIndex = 31;
			this.cbbAccStatus.Text = "normal";
			// 
			// frmBACnetAccumulatorRecord
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(346, 359);
			this.Controls.Add(this.cbbAccStatus);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtAccValue);
			this.Controls.Add(this.nudAccValue);
			this.Controls.Add(this.txtPresValue);
			this.Controls.Add(this.nudPresValue);
			this.Controls.Add(this.grpTimestamp);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetAccumulatorRecord";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetAccumulatorRecord";
			this.Load += new System.EventHandler(this.frmBACnetAccumulatorRecord_Load);
			this.grpTimestamp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPresValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAccValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		private void frmBACnetAccumulatorRecord_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = bu_OK;
			this.CancelButton = bu_Cancel;

			// Parse errors, such as an overflow in uint.Parse, are logged rather than shown. The
			// form still opens with whatever fields were set before the exception.
			try
			{
				ScanPropertyString();
			}
			catch (Exception ex)
			{
				log.Error("frmBACnetAccumulatorRecord_Load", ex);
			}
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			BuildPropertyString();

			DialogResult = DialogResult.OK;
		}
	}
}
