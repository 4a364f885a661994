/*
 * A dialog for one special event. Two radio buttons choose the period kind, and each enables its
 * own editor control. The time values are kept as read-only text that only the child
 * frmBACnetTimeValueList dialog changes. On Load, the inherited sProperty is split into period,
 * time values and priority. OK joins them back, with a tag of [0] or [1] in front of the period,
 * and closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using log4net;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits one BACnetSpecialEvent "(period,(timevalues),priority)". The period is
    /// "[0] (calendarEntry)" or "[1] (calendar,instance)" (a calendar reference); the time values
    /// are edited with frmBACnetTimeValueList, the priority is 1..16. The event is read with or
    /// without its enclosing brackets and given back without them, as the exception schedule
    /// keeps its rows ("period,(timevalues),priority").
    /// </summary>
    public class frmBACnetSpecialEvent : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetSpecialEvent));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.RadioButton rbCalendarEntry;
        private System.Windows.Forms.RadioButton rbCalendarRef;
        private ctrlBACnetCalendarEntry ctrlCalendar;
        private ctrlBACnetObjReference ctrlCalendarRef;
        private System.Windows.Forms.Label txtTimeValues;
        private System.Windows.Forms.TextBox tbTimeValues;
        private System.Windows.Forms.Button bu_TimeValues;
        private System.Windows.Forms.Label txtPriority;
        private ExtendedComponents.ExtNumericUpDown nudPriority;

        public frmBACnetSpecialEvent()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.rbCalendarEntry = new System.Windows.Forms.RadioButton();
            this.rbCalendarRef = new System.Windows.Forms.RadioButton();
            this.ctrlCalendar = new ctrlBACnetCalendarEntry();
            this.ctrlCalendarRef = new ctrlBACnetObjReference();
            this.txtTimeValues = new System.Windows.Forms.Label();
            this.tbTimeValues = new System.Windows.Forms.TextBox();
            this.bu_TimeValues = new System.Windows.Forms.Button();
            this.txtPriority = new System.Windows.Forms.Label();
            this.nudPriority = new ExtendedComponents.ExtNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // rbCalendarEntry, ctrlCalendar
            // 
            this.rbCalendarEntry.Location = new System.Drawing.Point(8, 8);
            this.rbCalendarEntry.Size = new System.Drawing.Size(150, 20);
            this.rbCalendarEntry.Text = "Calendar entry";
            this.rbCalendarEntry.Checked = true;
            this.rbCalendarEntry.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            this.ctrlCalendar.Location = new System.Drawing.Point(8, 32);
            this.ctrlCalendar.Name = "ctrlCalendar";
            this.ctrlCalendar.Size = new System.Drawing.Size(312, 232);
            // 
            // rbCalendarRef, ctrlCalendarRef
            // 
            this.rbCalendarRef.Location = new System.Drawing.Point(8, 268);
            this.rbCalendarRef.Size = new System.Drawing.Size(150, 20);
            this.rbCalendarRef.Text = "Calendar reference";
            this.ctrlCalendarRef.Location = new System.Drawing.Point(8, 276);
            this.ctrlCalendarRef.Name = "ctrlCalendarRef";
            this.ctrlCalendarRef.Filter = "calendar";
            this.ctrlCalendarRef.Size = new System.Drawing.Size(288, 80);
            // 
            // txtTimeValues, tbTimeValues, bu_TimeValues
            // 
            this.txtTimeValues.Location = new System.Drawing.Point(8, 364);
            this.txtTimeValues.Size = new System.Drawing.Size(80, 16);
            this.txtTimeValues.Text = "Time values:";
            this.tbTimeValues.Location = new System.Drawing.Point(96, 360);
            this.tbTimeValues.Name = "tbTimeValues";
            this.tbTimeValues.ReadOnly = true;
            this.tbTimeValues.Size = new System.Drawing.Size(184, 20);
            this.bu_TimeValues.Location = new System.Drawing.Point(288, 358);
            this.bu_TimeValues.Size = new System.Drawing.Size(30, 23);
            this.bu_TimeValues.Text = "...";
            this.bu_TimeValues.Click += new System.EventHandler(this.bu_TimeValues_Click);
            // 
            // txtPriority, nudPriority
            // 
            this.txtPriority.Location = new System.Drawing.Point(8, 392);
            this.txtPriority.Size = new System.Drawing.Size(80, 16);
            this.txtPriority.Text = "Priority:";
            this.nudPriority.Location = new System.Drawing.Point(96, 388);
            this.nudPriority.Minimum = 1;
            this.nudPriority.Maximum = 16;
            this.nudPriority.Name = "nudPriority";
            this.nudPriority.Size = new System.Drawing.Size(64, 20);
            // 
            // pa_Seperator_001, bu_OK, bu_Cancel
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 420);
            this.pa_Seperator_001.Size = new System.Drawing.Size(312, 4);
            this.bu_OK.Location = new System.Drawing.Point(160, 432);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(240, 432);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmBACnetSpecialEvent
            // 
            this.ClientSize = new System.Drawing.Size(326, 463);
            this.Controls.Add(this.rbCalendarEntry);
            this.Controls.Add(this.rbCalendarRef);
            this.Controls.Add(this.ctrlCalendar);
            this.Controls.Add(this.ctrlCalendarRef);
            this.Controls.Add(this.txtTimeValues);
            this.Controls.Add(this.tbTimeValues);
            this.Controls.Add(this.bu_TimeValues);
            this.Controls.Add(this.txtPriority);
            this.Controls.Add(this.nudPriority);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetSpecialEvent";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetSpecialEvent";
            this.Load += new System.EventHandler(this.frmBACnetSpecialEvent_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPriority)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only rbCalendarEntry raises this handler. That is enough, because both radio buttons sit
        /// directly on the form, so checking one unchecks the other.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            ctrlCalendar.Enabled = rbCalendarEntry.Checked;
            ctrlCalendarRef.Enabled = !rbCalendarEntry.Checked;
        }

        protected override bool ScanPropertyString()
        {
            // The handler is attached after rbCalendarEntry is checked in InitializeComponent, so
            // this call sets the enabled state even when the input is empty.
            rb_CheckedChanged(this, EventArgs.Empty);
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            string[] values = ScanSequence(DeleteUnusedBrackets(sProperty));
            // Anything other than exactly three fields gives an empty period. iOpen is then -1,
            // and the values[2] check is never reached.
            string sPeriod = values != null && values.Length == 3 ? values[0].Trim() : "";
            int iOpen = sPeriod.IndexOf("(");
            if (iOpen < 0 || !IsNumeric(values[2]))
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_SPEC_EVENT, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The text before the first "(" is the tag. For "[1] (calendar,3)" the tag is "[1]",
            // and "(calendar,3)" goes to the reference control. Every other tag, including none,
            // is read as a calendar entry.
            string sTag = sPeriod.Substring(0, iOpen).Trim();
            if (sTag == "[1]")
            {
                rbCalendarRef.Checked = true;
                ctrlCalendarRef.PropertyString = sPeriod.Substring(iOpen);
                // An empty string read back after the assignment is treated as a reference the
                // control did not accept.
                if (ctrlCalendarRef.PropertyString == "")
                {
                    MessageBox.Show(this, DtStrings.ERR_PARSE_CALENDAR_REF, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                // The entry's outer brackets are removed here and added back by
                // BuildPropertyString.
                ctrlCalendar.PropertyString = DeleteOuterBrackets(sPeriod.Substring(iOpen));
            }
            // An empty list is kept as empty text, which BuildPropertyString writes as "()".
            tbTimeValues.Text = DeleteUnusedBrackets(values[1]) == "" ? "" : values[1];
            // The priority is clamped into the control's range of 1 to 16, so 20 becomes 16 and 0
            // becomes 1.
            nudPriority.Value = Math.Max(nudPriority.Minimum, Math.Min(nudPriority.Maximum, decimal.Parse(values[2])));
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            string sPeriod = rbCalendarRef.Checked ?
                "[1] " + DeleteOuterBrackets(ctrlCalendarRef.PropertyString) :
                "[0] (" + ctrlCalendar.PropertyString + ")";
            string sTimeValues = tbTimeValues.Text == "" ? "()" : tbTimeValues.Text;
            sProperty = sPeriod + "," + sTimeValues + "," + nudPriority.Text;
            return true;
        }

        private void bu_TimeValues_Click(object sender, EventArgs e)
        {
            frmBACnetTimeValueList dlg = new frmBACnetTimeValueList();
            // The child dialog gets this form's TypeAny setting and the current list text.
            // Cancelling it leaves the text unchanged.
            dlg.TypeAny = TypeAny;
            dlg.SetPropertyString(tbTimeValues.Text);
            if (dlg.ShowDialog(this) == DialogResult.OK)
                tbTimeValues.Text = dlg.GetPropertyString();
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetSpecialEvent_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Scan errors are only logged, so the dialog still opens with whatever fields were
                // filled before the failure.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetSpecialEvent_Load", ex);
            }
        }
    }
}
