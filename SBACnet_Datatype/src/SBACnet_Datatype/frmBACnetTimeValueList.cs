/*
 * Keeps a list view of time/value rows in step with a bracketed list string. ScanPropertyString
 * strips extra leading brackets and feeds each element to AddToList, which stores the
 * "(time,value)" text in the row's Tag. BuildPropertyString joins only those Tags, so the Tag, not
 * the visible columns, is what gets saved. Add and Edit open a frmBACnetTimeValue for one row with
 * this form's TypeAny, and a double-click on a row acts as Edit. OK rebuilds sProperty and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits a list of BACnetTimeValue "((hh:mm:ss.hh,value),...)". The weekly schedule hands in
    /// a day's list without its outer brackets; both forms are read. The result always has the
    /// outer brackets; an empty list gives "".
    /// </summary>
    public class frmBACnetTimeValueList : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetTimeValueList));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_Time;
        private System.Windows.Forms.ColumnHeader ch_Value;

        public frmBACnetTimeValueList()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Time = new System.Windows.Forms.ColumnHeader();
            this.ch_Value = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ch_Time, this.ch_Value });
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.HideSelection = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(272, 200);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.bu_Edit_Click);
            this.ch_Time.Text = "Time";
            this.ch_Time.Width = 120;
            this.ch_Value.Text = "Value";
            this.ch_Value.Width = 140;
            // 
            // bu_Add, bu_Edit, bu_Del
            // 
            this.bu_Add.Location = new System.Drawing.Point(288, 8);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            this.bu_Edit.Location = new System.Drawing.Point(288, 40);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            this.bu_Del.Location = new System.Drawing.Point(288, 72);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 216);
            this.pa_Seperator_001.Size = new System.Drawing.Size(356, 4);
            // 
            // bu_OK, bu_Cancel
            // 
            this.bu_OK.Location = new System.Drawing.Point(208, 232);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(288, 232);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmBACnetTimeValueList
            // 
            this.ClientSize = new System.Drawing.Size(370, 263);
            this.Controls.Add(this.lv_List);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Edit);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetTimeValueList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetTimeValueList";
            this.Load += new System.EventHandler(this.frmBACnetTimeValueList_Load);
            this.ResumeLayout(false);
        }

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // A string that fails CheckBracketConsistency is rejected before any row is added, so
            // the list stays empty.
            if (!CheckBracketConsistency(sProperty))
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_TIME_STRING, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // down to one leading bracket: "(08:00:00.00,1),(17:00:00.00,0)"
            string s = sProperty.Trim();
            // Each pass strips one outer pair until one leading bracket is left.
            // "((08:00:00.00,1),(17:00:00.00,0))" is cut to the form shown above, and a day list
            // handed in without outer brackets is left as it is. The length test ends the loop if
            // stripping removes nothing.
            while (GetNumberOfStartingOpenBrackets(s) > 1)
            {
                string s2 = DeleteOuterBrackets(s);
                if (s2.Length >= s.Length)
                    break;
                s = s2;
            }
            // Nothing left after stripping counts as an empty list, not an error.
            if (s.Length == 0)
                return true;
            // Elements that do not split into exactly two fields are skipped by AddToList without
            // a message.
            foreach (string item in ScanSequence(s))
                AddToList(item);
            return true;
        }

        /// <summary>
        /// adds one "(time,value)" row; the row keeps the text as its Tag
        /// </summary>
        private void AddToList(string str)
        {
            string[] values = ScanSequence(DeleteUnusedBrackets(str));
            if (values == null || values.Length != 2)
                return;
            ListViewItem lvi = lv_List.Items.Add(values[0]);
            lvi.SubItems.Add(values[1]);
            // Rebuilding the Tag from the two fields gives every row the same "(time,value)" form
            // for BuildPropertyString to join.
            lvi.Tag = "(" + values[0] + "," + values[1] + ")";
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            List<string> items = new List<string>();
            foreach (ListViewItem lvi in lv_List.Items)
                items.Add((string)lvi.Tag);
            // Example: rows "(08:00:00.00,1)" and "(17:00:00.00,0)" give
            // "((08:00:00.00,1),(17:00:00.00,0))". No rows give "" rather than "()".
            sProperty = items.Count == 0 ? "" : "(" + string.Join(",", items.ToArray()) + ")";
            return true;
        }

        private void bu_Add_Click(object sender, EventArgs e)
        {
            frmBACnetTimeValue dlg = new frmBACnetTimeValue();
            // Passing TypeAny on makes the entry dialog offer BinaryPV choices and rewrite Real
            // decimals just as this list expects.
            dlg.TypeAny = TypeAny;
            dlg.SetPropertyString("");
            if (dlg.ShowDialog(this) == DialogResult.OK)
                AddToList(dlg.GetPropertyString());
        }

        private void bu_Edit_Click(object sender, EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0)
                return;
            ListViewItem lvi = lv_List.SelectedItems[0];
            frmBACnetTimeValue dlg = new frmBACnetTimeValue();
            dlg.TypeAny = TypeAny;
            dlg.SetPropertyString((string)lvi.Tag);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The edited text is split again to refresh both columns. If it no longer has two
                // fields, the row keeps its old text and Tag.
                string[] values = ScanSequence(DeleteUnusedBrackets(dlg.GetPropertyString()));
                if (values != null && values.Length == 2)
                {
                    lvi.Text = values[0];
                    lvi.SubItems[1].Text = values[1];
                    lvi.Tag = dlg.GetPropertyString();
                }
            }
        }

        private void bu_Del_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in lv_List.SelectedItems)
                lv_List.Items.Remove(lvi);
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetTimeValueList_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Scan exceptions are logged and the dialog still opens with the rows added so
                // far.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetTimeValueList_Load", ex);
            }
        }
    }
}
