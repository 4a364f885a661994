using System;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
    public partial class frmTrendlogBuffer : DatatypeBaseForm
    {
        private System.ComponentModel.Container components = null;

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
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.rbSRAM = new System.Windows.Forms.RadioButton();
            this.rbPath = new System.Windows.Forms.RadioButton();
            this.cbPath = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(272, 128);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(192, 128);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 112);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(336, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // tbPath
            // 
            this.tbPath.Location = new System.Drawing.Point(119, 72);
            this.tbPath.Name = "tbPath";
            this.tbPath.Size = new System.Drawing.Size(222, 20);
            this.tbPath.TabIndex = 0;
            // 
            // rbSRAM
            // 
            this.rbSRAM.Location = new System.Drawing.Point(32, 24);
            this.rbSRAM.Name = "rbSRAM";
            this.rbSRAM.Size = new System.Drawing.Size(104, 24);
            this.rbSRAM.TabIndex = 25;
            this.rbSRAM.Text = "SRAM";
            this.rbSRAM.CheckedChanged += new System.EventHandler(this.rbSRAM_CheckedChanged);
            // 
            // rbPath
            // 
            this.rbPath.Location = new System.Drawing.Point(32, 48);
            this.rbPath.Name = "rbPath";
            this.rbPath.Size = new System.Drawing.Size(104, 24);
            this.rbPath.TabIndex = 26;
            this.rbPath.Text = "Path:";
            // 
            // cbPath
            // 
            this.cbPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPath.FormattingEnabled = true;
            this.cbPath.Location = new System.Drawing.Point(32, 71);
            this.cbPath.Name = "cbPath";
            this.cbPath.Size = new System.Drawing.Size(81, 21);
            this.cbPath.TabIndex = 27;
            // 
            // frmTrendlogBuffer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(354, 160);
            this.Controls.Add(this.cbPath);
            this.Controls.Add(this.rbPath);
            this.Controls.Add(this.rbSRAM);
            this.Controls.Add(this.tbPath);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTrendlogBuffer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trendlog - Buffer";
            this.Load += new System.EventHandler(this.frmTrendlogBuffer_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
