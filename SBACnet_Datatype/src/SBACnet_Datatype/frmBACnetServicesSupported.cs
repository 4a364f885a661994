/*
 * A dialog of one check box per supported service. The boxes are created at run time from the
 * names table, and each box's index is its bit position. Scanning maps the comma-separated fields
 * onto the boxes by position, and building writes them back as 1 or 0 in the same order. OK builds
 * the string and then closes the dialog.
 */
using System;
using System.Windows.Forms;
using log4net;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits BACnetServicesSupported: one bit a service in protocol order, "(1,0,...)" with 40 fields.
    /// </summary>
    public class frmBACnetServicesSupported : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetServicesSupported));

        /// <summary>
        /// the bit names in bit order
        /// </summary>
        private static readonly string[] names = {
            "acknowledgeAlarm", "confirmedCOVNotification", "confirmedEventNotification", "getAlarmSummary",
            "getEnrollmentSummary", "subscribeCOV", "atomicReadFile", "atomicWriteFile",
            "addListElement", "removeListElement", "createObject", "deleteObject",
            "readProperty", "readPropertyConditional", "readPropertyMultiple", "writeProperty",
            "writePropertyMultiple", "deviceCommunicationControl", "confirmedPrivateTransfer", "confirmedTextMessage",
            "reinitializeDevice", "vtOpen", "vtClose", "vtData",
            "authenticate", "requestKey", "i-Am", "i-Have",
            "unconfirmedCOVNotification", "unconfirmedEventNotification", "unconfirmedPrivateTransfer", "unconfirmedTextMessage",
            "timeSynchronization", "who-Has", "who-Is", "readRange",
            "utcTimeSynchronization", "lifeSafetyOperation", "subscribeCOVProperty", "getEventInformation" };

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        /// <summary>
        /// Index i here matches names[i] and field i of the property string, so the number of names
        /// fixes how many fields are expected.
        /// </summary>
        private CheckBox[] cbBoxes;

        public frmBACnetServicesSupported()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        /// <summary>
        /// The boxes fill two columns top to bottom. With 40 names, rows = 20, so box 25 lands in
        /// column 25/20 = 1, row 25%20 = 5, at (208, 118). The separator then sits at y = 16 +
        /// 20*22 = 456, and the client area is 408 by 504.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cbBoxes = new CheckBox[names.Length];
            this.SuspendLayout();
            int rows = (names.Length + 2 - 1) / 2;
            for (int i = 0; i < names.Length; i++)
            {
                this.cbBoxes[i] = new CheckBox();
                this.cbBoxes[i].Location = new System.Drawing.Point(8 + (i / rows) * 200, 8 + (i % rows) * 22);
                this.cbBoxes[i].Size = new System.Drawing.Size(196, 20);
                this.cbBoxes[i].Text = names[i];
                this.cbBoxes[i].Tag = i.ToString();
                this.Controls.Add(this.cbBoxes[i]);
            }
            int width = 2 * 200 + 8, y = 16 + rows * 22;
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, y);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(width - 16, 4);
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(width - 168, y + 16);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(width - 88, y + 16);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmBACnetServicesSupported
            // 
            this.ClientSize = new System.Drawing.Size(width, y + 48);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetServicesSupported";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetServicesSupported";
            this.Load += new System.EventHandler(this.frmForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// "(1,0,...)" with one field a bit; "t", "T" and "1" check a box. Another number of fields
        /// is reported and the boxes stay unchecked.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            string[] values = ScanSequence(DeleteUnusedBrackets(sProperty));
            // A field count that differs from the number of boxes shows the message and leaves
            // every box unchecked. Because this runs from Load, the message appears as the dialog
            // opens.
            if (values == null || values.Length != cbBoxes.Length)
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_SERV_SUPPORTED, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            for (int i = 0; i < cbBoxes.Length; i++)
            {
                string s = values[i].Trim();
                // Only "t", "T" and "1" count as set; "true" or any other text leaves the box
                // unchecked.
                cbBoxes[i].Checked = (s == "t" || s == "T" || s == "1");
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            string[] values = new string[cbBoxes.Length];
            for (int i = 0; i < cbBoxes.Length; i++)
                values[i] = cbBoxes[i].Checked ? "1" : "0";
            sProperty = "(" + string.Join(",", values) + ")";
            return true;
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmForm_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Exceptions while scanning are only logged, and the dialog opens with the boxes
                // as far as they were set.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmForm_Load", ex);
            }
        }
    }
}
