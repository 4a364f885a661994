/*
 * Edits one time/value pair with a ctrlBACnetTime and a value combo box. On load,
 * ScanPropertyString fills the combo's choices when TypeAny is BinaryPV, splits sProperty into its
 * two fields and hands them to the two controls. On OK, BuildPropertyString joins them again and
 * the dialog closes with DialogResult.OK. The list editor creates one of these per row, setting
 * TypeAny and the property string before showing it.
 */
using System;
using System.Windows.Forms;
using log4net;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits one BACnetTimeValue "(hh:mm:ss.hh,value)". The value kind follows TypeAny: BinaryPV
    /// offers inactive/active, Real is written with '.', any other kind is taken as typed.
    /// </summary>
    public class frmBACnetTimeValue : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetTimeValue));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private ctrlBACnetTime ctrlTime;
        private System.Windows.Forms.Label txtValue;
        private System.Windows.Forms.ComboBox cbValue;

        public frmBACnetTimeValue()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlTime = new ctrlBACnetTime(0);
            this.txtValue = new System.Windows.Forms.Label();
            this.cbValue = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // ctrlTime
            // 
            this.ctrlTime.Location = new System.Drawing.Point(8, 8);
            this.ctrlTime.Name = "ctrlTime";
            this.ctrlTime.Size = new System.Drawing.Size(296, 64);
            this.ctrlTime.TabIndex = 0;
            // 
            // txtValue, cbValue
            // 
            this.txtValue.Location = new System.Drawing.Point(8, 84);
            this.txtValue.Size = new System.Drawing.Size(60, 16);
            this.txtValue.Text = "Value:";
            this.cbValue.Location = new System.Drawing.Point(72, 80);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(152, 21);
            this.cbValue.TabIndex = 1;
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 112);
            this.pa_Seperator_001.Size = new System.Drawing.Size(304, 4);
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(152, 128);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 2;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(232, 128);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 3;
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmBACnetTimeValue
            // 
            this.ClientSize = new System.Drawing.Size(314, 159);
            this.Controls.Add(this.ctrlTime);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.cbValue);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetTimeValue";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetTimeValue";
            this.Load += new System.EventHandler(this.frmBACnetTimeValue_Load);
            this.ResumeLayout(false);
        }

        protected override bool ScanPropertyString()
        {
            // The choices are added before the empty check so a new entry still offers them. The
            // combo keeps its default editable style, so they are suggestions and typed text is
            // accepted.
            if (TypeAny == AnyType.BinaryPV)
            {
                foreach (ObjectPropertyType pv in BACnetBinaryPV.Binary)
                    cbValue.Items.Add(pv.name);
            }
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            string[] values = ScanSequence(DeleteUnusedBrackets(sProperty));
            // Example: "(08:00:00.00,active)" gives two fields. A third field or a missing value
            // rejects the string, and the controls keep their defaults.
            if (values == null || values.Length != 2)
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_TIME_STRING, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            ctrlTime.PropertyString = values[0];
            // The value is shown as written; it is not looked up among the BinaryPV names.
            cbValue.Text = values[1];
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            string sValue = cbValue.Text.Trim();
            if (TypeAny == AnyType.Real)
                sValue = sValue.Replace(decimalSep, ".");
            // The control's text carries its own brackets (its placeholder is "(?:?:?.?)"). They
            // are stripped here so the result has the form "(hh:mm:ss.hh,value)".
            sProperty = "(" + DeleteUnusedBrackets(ctrlTime.PropertyString) + "," + sValue + ")";
            return true;
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetTimeValue_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetTimeValue_Load", ex);
            }
        }
    }
}
