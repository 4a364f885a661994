using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Dialog to edit a BACnet Recipient
    /// </summary>
    public class frmBACnetRecipient : DatatypeBaseForm
    {
        // logoutput
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region private variable declaration

        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        private ctrlBACnetRecipient ctrlRecipient;
        #endregion


        #region private methods

        /// <summary>
        /// Scans the propertyString an resets the dialog elements
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // test on emptiness and emptiness-signs
            if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
            {
                // With no usable input the recipient control keeps its designer default "([0]
                // (device,0))".
                this.sProperty = "";
                return true;
            }

            // The recipient control parses the string itself; this form only passes it through.
            this.ctrlRecipient.PropertyString = this.sProperty;

            return true;
        }


        /// <summary>
        /// generate the propertyString out of dialog elements
        /// </summary>
        protected override bool BuildPropertyString()
        {
            // ScanPropertyString turns null into "" on Load, so this only fails if Load never ran.
            if (this.sProperty != null)
            {
                // everything went ok
                this.sProperty = this.ctrlRecipient.PropertyString;

                // set everything right
                return true;
            }
            // elsewehere
            return false;
        }

        #endregion

        #region Form generated stuff
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Creates a new instance of <see cref="frmBACnetRecipient"/>
        /// Standard Windows Forms initialisation code after first calls to
        /// InitializeComponent() where also some attributes are initialized.
        /// </summary>
        public frmBACnetRecipient()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlRecipient = new SBACnet_Datatype.ctrlBACnetRecipient();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(263, 164);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(183, 164);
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
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 148);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(335, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // ctrlRecipient
            // 
            this.ctrlRecipient.Location = new System.Drawing.Point(8, 8);
            this.ctrlRecipient.Name = "ctrlRecipient";
            this.ctrlRecipient.PropertyString = "([0] (device,0))";
            this.ctrlRecipient.Size = new System.Drawing.Size(347, 130);
            this.ctrlRecipient.TabIndex = 25;
            // 
            // frmBACnetRecipient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(356, 195);
            this.Controls.Add(this.ctrlRecipient);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetRecipient";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetRecipient";
            this.Load += new System.EventHandler(this.frmBACnetRecipient_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion End Form generated stuff




        #region event handler

        /// <summary>
        /// Occures when dialog is loading.
        /// </summary>
        private void frmBACnetRecipient_Load(object sender, System.EventArgs e)
        {
            // Set here so Enter runs bu_OK_Click, which builds the string before closing.
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;

            // scan propertyString
            // sets controls to states of property
            try
            {
                // Parse errors are logged and the dialog still opens with whatever state the
                // control reached.
                ScanPropertyString();
            }
            catch (Exception x)
            {
                log.Error("frmBACnetRecipient_Load", x);
            }
        }


        /// <summary>
        /// Occures when user clicks on the OK-Button.
        /// Fills the propertyString from the recipient control.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            // bu_OK is set to DialogResult.Cancel in the designer. A Button applies its own
            // DialogResult before raising Click, so this assignment wins and the caller sees OK.
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
