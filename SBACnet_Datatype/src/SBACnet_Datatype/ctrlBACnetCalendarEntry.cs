/*
 * Edits one calendar entry as a user control, where three radio buttons pick the entry's form and
 * their handler enables only the inputs that form uses. ScanPropertyString reads the tag and
 * bracketed values from sPropertyString, checks the matching radio button and fills the nested
 * date editors or the three week-n-day boxes. BuildPropertyString writes the text back from
 * whichever form is checked, and SelectNumber and GetNumber translate between the 255 "any" code
 * and the box index.
 */
using System;
using System.Windows.Forms;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Editor for one BACnetCalendarEntry: "[0] (date)", "[1] ((from),(to))" (a date range) or
    /// "[2] (month,weekOfMonth,dayOfWeek)"; 255 stands for "any" in the week-n-day fields.
    /// </summary>
    public class ctrlBACnetCalendarEntry : DataTypeBaseCtrl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ctrlBACnetCalendarEntry));

        #region variables

        private System.Windows.Forms.RadioButton rbDate;
        private System.Windows.Forms.RadioButton rbRange;
        private System.Windows.Forms.RadioButton rbWeekNDay;
        private ctrlBACnetDate ctrlDate;
        private ctrlBACnetDate ctrlDateTo;
        private System.Windows.Forms.ComboBox cbMonth;
        private System.Windows.Forms.ComboBox cbWeek;
        private System.Windows.Forms.ComboBox cbDay;
        private System.Windows.Forms.Label txtWeekNDay;

        #endregion

        public ctrlBACnetCalendarEntry()
        {
            InitializeComponent();
            cbMonth.Items.Add("any");
            // Each box starts with "any" and then lists its numbers, so every number sits at the
            // index equal to its value; SelectNumber and GetNumber rely on this.
            for (int i = 1; i <= 14; i++)
                cbMonth.Items.Add(i.ToString());
            cbWeek.Items.Add("any");
            for (int i = 1; i <= 6; i++)
                cbWeek.Items.Add(i.ToString());
            cbDay.Items.Add("any");
            for (int i = 1; i <= 7; i++)
                cbDay.Items.Add(i.ToString());
            cbMonth.SelectedIndex = cbWeek.SelectedIndex = cbDay.SelectedIndex = 0;
            // Setting rbDate fires rb_CheckedChanged, which gives the controls their initial
            // enabled state.
            rbDate.Checked = true;
        }

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.rbDate = new System.Windows.Forms.RadioButton();
            this.rbRange = new System.Windows.Forms.RadioButton();
            this.rbWeekNDay = new System.Windows.Forms.RadioButton();
            this.ctrlDate = new ctrlBACnetDate();
            this.ctrlDateTo = new ctrlBACnetDate();
            this.cbMonth = new System.Windows.Forms.ComboBox();
            this.cbWeek = new System.Windows.Forms.ComboBox();
            this.cbDay = new System.Windows.Forms.ComboBox();
            this.txtWeekNDay = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rbDate, rbRange, rbWeekNDay
            // 
            this.rbDate.Location = new System.Drawing.Point(8, 4);
            this.rbDate.Size = new System.Drawing.Size(90, 20);
            this.rbDate.Text = "Date";
            this.rbRange.Location = new System.Drawing.Point(100, 4);
            this.rbRange.Size = new System.Drawing.Size(100, 20);
            this.rbRange.Text = "Date range";
            this.rbWeekNDay.Location = new System.Drawing.Point(204, 4);
            this.rbWeekNDay.Size = new System.Drawing.Size(100, 20);
            this.rbWeekNDay.Text = "Week n day";
            this.rbDate.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            this.rbRange.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            this.rbWeekNDay.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // ctrlDate, ctrlDateTo
            // 
            this.ctrlDate.Location = new System.Drawing.Point(8, 28);
            this.ctrlDate.Size = new System.Drawing.Size(296, 64);
            this.ctrlDateTo.Location = new System.Drawing.Point(8, 96);
            this.ctrlDateTo.Size = new System.Drawing.Size(296, 64);
            // 
            // cbMonth, cbWeek, cbDay (month 13 = odd, 14 = even months)
            // 
            this.txtWeekNDay.Location = new System.Drawing.Point(8, 180);
            this.txtWeekNDay.Size = new System.Drawing.Size(296, 16);
            this.txtWeekNDay.Text = "Month / week of month / day of week:";
            this.cbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMonth.Location = new System.Drawing.Point(8, 200);
            this.cbMonth.Size = new System.Drawing.Size(90, 21);
            this.cbWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeek.Location = new System.Drawing.Point(108, 200);
            this.cbWeek.Size = new System.Drawing.Size(90, 21);
            this.cbDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDay.Location = new System.Drawing.Point(208, 200);
            this.cbDay.Size = new System.Drawing.Size(90, 21);
            // 
            // ctrlBACnetCalendarEntry
            // 
            this.Controls.Add(this.rbDate);
            this.Controls.Add(this.rbRange);
            this.Controls.Add(this.rbWeekNDay);
            this.Controls.Add(this.ctrlDate);
            this.Controls.Add(this.ctrlDateTo);
            this.Controls.Add(this.txtWeekNDay);
            this.Controls.Add(this.cbMonth);
            this.Controls.Add(this.cbWeek);
            this.Controls.Add(this.cbDay);
            this.Name = "ctrlBACnetCalendarEntry";
            this.Size = new System.Drawing.Size(312, 256);
            this.ResumeLayout(false);
        }

        #endregion

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            ctrlDate.Enabled = rbDate.Checked || rbRange.Checked;
            ctrlDateTo.Enabled = rbRange.Checked;
            cbMonth.Enabled = cbWeek.Enabled = cbDay.Enabled = rbWeekNDay.Checked;
        }

        /// <summary>
        /// "any" (255) is index 0 of the week-n-day boxes
        /// </summary>
        private static void SelectNumber(ComboBox cb, string s)
        {
            int i = int.Parse(s.Trim());
            // Any other number selects the index equal to it, so "13" selects month item 13. A
            // non-number, or a number past the last item, throws, and ScanPropertyString catches
            // that.
            cb.SelectedIndex = (i == 255) ? 0 : i;
        }

        private static string GetNumber(ComboBox cb)
        {
            // Both index 0 ("any") and no selection (-1) write 255.
            return cb.SelectedIndex <= 0 ? "255" : cb.SelectedIndex.ToString();
        }

        #region interpret / build property string

        protected override bool ScanPropertyString()
        {
            // Empty text, "---", or a control not yet placed on a form leaves the controls as they
            // are and counts as success.
            if (String.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" || ParentForm == null)
                return true;

            string s = DeleteUnusedBrackets(sPropertyString);
            int iOpen = s.IndexOf("(");
            // The tag must come before the first bracket. For "[1] ((a),(b))", iOpen points at
            // "((a),(b))"; the redundant outer pair is stripped, and the values are "(a)" and
            // "(b)". Without a tag, values stays null, no branch matches, and the parse error is
            // shown.
            string[] values = iOpen > 0 ? ScanSequence(DeleteUnusedBrackets(s.Substring(iOpen))) : null;
            string tag = iOpen > 0 ? s.Substring(0, iOpen).Trim() : "";
            try
            {
                if (tag == "[0]" && values.Length >= 1)
                {
                    rbDate.Checked = true;
                    // The single date keeps its brackets and is handed to the date editor whole.
                    ctrlDate.PropertyString = s.Substring(iOpen);
                    return true;
                }
                if (tag == "[1]" && values.Length == 2)
                {
                    rbRange.Checked = true;
                    ctrlDate.PropertyString = values[0];
                    ctrlDateTo.PropertyString = values[1];
                    return true;
                }
                if (tag == "[2]" && values.Length == 3)
                {
                    rbWeekNDay.Checked = true;
                    SelectNumber(cbMonth, values[0]);
                    SelectNumber(cbWeek, values[1]);
                    SelectNumber(cbDay, values[2]);
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Error("ScanPropertyString", ex);
            }
            // Reached for an unknown tag, a wrong number of values, or an exception raised while
            // filling the controls.
            MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_CAL_ENTRY,
                DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        protected override bool BuildPropertyString()
        {
            // Any state other than range or week-n-day writes the "[0]" single-date form.
            if (rbRange.Checked)
                sPropertyString = "[1] (" + ctrlDate.PropertyString + "," + ctrlDateTo.PropertyString + ")";
            else if (rbWeekNDay.Checked)
                sPropertyString = "[2] (" + GetNumber(cbMonth) + "," + GetNumber(cbWeek) + "," + GetNumber(cbDay) + ")";
            else
                sPropertyString = "[0] (" + ctrlDate.PropertyString + ")";
            return true;
        }

        #endregion
    }
}
