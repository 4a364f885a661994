/*
 * Lets the user pick one device from a list the caller supplies. The caller sets sEntries before
 * the form loads; the load handler appends each non-empty entry after the fixed "none" item and
 * selects "none". OK copies the choice into nResult and bPreset, which the caller reads after the
 * dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using EDEFile;

using Helpers;

using log4net;
using System.Reflection;

namespace GalraRo
{
	/// <summary>
	/// EDE file choice of device
	/// </summary>
	public class frmEDEDeviceChoice : CallHelpForm
	//=====================================
	{

		private static readonly ILog log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private System.Windows.Forms.Panel pa_Seperator_001;
		public System.Windows.Forms.ComboBox cb_Device;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.CheckBox cbPreset;
		private System.ComponentModel.Container components = null;

		public int nResult = 0;
		public bool bPreset = false;
		public string[] sEntries = null;

		public frmEDEDeviceChoice()
		//========================
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SystemTools.ToFlatStyle(this.Controls);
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
			this.cb_Device = new System.Windows.Forms.ComboBox();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_OK = new System.Windows.Forms.Button();
			this.cbPreset = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cb_Device
			// 
			this.cb_Device.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_Device.Items.AddRange(new object[] {
            "none"});
			this.cb_Device.Location = new System.Drawing.Point(16, 16);
			this.cb_Device.Name = "cb_Device";
			this.cb_Device.Size = new System.Drawing.Size(256, 21);
			this.cb_Device.TabIndex = 0;
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 80);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(264, 4);
			this.pa_Seperator_001.TabIndex = 8;
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(192, 96);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Size = new System.Drawing.Size(75, 23);
			this.bu_OK.TabIndex = 16;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// cbPreset
			// 
			this.cbPreset.Location = new System.Drawing.Point(16, 48);
			this.cbPreset.Name = "cbPreset";
			this.cbPreset.Size = new System.Drawing.Size(224, 24);
			this.cbPreset.TabIndex = 17;
			this.cbPreset.Text = "Use Presets";
			// 
			// frmEDEDeviceChoice
			// 
			this.AcceptButton = this.bu_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(282, 127);
			this.ControlBox = false;
			this.Controls.Add(this.cbPreset);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.Controls.Add(this.cb_Device);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(298, 165);
			this.Name = "frmEDEDeviceChoice";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Server Device";
			this.Load += new System.EventHandler(this.frmEDEDeviceChoice_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void bu_OK_Click(object sender, EventArgs e)
		//==============================================
		{
			// Shifting by one skips the leading "none" item, so "none" gives -1 and the first
			// added entry gives 0. Empty entries were not added, so this matches the sEntries
			// index only if no earlier entry was empty.
			nResult = cb_Device.SelectedIndex - 1;
			bPreset = cbPreset.Checked;
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void frmEDEDeviceChoice_Load(object sender, EventArgs e)
		//==========================================================
		{
			AcceptButton = bu_OK;
			if (sEntries != null)
			{
				foreach(string s in sEntries){
					if (s != ""){
						cb_Device.Items.Add(s);
					}
				}
			}
			// Index 0 is "none", so the default result is -1.
			cb_Device.SelectedIndex = 0;
			cbPreset.Checked = false;
		}
	}
}
