/*
 * Edits an address as four byte fields plus a port, or as local. ScanPropertyString loads
 * sPropertyString into the fields, and BuildPropertyString writes them back as 0x followed by
 * twelve hex digits: eight for the bytes and four for the port. An empty string means local, and
 * checking cbLocal disables the numeric fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using log4net;
using System.Reflection;
using System.Collections;


namespace SBACnet_Datatype
{
	/// <summary>
	/// Control for editing a MAC address (IP address and port, or local).
	/// </summary>
	public class ctrlMACAddress : DataTypeBaseCtrl
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private System.Windows.Forms.Label strPort;
		private ExtendedComponents.ExtNumericUpDown nudA0;
		private ExtendedComponents.ExtNumericUpDown nudA1;
		private ExtendedComponents.ExtNumericUpDown nudA2;
		private ExtendedComponents.ExtNumericUpDown nudA3;
		private System.Windows.Forms.CheckBox cbLocal;
		private ExtendedComponents.ExtNumericUpDown nudPort;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ctrlMACAddress()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		private void InitializeComponent()
		{
			this.strPort = new System.Windows.Forms.Label();
			this.nudA0 = new ExtendedComponents.ExtNumericUpDown();
			this.nudA1 = new ExtendedComponents.ExtNumericUpDown();
			this.nudA2 = new ExtendedComponents.ExtNumericUpDown();
			this.nudA3 = new ExtendedComponents.ExtNumericUpDown();
			this.cbLocal = new System.Windows.Forms.CheckBox();
			this.nudPort = new ExtendedComponents.ExtNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudA0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
			this.SuspendLayout();
			// 
			// strPort
			// 
			this.strPort.AutoSize = true;
			this.strPort.Location = new System.Drawing.Point(3, 30);
			this.strPort.Name = "strPort";
			this.strPort.Size = new System.Drawing.Size(32, 13);
			this.strPort.TabIndex = 6;
			this.strPort.Text = "Port: ";
			// 
			// nudA0
			// 
			this.nudA0.Location = new System.Drawing.Point(0, 3);
			this.nudA0.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudA0.Name = "nudA0";
			this.nudA0.Size = new System.Drawing.Size(56, 20);
			this.nudA0.TabIndex = 0;
			this.nudA0.Enter += new System.EventHandler(this.nudA0_Enter);
			// 
			// nudA1
			// 
			this.nudA1.Location = new System.Drawing.Point(60, 3);
			this.nudA1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudA1.Name = "nudA1";
			this.nudA1.Size = new System.Drawing.Size(56, 20);
			this.nudA1.TabIndex = 1;
			this.nudA1.Enter += new System.EventHandler(this.nudA0_Enter);
			// 
			// nudA2
			// 
			this.nudA2.Location = new System.Drawing.Point(120, 3);
			this.nudA2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudA2.Name = "nudA2";
			this.nudA2.Size = new System.Drawing.Size(56, 20);
			this.nudA2.TabIndex = 2;
			this.nudA2.Enter += new System.EventHandler(this.nudA0_Enter);
			// 
			// nudA3
			// 
			this.nudA3.Location = new System.Drawing.Point(180, 3);
			this.nudA3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudA3.Name = "nudA3";
			this.nudA3.Size = new System.Drawing.Size(56, 20);
			this.nudA3.TabIndex = 3;
			this.nudA3.Enter += new System.EventHandler(this.nudA0_Enter);
			// 
			// cbLocal
			// 
			this.cbLocal.AutoSize = true;
			this.cbLocal.Location = new System.Drawing.Point(180, 30);
			this.cbLocal.Name = "cbLocal";
			this.cbLocal.Size = new System.Drawing.Size(48, 17);
			this.cbLocal.TabIndex = 5;
			this.cbLocal.Text = "local";
			this.cbLocal.UseVisualStyleBackColor = true;
			this.cbLocal.CheckedChanged += new System.EventHandler(this.cbLocal_CheckedChanged);
			// 
			// nudPort
			// 
			this.nudPort.Location = new System.Drawing.Point(60, 28);
			this.nudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.nudPort.Name = "nudPort";
			this.nudPort.Size = new System.Drawing.Size(56, 20);
			this.nudPort.TabIndex = 4;
			this.nudPort.Value = new decimal(new int[] {
            47808,
            0,
            0,
            0});
			this.nudPort.Enter += new System.EventHandler(this.nudA0_Enter);
			// 
			// ctrlMACAddress
			// 
			this.Controls.Add(this.cbLocal);
			this.Controls.Add(this.nudA3);
			this.Controls.Add(this.nudA2);
			this.Controls.Add(this.nudPort);
			this.Controls.Add(this.nudA1);
			this.Controls.Add(this.nudA0);
			this.Controls.Add(this.strPort);
			this.Name = "ctrlMACAddress";
			this.Size = new System.Drawing.Size(236, 53);
			((System.ComponentModel.ISupportInitialize)(this.nudA0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudA3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Returns true for empty input or a valid twelve-digit string. Any other length returns
		/// false and leaves the fields unchanged. For example, 0xC0A80001BAC0 gives 192, 168, 0, 1
		/// and port 47808.
		/// </summary>
		protected override bool ScanPropertyString()
		{
			if (String.IsNullOrEmpty(sPropertyString))
			{
				cbLocal.Checked = true;
				return true;
			}
			// Removes every 0x and stores the result back, so the prefix is lost even if parsing
			// fails.
			sPropertyString = sPropertyString.Replace("0x", "");
			if (sPropertyString.Length == 12)
			{
				string sAddress = sPropertyString.Substring(0, 8);
				string sPort = sPropertyString.Substring(8, 4);

                // conversion
				try
				{
                 	string sCut = "";
				    ArrayList sAdr = new ArrayList();
				    // Parses each pair of characters when the odd index is reached, giving four
				    // bytes.
				    for (int i=0; i<sAddress.Length; i++)
				    {
					    sCut += sAddress[i];
					    if (i%2!=0)
					    {
						    sAdr.Add(Byte.Parse(sCut, System.Globalization.NumberStyles.HexNumber));
						    sCut = "";
					    }
				    }
                    nudA0.Text = sAdr[0].ToString();
                    nudA1.Text = sAdr[1].ToString();
                    nudA2.Text = sAdr[2].ToString();
                    nudA3.Text = sAdr[3].ToString();
                    nudPort.Text = int.Parse(sPort, System.Globalization.NumberStyles.HexNumber).ToString();
				    cbLocal.Checked = false;

                }
				catch (Exception e)
				{
					// Reached on a non-hex digit; the control falls back to local.
					log.ErrorFormat("Checking {0}", sPropertyString);
					log.Error("ScanPropertyString", e);
					cbLocal.Checked = true;
					return false;
				}
			}
			else
				return false;
			return true;
		}


		protected override bool BuildPropertyString()
		{
			if (cbLocal.Checked)
				sPropertyString = "";
			else
			{
				sPropertyString = "0x";
				string sAdress = String.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X4}",Byte.Parse(nudA0.Text), Byte.Parse(nudA1.Text), Byte.Parse(nudA2.Text), Byte.Parse(nudA3.Text), Int32.Parse(nudPort.Text));  
				sPropertyString += sAdress;
			}
			return true;
		}

		/// <summary>
		/// Also runs when ScanPropertyString changes Checked.
		/// </summary>
		private void cbLocal_CheckedChanged(object sender, EventArgs e)
		{
			// local address is equal to an empty string, no need for parameters.
			bool bEnable = !cbLocal.Checked;
			nudA0.Enabled = bEnable;
			nudA1.Enabled = bEnable;
			nudA2.Enabled = bEnable;
			nudA3.Enabled = bEnable;
			nudPort.Enabled = bEnable;
		}

        /// <summary>
        /// Shared by all five numeric fields. Selecting the whole text lets typing replace it.
        /// </summary>
        private void nudA0_Enter(object sender, EventArgs e)
        {
            NumericUpDown o = (sender as NumericUpDown);
            o.Select(0, o.Text.Length);
        }
	}
}
