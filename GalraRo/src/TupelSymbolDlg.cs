/*
 * Modal dialog that edits a tuple of two symbols, a value and a flag, held as one comma-separated
 * string. The constructor splits the incoming string into the two text boxes. Each "..." button
 * opens an OpenSymbolDlg on pcd3Conf.sCPUPath and writes the chosen symbol back into its box. The
 * value browser uses the filter passed to the constructor, and the flag browser is always limited
 * to flag symbols. OK is accepted only when both boxes are filled, and SymbolString then joins
 * them with a comma.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using GalraRo.Strings;

namespace GalraRo
{
	/// <summary>
	/// Zusammenfassung für TupelSymbolDlg.
	/// </summary>
	public class TupelSymbolDlg : CallHelpForm
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);        
        public PCD3Config pcd3Conf;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Button bu_SymbList_Val;
        private System.Windows.Forms.TextBox tb_Symbol_Val;
        private System.Windows.Forms.Button bu_SymbList_Null;
        private System.Windows.Forms.TextBox tb_Symbol_Null;
        private System.Windows.Forms.Label txtVal;
        private System.Windows.Forms.Label txtNull;

		/// <summary>
		/// Replaced by the constructor argument, then used as the symbol-type filter when browsing
		/// for the value symbol.
		/// </summary>
		private uint nFilter = (uint)1;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TupelSymbolDlg(string str, uint filter, PCD3Config conf)
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();

			pcd3Conf = conf;
            nFilter = filter;
			// Same parsing as the address dialog: "A,B" fills both boxes, a single part fills only
			// the value box, and parts after the second are ignored.
			if(str != "") {
				char[] ch = new char[1] {','};

				string[] strArr = str.Split(ch);
				if(strArr.Length > 0) {
					tb_Symbol_Val.Text = strArr[0];
					if(strArr.Length > 1) 
						tb_Symbol_Null.Text = strArr[1];					
				}
			}

            SystemTools.ToFlatStyle(Controls);
		}

		/// <summary>
		/// Returns "" unless both boxes hold text. For example, "X" and "Y" give "X,Y".
		/// </summary>
		public string SymbolString
		{
			get 
			{
				if(tb_Symbol_Val.Text != "" && tb_Symbol_Null.Text != "") {
					return tb_Symbol_Val.Text + "," + tb_Symbol_Null.Text;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TupelSymbolDlg));
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_SymbList_Val = new System.Windows.Forms.Button();
            this.tb_Symbol_Val = new System.Windows.Forms.TextBox();
            this.bu_SymbList_Null = new System.Windows.Forms.Button();
            this.tb_Symbol_Null = new System.Windows.Forms.TextBox();
            this.txtVal = new System.Windows.Forms.Label();
            this.txtNull = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 104);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(416, 4);
            this.pa_Seperator_001.TabIndex = 25;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(344, 128);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 22);
            this.bu_Cancel.TabIndex = 5;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(256, 128);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 22);
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_SymbList_Val
            // 
            this.bu_SymbList_Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_SymbList_Val.Location = new System.Drawing.Point(392, 16);
            this.bu_SymbList_Val.Name = "bu_SymbList_Val";
            this.bu_SymbList_Val.Size = new System.Drawing.Size(24, 20);
            this.bu_SymbList_Val.TabIndex = 1;
            this.bu_SymbList_Val.Text = "...";
            this.bu_SymbList_Val.Click += new System.EventHandler(this.bu_SymbList_Val_Click);
            // 
            // tb_Symbol_Val
            // 
            this.tb_Symbol_Val.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Symbol_Val.Location = new System.Drawing.Point(136, 16);
            this.tb_Symbol_Val.Name = "tb_Symbol_Val";
            this.tb_Symbol_Val.Size = new System.Drawing.Size(241, 20);
            this.tb_Symbol_Val.TabIndex = 0;
            this.tb_Symbol_Val.Text = "";
            // 
            // bu_SymbList_Null
            // 
            this.bu_SymbList_Null.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_SymbList_Null.Location = new System.Drawing.Point(392, 56);
            this.bu_SymbList_Null.Name = "bu_SymbList_Null";
            this.bu_SymbList_Null.Size = new System.Drawing.Size(24, 20);
            this.bu_SymbList_Null.TabIndex = 3;
            this.bu_SymbList_Null.Text = "...";
            this.bu_SymbList_Null.Click += new System.EventHandler(this.bu_SymbList_Null_Click);
            // 
            // tb_Symbol_Null
            // 
            this.tb_Symbol_Null.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Symbol_Null.Location = new System.Drawing.Point(136, 56);
            this.tb_Symbol_Null.Name = "tb_Symbol_Null";
            this.tb_Symbol_Null.Size = new System.Drawing.Size(241, 20);
            this.tb_Symbol_Null.TabIndex = 2;
            this.tb_Symbol_Null.Text = "";
            // 
            // txtVal
            // 
            this.txtVal.Location = new System.Drawing.Point(8, 16);
            this.txtVal.Name = "txtVal";
            this.txtVal.TabIndex = 30;
            this.txtVal.Text = "Value:";
            this.txtVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNull
            // 
            this.txtNull.Location = new System.Drawing.Point(8, 56);
            this.txtNull.Name = "txtNull";
            this.txtNull.TabIndex = 31;
            this.txtNull.Text = "Flag:";
            this.txtNull.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TupelSymbolDlg
            // 
            this.AcceptButton = this.bu_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(432, 158);
            this.Controls.Add(this.txtNull);
            this.Controls.Add(this.txtVal);
            this.Controls.Add(this.bu_SymbList_Null);
            this.Controls.Add(this.tb_Symbol_Null);
            this.Controls.Add(this.tb_Symbol_Val);
            this.Controls.Add(this.bu_SymbList_Val);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TupelSymbolDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Symbol ...";
            this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Needs pcd3Conf to have been set. The box's current text is passed in as the starting
		/// selection, and whatever SelectedSymbol returns then replaces the box's contents.
		/// </summary>
		private void bu_SymbList_Val_Click(object sender, System.EventArgs e)
		{
			OpenSymbolDlg dlg = new OpenSymbolDlg();
			dlg.ShowDlg(pcd3Conf.sCPUPath, nFilter, tb_Symbol_Val.Text);
			tb_Symbol_Val.Text = dlg.SelectedSymbol;
		}

		private void bu_SymbList_Null_Click(object sender, System.EventArgs e)
		{
			OpenSymbolDlg dlg = new OpenSymbolDlg();
			// nFilter is ignored here, so the browser only ever offers flag-type symbols for the
			// second entry.
			dlg.ShowDlg(pcd3Conf.sCPUPath, OpenSymbolDlg.ParseSymbolFlags("PCDTYPEFLAG_F"), tb_Symbol_Null.Text); //force flag type
			tb_Symbol_Null.Text = dlg.SelectedSymbol;
		}

        private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// Keeps the dialog open on an incomplete pair, so SymbolString never comes back empty
			// after an OK result.
			if(tb_Symbol_Val.Text == "" || tb_Symbol_Null.Text == "") {
                MessageBox.Show(PcdStrings.SYM_TUPEL_EMPTY, PcdStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
				this.DialogResult = DialogResult.OK;
		}



	}
}
