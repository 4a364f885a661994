/*
 * Edits a pair of unsigned numbers, a multiplier and a modulo divide, kept in sProperty as
 * "(a,b)". On load ScanPropertyString strips the brackets, splits the text with ScanSequence and
 * puts numeric fields into the two spinners. OK rebuilds the text from the spinners and closes
 * with OK. After Cancel, sProperty keeps whatever ScanPropertyString left in it.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Summary for frmBACnetPrescale
    /// </summary>
    public class frmBACnetPrescale : DatatypeBaseForm
    {
        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        /// <summary>
        /// The Maximum set in InitializeComponent, decimal { -1, 0, 0, 0 }, has all low 32 bits
        /// set, so it is 4294967295 (uint.MaxValue). Every value the spinners allow therefore fits
        /// the uint.Parse range.
        /// </summary>
        private ExtendedComponents.ExtNumericUpDown nudMulti;
        private ExtendedComponents.ExtNumericUpDown nudModulo;
        private Label txtMulti;
        private Label txtModulo;

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == @"---")
            {
                sProperty = "";
                return true;
            }
            // The check is repeated because the text left after the brackets are stripped can
            // itself be empty or "---".
            sProperty = DeleteUnusedBrackets(sProperty);

            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            string[] val = ScanSequence(sProperty);
            // Anything other than exactly two fields leaves both spinners at their current values
            // and still returns true.
            if (val != null && val.Length == 2)
            {
                // If uint.Parse throws, the exception reaches frmBACnetPrescale_Load, which only
                // logs it. The multiplier may already be set by then.
                if (IsNumeric(val[0]))
                    nudMulti.Value = uint.Parse(val[0]);
                if (IsNumeric(val[1]))
                    nudModulo.Value = uint.Parse(val[1]);
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            // After a normal load ScanPropertyString has turned null into "", so this only stops
            // the build when the scan never ran or failed first.
            if (sProperty == null)
                return false;

            // This gives "(multiplier,divisor)", e.g. "(1,10)" for multiplier 1 and modulo divide
            // 10.
            sProperty = "(" + nudMulti.Text + "," + nudModulo.Text + ")";
            return true;
        }

        private System.ComponentModel.Container components = null;

        public frmBACnetPrescale()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            ToFlatStyle(Controls);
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            bu_Cancel = new System.Windows.Forms.Button();
            bu_OK = new System.Windows.Forms.Button();
            pa_Seperator_001 = new System.Windows.Forms.Panel();
            nudMulti = new ExtendedComponents.ExtNumericUpDown();
            nudModulo = new ExtendedComponents.ExtNumericUpDown();
            txtMulti = new System.Windows.Forms.Label();
            txtModulo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(nudMulti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nudModulo)).BeginInit();
            SuspendLayout();
            // 
            // bu_Cancel
            // 
            bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            bu_Cancel.Location = new System.Drawing.Point(152, 96);
            bu_Cancel.Name = "bu_Cancel";
            bu_Cancel.TabIndex = 2;
            bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            bu_OK.Location = new System.Drawing.Point(72, 96);
            bu_OK.Name = "bu_OK";
            bu_OK.TabIndex = 1;
            bu_OK.Text = "OK";
            bu_OK.Click += new System.EventHandler(bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pa_Seperator_001.Location = new System.Drawing.Point(8, 80);
            pa_Seperator_001.Name = "pa_Seperator_001";
            pa_Seperator_001.Size = new System.Drawing.Size(224, 4);
            pa_Seperator_001.TabIndex = 24;
            // 
            // nudMulti
            // 
            nudMulti.Location = new System.Drawing.Point(128, 16);
            nudMulti.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            nudMulti.Name = "nudMulti";
            nudMulti.Size = new System.Drawing.Size(96, 20);
            nudMulti.TabIndex = 25;
            // 
            // nudModulo
            // 
            nudModulo.Location = new System.Drawing.Point(128, 48);
            nudModulo.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            nudModulo.Name = "nudModulo";
            nudModulo.Size = new System.Drawing.Size(96, 20);
            nudModulo.TabIndex = 26;
            // 
            // txtMulti
            // 
            txtMulti.Location = new System.Drawing.Point(16, 15);
            txtMulti.Name = "txtMulti";
            txtMulti.TabIndex = 27;
            txtMulti.Text = "Multiplier:";
            txtMulti.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtModulo
            // 
            txtModulo.Location = new System.Drawing.Point(16, 47);
            txtModulo.Name = "txtModulo";
            txtModulo.TabIndex = 28;
            txtModulo.Text = "Modulo Divide:";
            txtModulo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmBACnetPrescale
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = bu_Cancel;
            ClientSize = new System.Drawing.Size(242, 127);
            Controls.Add(txtModulo);
            Controls.Add(txtMulti);
            Controls.Add(nudModulo);
            Controls.Add(nudMulti);
            Controls.Add(bu_Cancel);
            Controls.Add(bu_OK);
            Controls.Add(pa_Seperator_001);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBACnetPrescale";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "BACnetPrescale";
            Load += new EventHandler(frmBACnetPrescale_Load);
            ((System.ComponentModel.ISupportInitialize)(nudMulti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nudModulo)).EndInit();
            ResumeLayout(false);

        }

        private void frmBACnetPrescale_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetPrescale_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            // The false result for a null sProperty is ignored. sProperty then stays null, yet the
            // dialog still reports OK.
            BuildPropertyString();
            // The designer gives bu_OK a Cancel DialogResult, which is applied before Click is
            // raised. Setting OK here is what the caller sees.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Static, so one logger is shared by every instance of this form.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
