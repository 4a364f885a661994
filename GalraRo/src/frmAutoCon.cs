/*
 * Dialog that edits the autoconnect setting text in sAutoCon, which the caller sets before showing
 * it. On load, a leading '+' or '-' selects one of the two fixed modes, and any other non-empty
 * text selects user-defined mode and ticks a checkbox for each listed service code. OK writes the
 * selection back into sAutoCon and closes with DialogResult.OK. The services group is enabled only
 * in user-defined mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalraRo
{
	/// <summary>
	/// Summary description for frmAutoCon.
	/// </summary>
	public class frmAutoCon : CallHelpForm
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		public  string sAutoCon="";
		private System.Windows.Forms.CheckBox cb_C2;
		private System.Windows.Forms.GroupBox gb_Services;
		private System.Windows.Forms.CheckBox cb_C15;
		private System.Windows.Forms.CheckBox cb_C16;
		private System.Windows.Forms.CheckBox cb_U3;
		private System.Windows.Forms.GroupBox gb_AutoConType;
		private System.Windows.Forms.RadioButton rb_plus;
		private System.Windows.Forms.RadioButton rb_minus;
		private System.Windows.Forms.RadioButton rb_User;
		private System.ComponentModel.Container components = null;
        private CheckBox cb_C14;
        private CheckBox cb_C12;

		public frmAutoCon()
		{
			InitializeComponent();
			SystemTools.ToFlatStyle(this.Controls);
		}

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
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cb_C2 = new System.Windows.Forms.CheckBox();
            this.gb_Services = new System.Windows.Forms.GroupBox();
            this.cb_C14 = new System.Windows.Forms.CheckBox();
            this.cb_C12 = new System.Windows.Forms.CheckBox();
            this.cb_U3 = new System.Windows.Forms.CheckBox();
            this.cb_C16 = new System.Windows.Forms.CheckBox();
            this.cb_C15 = new System.Windows.Forms.CheckBox();
            this.gb_AutoConType = new System.Windows.Forms.GroupBox();
            this.rb_User = new System.Windows.Forms.RadioButton();
            this.rb_minus = new System.Windows.Forms.RadioButton();
            this.rb_plus = new System.Windows.Forms.RadioButton();
            this.gb_Services.SuspendLayout();
            this.gb_AutoConType.SuspendLayout();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(192, 312);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.bu_OK.Location = new System.Drawing.Point(112, 312);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 22;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(13, 296);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(251, 4);
            this.pa_Seperator_001.TabIndex = 21;
            // 
            // cb_C2
            // 
            this.cb_C2.Location = new System.Drawing.Point(8, 8);
            this.cb_C2.Name = "cb_C2";
            this.cb_C2.Size = new System.Drawing.Size(224, 24);
            this.cb_C2.TabIndex = 24;
            this.cb_C2.Text = "confirmed Event Notification";
            // 
            // gb_Services
            // 
            this.gb_Services.Controls.Add(this.cb_C14);
            this.gb_Services.Controls.Add(this.cb_C12);
            this.gb_Services.Controls.Add(this.cb_U3);
            this.gb_Services.Controls.Add(this.cb_C16);
            this.gb_Services.Controls.Add(this.cb_C15);
            this.gb_Services.Controls.Add(this.cb_C2);
            this.gb_Services.Location = new System.Drawing.Point(16, 128);
            this.gb_Services.Name = "gb_Services";
            this.gb_Services.Size = new System.Drawing.Size(248, 160);
            this.gb_Services.TabIndex = 25;
            this.gb_Services.TabStop = false;
            // 
            // cb_C14
            // 
            this.cb_C14.Location = new System.Drawing.Point(8, 104);
            this.cb_C14.Name = "cb_C14";
            this.cb_C14.Size = new System.Drawing.Size(224, 24);
            this.cb_C14.TabIndex = 29;
            this.cb_C14.Text = "Read Property Multiple";
            // 
            // cb_C12
            // 
            this.cb_C12.Location = new System.Drawing.Point(8, 80);
            this.cb_C12.Name = "cb_C12";
            this.cb_C12.Size = new System.Drawing.Size(224, 24);
            this.cb_C12.TabIndex = 28;
            this.cb_C12.Text = "Read Property";
            // 
            // cb_U3
            // 
            this.cb_U3.Location = new System.Drawing.Point(8, 128);
            this.cb_U3.Name = "cb_U3";
            this.cb_U3.Size = new System.Drawing.Size(224, 24);
            this.cb_U3.TabIndex = 27;
            this.cb_U3.Text = "unconfirmed Event Notification";
            // 
            // cb_C16
            // 
            this.cb_C16.Location = new System.Drawing.Point(8, 56);
            this.cb_C16.Name = "cb_C16";
            this.cb_C16.Size = new System.Drawing.Size(224, 24);
            this.cb_C16.TabIndex = 26;
            this.cb_C16.Text = "Write Property Multiple";
            // 
            // cb_C15
            // 
            this.cb_C15.Location = new System.Drawing.Point(8, 32);
            this.cb_C15.Name = "cb_C15";
            this.cb_C15.Size = new System.Drawing.Size(224, 24);
            this.cb_C15.TabIndex = 25;
            this.cb_C15.Text = "Write Property";
            // 
            // gb_AutoConType
            // 
            this.gb_AutoConType.Controls.Add(this.rb_User);
            this.gb_AutoConType.Controls.Add(this.rb_minus);
            this.gb_AutoConType.Controls.Add(this.rb_plus);
            this.gb_AutoConType.Location = new System.Drawing.Point(16, 8);
            this.gb_AutoConType.Name = "gb_AutoConType";
            this.gb_AutoConType.Size = new System.Drawing.Size(248, 120);
            this.gb_AutoConType.TabIndex = 26;
            this.gb_AutoConType.TabStop = false;
            this.gb_AutoConType.Text = "Autoconnect Type";
            this.gb_AutoConType.Enter += new System.EventHandler(this.gb_AutoConType_Enter);
            // 
            // rb_User
            // 
            this.rb_User.Location = new System.Drawing.Point(8, 88);
            this.rb_User.Name = "rb_User";
            this.rb_User.Size = new System.Drawing.Size(232, 24);
            this.rb_User.TabIndex = 2;
            this.rb_User.Text = "user defined";
            this.rb_User.CheckedChanged += new System.EventHandler(this.rb_User_CheckedChanged);
            // 
            // rb_minus
            // 
            this.rb_minus.Location = new System.Drawing.Point(8, 48);
            this.rb_minus.Name = "rb_minus";
            this.rb_minus.Size = new System.Drawing.Size(232, 32);
            this.rb_minus.TabIndex = 1;
            this.rb_minus.Text = "only \"establish-connection-to-network\" trigger build up connection";
            this.rb_minus.CheckedChanged += new System.EventHandler(this.rb_minus_CheckedChanged);
            // 
            // rb_plus
            // 
            this.rb_plus.Location = new System.Drawing.Point(8, 16);
            this.rb_plus.Name = "rb_plus";
            this.rb_plus.Size = new System.Drawing.Size(232, 32);
            this.rb_plus.TabIndex = 0;
            this.rb_plus.Text = "every request trigger build up connection";
            this.rb_plus.CheckedChanged += new System.EventHandler(this.rb_plus_CheckedChanged);
            // 
            // frmAutoCon
            // 
            this.AcceptButton = this.bu_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(274, 343);
            this.Controls.Add(this.gb_AutoConType);
            this.Controls.Add(this.gb_Services);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoCon";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AutoConnect";
            this.Load += new System.EventHandler(this.frmAutoCon_Load);
            this.gb_Services.ResumeLayout(false);
            this.gb_AutoConType.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Runs on load and after each radio button change, so the service checkboxes can only be
        /// edited while user-defined mode is selected.
        /// </summary>
        private void SetButton()
        {
            gb_Services.Enabled = false;
            if (this.rb_User.Checked)
            {
                gb_Services.Enabled = true;
            }
        }

		private void gb_AutoConType_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void frmAutoCon_Load(object sender, System.EventArgs e)
		{
			//~ Richtigen Radiobutton aktivieren
			sAutoCon = sAutoCon.Trim();
			// An empty setting checks no radio button; pressing OK then takes the user-defined
			// branch and yields whatever services are ticked, "" if none.
			if (sAutoCon.Length >0 || sAutoCon != "")
			{
				if (sAutoCon[0] == '+')
				{
					rb_plus.Checked = true;
				}
				else
				{
					if(sAutoCon[0] == '-')
					{
						rb_minus.Checked = true;
					}
					else
					{
						this.rb_User.Checked = true;
						// Codes are matched in upper case, so "c2;c15" ticks C2 and C15; because
						// the original text is overwritten before OK, even Cancel leaves sAutoCon
						// trimmed and upper-cased.
						sAutoCon = sAutoCon.ToUpper();
						// Checkboxen aktivieren
						Char[] tmpchs = { ',',';' };
						// Splits on ',' or ';' into at most six parts, and tokens are not trimmed,
						// so in "C2, U3" only C2 is recognized.
						string[] splitted = sAutoCon.Split(tmpchs,6);
						
						foreach (string s in splitted)
						{
							switch (s)
							{
								case "C2":
									cb_C2.Checked = true;
									break;
								case "U3":
									cb_U3.Checked = true;
									break;
								case "C15":
									cb_C15.Checked = true;
									break;
								case "C16":
									cb_C16.Checked = true;
									break;
								case "C12":
									cb_C12.Checked = true;
									break;
								case "C14":
									cb_C14.Checked = true;
									break;
								default:
									break;
							}
						}
					}
				}
			}
			SetButton();
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			//~ Richtigen Radiobutton überprüfen und Check rausholen
			if (rb_minus.Checked)
			{
				sAutoCon = "-";
			}
			else
			{
				if (rb_plus.Checked)
				{
					sAutoCon = "+";
				}
				else
				{
					// Builds a comma list in a fixed order regardless of the loaded order; for
					// example, C15 and C2 ticked gives "C2,C15," and then "C2,C15" after the
					// trailing comma is cut.
					sAutoCon = "";
					//~ Checkboxen auslesen
					if (cb_C2.Checked) sAutoCon += "C2,";
					if (cb_C12.Checked)sAutoCon += "C12,";
					if (cb_C14.Checked)sAutoCon += "C14,";
					if (cb_C15.Checked)sAutoCon += "C15,";
					if (cb_C16.Checked)sAutoCon += "C16,";
					if (cb_U3.Checked) sAutoCon += "U3";
					if (sAutoCon.Length>1 && sAutoCon[sAutoCon.Length-1] == ',') sAutoCon = sAutoCon.Remove(sAutoCon.Length-1, 1);
				}
			}
			// Setting DialogResult closes the modal form; Cancel closes through the button's own
			// DialogResult without rebuilding sAutoCon.
			DialogResult = DialogResult.OK;	
		}

		private void rb_plus_CheckedChanged(object sender, System.EventArgs e)
		{
			SetButton();
		}

		private void rb_minus_CheckedChanged(object sender, System.EventArgs e)
		{
			SetButton();
		}

		private void rb_User_CheckedChanged(object sender, System.EventArgs e)
		{
			SetButton();
		}
	}
}
