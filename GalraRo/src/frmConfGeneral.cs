/*
 * Dialog that edits one setting of the PCD3Config passed in by the caller, where the expert-mode
 * checkbox is the inverse of SimpleMode. On load the checkbox mirrors the config; on OK the config
 * object is written directly and DialogResult is set, so Cancel leaves the config untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using log4net;

/// <summary>
/// General options dialog
/// </summary>
namespace GalraRo
{
	public class frmConfGeneral : CallHelpForm{

		private static readonly ILog log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.ComponentModel.Container components = null;
		private CheckBox cb_HexValues;
		private PCD3Config pcd3Config;
		private CheckBox cb_ExpertMode;

		public frmConfGeneral(PCD3Config cg)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SystemTools.ToFlatStyle(this.Controls);

			pcd3Config = cg;
            sHelpKey = GalraRo.Strings.PcdStrings.HELPKEY_CONF_GENERAL;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		//=============================================
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.cb_ExpertMode = new System.Windows.Forms.CheckBox();
			this.cb_HexValues = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 64);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(248, 4);
			this.pa_Seperator_001.TabIndex = 24;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(184, 80);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 23;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(104, 80);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 22;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// cb_ExpertMode
			// 
			this.cb_ExpertMode.Location = new System.Drawing.Point(8, 8);
			this.cb_ExpertMode.Name = "cb_ExpertMode";
			this.cb_ExpertMode.Size = new System.Drawing.Size(248, 24);
			this.cb_ExpertMode.TabIndex = 26;
			this.cb_ExpertMode.Text = "activate \"Expert User Mode\"";
			// 
			// cb_HexValues
			// 
			this.cb_HexValues.Location = new System.Drawing.Point(8, 32);
			this.cb_HexValues.Name = "cb_HexValues";
			this.cb_HexValues.Size = new System.Drawing.Size(248, 24);
			this.cb_HexValues.TabIndex = 27;
			this.cb_HexValues.Text = "show Port Address in HEX (0xBAC0)";
			// 
			// frmConfGeneral
			// 
			this.AcceptButton = this.bu_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(266, 111);
			this.Controls.Add(this.cb_HexValues);
			this.Controls.Add(this.cb_ExpertMode);
			this.Controls.Add(this.pa_Seperator_001);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfGeneral";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.frmConfGeneral_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void bu_OK_Click(object sender, System.EventArgs e)
		//=========================================================
		{
			// Switching from simple to expert mode asks for confirmation first; answering No
			// changes neither the config nor DialogResult, and since bu_OK has no DialogResult of
			// its own the dialog stays open.
			if (cb_ExpertMode.Checked && pcd3Config.SimpleMode){
                if (System.Windows.Forms.MessageBox.Show(
                    this,
                    GalraRo.Strings.PcdStrings.WARN_EXPERT_MODE,
                    GalraRo.Strings.PcdStrings.WARNING_HEAD,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
				{
					pcd3Config.SimpleMode = !cb_ExpertMode.Checked;
					DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
			else {
				// Every other case, including turning expert mode off, is saved without asking.
				pcd3Config.SimpleMode = !cb_ExpertMode.Checked;
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		private void frmConfGeneral_Load(object sender, EventArgs e)
		{
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			cb_ExpertMode.Checked = !pcd3Config.SimpleMode;
			// The hex checkbox is hidden on each load and its state is not read here.
			cb_HexValues.Hide();
		}

	}
}
