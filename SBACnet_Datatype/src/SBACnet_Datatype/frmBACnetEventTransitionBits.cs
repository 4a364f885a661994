/*
 * Dialog that edits event transition bits. On load it hands the inherited sProperty text to the
 * embedded ctrlBits control, and on OK it reads that control's PropertyString back into sProperty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace SBACnet_Datatype
{
	public class frmBACnetEventTransitionBits : DatatypeBaseForm
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.ComponentModel.Container components = null;
        private SBACnet_Datatype.ctrlBACnetEventTransitionsBits ctrlBits;

        public frmBACnetEventTransitionBits()
		{
            InitializeComponent();
            ToFlatStyle(this.Controls);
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

		private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlBits = new SBACnet_Datatype.ctrlBACnetEventTransitionsBits();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(120, 104);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 20;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(40, 104);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 19;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 88);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(184, 4);
            this.pa_Seperator_001.TabIndex = 18;
            // 
            // ctrlBits
            // 
            this.ctrlBits.Location = new System.Drawing.Point(8, 0);
            this.ctrlBits.Name = "ctrlBits";
            this.ctrlBits.PropertyString = null;
            this.ctrlBits.Size = new System.Drawing.Size(160, 80);
            this.ctrlBits.TabIndex = 21;
            // 
            // frmBACnetEventTransitionBits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(202, 135);
            this.Controls.Add(this.ctrlBits);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetEventTransitionBits";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetEventTransitionBits";
            this.Load += new System.EventHandler(this.frmBACnetEventTransitionBits_Load);
            this.ResumeLayout(false);

		}
		/// <summary>
		/// Empty or "---" input becomes "" and is not passed to the control, so the control keeps
		/// its initial state.
		/// </summary>
		protected override bool ScanPropertyString()
		{
			if( String.IsNullOrEmpty( sProperty ) || sProperty == "---" )
			{
				sProperty = "";
				return true;
			}

            ctrlBits.PropertyString = sProperty;

			return true;
		}

		protected override bool BuildPropertyString()
		{

            // A null value is left as it is and reported as failure; otherwise the control's text
            // replaces the value whole.
            if (sProperty == null)
                return false;

            sProperty = ctrlBits.PropertyString;
			return true;
		}
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetEventTransitionBits_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Parse errors are logged rather than shown, and the dialog still opens.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetEventTransitionBits_Load", ex);
            }
        }
    }																										
}
