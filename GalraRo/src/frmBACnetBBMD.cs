/*
 * Dialog for entering the IP address, mask and port of one BBMD entry. A caller may set lv_Scan
 * before showing it. OK then rejects an address equal to the Text of any item in that list, and
 * only otherwise closes with DialogResult.OK. The input controls are public or internal, so the
 * caller can read them after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace GalraRo
{
    public class frmBACnetBBMD : CallHelpForm
    {
        public GalraRo.Components.ExtNumericUpDown ud_Port;
        internal GalraRo.Components.IpBox ab_Addr;
        private Label la_Static_001;
        private Label la_Static_002;
        private Label la_Static_003;
        private Panel pa_Seperator_001;
        internal GalraRo.Components.IpBox ab_Mask;
        private Button bu_Cancel;
        private Button bu_OK;
        private Label txtBBMD_ADDRESS_EXISTS;
        /// <summary>
        /// Left null, OK skips the duplicate check entirely.
        /// </summary>
        public ListView lv_Scan = null;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Container components = null;

        public frmBACnetBBMD()
        {
            //
            // Windows Form-Designer support
            //
            this.InitializeComponent();
            // Runs after InitializeComponent, since the controls it restyles exist only from then
            // on.
            SystemTools.ToFlatStyle(this.Controls);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The port spinner is capped at 65535 and starts at 47808.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBACnetBBMD));
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.la_Static_002 = new System.Windows.Forms.Label();
            this.la_Static_003 = new System.Windows.Forms.Label();
            this.ud_Port = new GalraRo.Components.ExtNumericUpDown();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.txtBBMD_ADDRESS_EXISTS = new System.Windows.Forms.Label();
            this.ab_Addr = new GalraRo.Components.IpBox();
            this.ab_Mask = new GalraRo.Components.IpBox();
            ((System.ComponentModel.ISupportInitialize)(this.ud_Port)).BeginInit();
            this.SuspendLayout();
            // 
            // la_Static_001
            // 
            this.la_Static_001.Location = new System.Drawing.Point(8, 16);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(96, 23);
            this.la_Static_001.TabIndex = 0;
            this.la_Static_001.Text = "IP-Address:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // la_Static_002
            // 
            this.la_Static_002.Location = new System.Drawing.Point(8, 48);
            this.la_Static_002.Name = "la_Static_002";
            this.la_Static_002.Size = new System.Drawing.Size(96, 23);
            this.la_Static_002.TabIndex = 1;
            this.la_Static_002.Text = "Mask:";
            this.la_Static_002.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // la_Static_003
            // 
            this.la_Static_003.Location = new System.Drawing.Point(200, 16);
            this.la_Static_003.Name = "la_Static_003";
            this.la_Static_003.Size = new System.Drawing.Size(16, 23);
            this.la_Static_003.TabIndex = 2;
            this.la_Static_003.Text = ":";
            this.la_Static_003.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ud_Port
            // 
            this.ud_Port.Location = new System.Drawing.Point(216, 16);
            this.ud_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ud_Port.Name = "ud_Port";
            this.ud_Port.Size = new System.Drawing.Size(72, 20);
            this.ud_Port.TabIndex = 1;
            this.ud_Port.Value = new decimal(new int[] {
            47808,
            0,
            0,
            0});
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 80);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(280, 4);
            this.pa_Seperator_001.TabIndex = 13;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(216, 96);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(70, 25);
            this.bu_Cancel.TabIndex = 4;
            this.bu_Cancel.Text = "Cancel";
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(136, 96);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(70, 25);
            this.bu_OK.TabIndex = 3;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // txtBBMD_ADDRESS_EXISTS
            // 
            this.txtBBMD_ADDRESS_EXISTS.Location = new System.Drawing.Point(8, 96);
            this.txtBBMD_ADDRESS_EXISTS.Name = "txtBBMD_ADDRESS_EXISTS";
            this.txtBBMD_ADDRESS_EXISTS.Size = new System.Drawing.Size(104, 23);
            this.txtBBMD_ADDRESS_EXISTS.TabIndex = 40;
            this.txtBBMD_ADDRESS_EXISTS.Text = "This Address already exists!";
            this.txtBBMD_ADDRESS_EXISTS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtBBMD_ADDRESS_EXISTS.Visible = false;
            // 
            // ab_Addr
            // 
            this.ab_Addr.GetIPAddress = ((System.Net.IPAddress)(resources.GetObject("ab_Addr.GetIPAddress")));
            this.ab_Addr.IP = "192.168.191.1";
            this.ab_Addr.Location = new System.Drawing.Point(88, 16);
            this.ab_Addr.Name = "ab_Addr";
            this.ab_Addr.Size = new System.Drawing.Size(112, 26);
            this.ab_Addr.TabIndex = 0;
            // 
            // ab_Mask
            // 
            this.ab_Mask.GetIPAddress = ((System.Net.IPAddress)(resources.GetObject("ab_Mask.GetIPAddress")));
            this.ab_Mask.IP = "255.255.255.255";
            this.ab_Mask.Location = new System.Drawing.Point(88, 48);
            this.ab_Mask.Name = "ab_Mask";
            this.ab_Mask.Size = new System.Drawing.Size(112, 26);
            this.ab_Mask.TabIndex = 2;
            // 
            // frmBACnetBBMD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 127);
            this.Controls.Add(this.ab_Mask);
            this.Controls.Add(this.ab_Addr);
            this.Controls.Add(this.txtBBMD_ADDRESS_EXISTS);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.ud_Port);
            this.Controls.Add(this.la_Static_003);
            this.Controls.Add(this.la_Static_002);
            this.Controls.Add(this.la_Static_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetBBMD";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "add/edit BBMD";
            this.Load += new System.EventHandler(this.frmBACnetBBMD_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ud_Port)).EndInit();
            this.ResumeLayout(false);

        }

        #region ok, cancel

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            if (this.lv_Scan != null)
            {
                string strBBMDaddr = ab_Addr.IP;
                foreach (ListViewItem li in this.lv_Scan.Items)
                {
                    if (li.Text == ab_Addr.IP)
                    {
                        // The warning wording comes from the hidden label's Text, so change it
                        // there.
                        MessageBox.Show(this, txtBBMD_ADDRESS_EXISTS.Text, "Warning", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returning without setting DialogResult keeps the dialog open so the
                        // address can be corrected.
                        return;
                    }
                }
            }

            // bu_OK has no DialogResult of its own, so this assignment is what closes the modal
            // dialog.
            DialogResult = DialogResult.OK;
        }
        private void bu_Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void frmBACnetBBMD_Load(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
