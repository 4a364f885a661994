/*
 * Modal dialog that edits a pair of media addresses, a value and a flag, stored as one
 * comma-separated string. The constructor splits the incoming string into the two text boxes. The
 * OK handler keeps the dialog open while either box is empty. After the dialog closes with OK, the
 * caller reads ResultString, which joins the two boxes back together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using GalraRo.Strings;

namespace GalraRo
{
	/// <summary>
	/// Zusammenfassung für TupelMediaAddressDlg.
	/// </summary>
	public class TupelMediaAddressDlg : CallHelpForm
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);        
        public PCD3Config pcd3Conf;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.TextBox tb_AdressFor_Val;
        private System.Windows.Forms.TextBox tb_AddressFor_Flag;
        private System.Windows.Forms.Label txtVal;
        private System.Windows.Forms.Label txtNull;

		private uint nFilter = (uint)1;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TupelMediaAddressDlg(string str, uint filter, PCD3Config conf)
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();

			pcd3Conf = conf;
            nFilter = filter;
			// An empty input leaves both boxes blank. Otherwise the text is split on commas: "A,B"
			// fills both boxes, "A" fills only the value box, and any parts after the second, as
			// in "A,B,C", are dropped.
			if(str != "") {
				char[] ch = new char[1] {','};

				string[] strArr = str.Split(ch);
				if(strArr.Length > 0) {
					tb_AdressFor_Val.Text = strArr[0];
					if(strArr.Length > 1) 
						tb_AddressFor_Flag.Text = strArr[1];					
				}
			}

            // Runs after InitializeComponent so that the controls it restyles already exist.
            SystemTools.ToFlatStyle(Controls);
		}

		public string ResultString
		{
			get 
			{
				// Gives either a complete pair or nothing: "A" and "B" yield "A,B", while any
				// empty box yields "".
				if(tb_AdressFor_Val.Text != "" && tb_AddressFor_Flag.Text != "") {
					return tb_AdressFor_Val.Text + "," + tb_AddressFor_Flag.Text;
				}
				else 
					return "";
			}
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TupelMediaAddressDlg));
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.tb_AdressFor_Val = new System.Windows.Forms.TextBox();
            this.tb_AddressFor_Flag = new System.Windows.Forms.TextBox();
            this.txtVal = new System.Windows.Forms.Label();
            this.txtNull = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 99);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(298, 4);
            this.pa_Seperator_001.TabIndex = 25;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(230, 119);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 22);
            this.bu_Cancel.TabIndex = 5;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(142, 119);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 22);
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // tb_AdressFor_Val
            // 
            this.tb_AdressFor_Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_AdressFor_Val.Location = new System.Drawing.Point(132, 16);
            this.tb_AdressFor_Val.Name = "tb_AdressFor_Val";
            this.tb_AdressFor_Val.Size = new System.Drawing.Size(128, 20);
            this.tb_AdressFor_Val.TabIndex = 0;
            // 
            // tb_AddressFor_Flag
            // 
            this.tb_AddressFor_Flag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_AddressFor_Flag.Location = new System.Drawing.Point(132, 56);
            this.tb_AddressFor_Flag.Name = "tb_AddressFor_Flag";
            this.tb_AddressFor_Flag.Size = new System.Drawing.Size(128, 20);
            this.tb_AddressFor_Flag.TabIndex = 2;
            // 
            // txtVal
            // 
            this.txtVal.Location = new System.Drawing.Point(21, 16);
            this.txtVal.Name = "txtVal";
            this.txtVal.Size = new System.Drawing.Size(93, 23);
            this.txtVal.TabIndex = 30;
            this.txtVal.Text = "Media for Value:";
            this.txtVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNull
            // 
            this.txtNull.Location = new System.Drawing.Point(21, 56);
            this.txtNull.Name = "txtNull";
            this.txtNull.Size = new System.Drawing.Size(93, 23);
            this.txtNull.TabIndex = 31;
            this.txtNull.Text = "Media for Flag:";
            this.txtNull.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TupelMediaAddressDlg
            // 
            this.AcceptButton = this.bu_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(317, 153);
            this.Controls.Add(this.txtNull);
            this.Controls.Add(this.txtVal);
            this.Controls.Add(this.tb_AddressFor_Flag);
            this.Controls.Add(this.tb_AdressFor_Val);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TupelMediaAddressDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Media Addresses ...";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// bu_OK has no DialogResult of its own, unlike bu_Cancel, so the modal dialog closes
			// with OK only when this branch sets it after both boxes are filled.
			if(tb_AdressFor_Val.Text == "" || tb_AddressFor_Flag.Text == "") {
                MessageBox.Show(PcdStrings.SYM_TUPEL_EMPTY, PcdStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
				this.DialogResult = DialogResult.OK;
		}

	}
}
