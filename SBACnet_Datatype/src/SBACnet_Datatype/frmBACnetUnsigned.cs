/*
 * Edits a single unsigned value in a numeric up-down control. On load, the inherited sProperty is
 * parsed into nudInt, and OK writes the control's text back into sProperty. frmBACnetUIntArray
 * drives it through SetPropertyString and GetPropertyString when adding or editing an element.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// this class for the object property definition of 
    /// an Unsigned
    /// </summary>
    public class frmBACnetUnsigned : DatatypeBaseForm
    {
        #region Class-Members...
        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        private ExtendedComponents.ExtNumericUpDown nudInt;
        #endregion

        /// <summary>
        /// interpretes the property string. this is important 
        /// if the following objects or properies need 
        /// other informations
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool ScanPropertyString()
        {
            // No value or "---" becomes an empty string and leaves nudInt at its initial value.
            if ((string.IsNullOrEmpty(sProperty)) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }
            // Non-numeric text is ignored. A numeric string outside the UInt32 range makes Parse
            // throw, and the Load handler then logs the exception.
            if (IsNumeric(sProperty)) nudInt.Value = UInt32.Parse(sProperty);
            return true;
        }

        /// <summary>
        /// Builds the string for the property of the current datatype
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;

            // The displayed text is taken rather than Value, so the result is exactly what the
            // control shows, e.g. "42".
            sProperty = nudInt.Text;

            return true;
        }
        
        #region Constructor/Destructor...
        private System.ComponentModel.Container components = null;
        #endregion

        public frmBACnetUnsigned()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.nudInt = new ExtendedComponents.ExtNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudInt)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(96, 72);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(16, 72);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 56);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(168, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // nudInt
            // 
            this.nudInt.Location = new System.Drawing.Point(16, 16);
            this.nudInt.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudInt.Name = "nudInt";
            this.nudInt.Size = new System.Drawing.Size(152, 20);
            this.nudInt.TabIndex = 25;
            // 
            // frmBACnetUnsigned
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(186, 111);
            this.Controls.Add(this.nudInt);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetUnsigned";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unsigned";
            this.Load += new System.EventHandler(this.frmBACnetUnsigned_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudInt)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void frmBACnetUnsigned_Load(object sender, System.EventArgs e)
        {
            // AcceptButton is assigned here so that Enter runs bu_OK_Click and the value is built
            // before closing.
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Interpretes the property string
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetUnsigned_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            // Setting DialogResult to OK is what lets the caller's ShowDialog return OK, after
            // which the caller reads the built string.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
