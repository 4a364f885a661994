/*
 * Edits a list of tagged property states; each row shows a state name and a value, and its "[n]
 * value" text is kept in the Tag. The constructor fills cbState from BACnetPropertyStates.states
 * and selects the first entry, which loads cbValue from GetValues for that choice's type. Add and
 * ScanPropertyString both go through AddToList, which refuses numbers that
 * BACnetPropertyStates.GetState does not know. BuildPropertyString joins the Tags. There is no
 * edit: a row is changed by deleting it and adding it again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits the list of property states of a change-of-state event parameter: "([1] active,[8] offnormal)".
    /// Each entry is "[n] value", n being the BACnetPropertyStates choice; its value is chosen from
    /// the table of that choice (or typed, for unsigned values).
    /// </summary>
    public class frmEVPPropertyStateList : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmEVPPropertyStateList));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_State;
        private System.Windows.Forms.ColumnHeader ch_Value;
        private System.Windows.Forms.ComboBox cbState;
        private System.Windows.Forms.ComboBox cbValue;

        public frmEVPPropertyStateList()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
            // The items are the ObjectPropertyType objects themselves, so the handlers can cast
            // SelectedItem back and read its type.
            foreach (ObjectPropertyType state in BACnetPropertyStates.states)
                cbState.Items.Add(state);
            // Selecting index 0 raises SelectedIndexChanged, so cbValue already holds the first
            // choice's values when the form opens.
            cbState.SelectedIndex = 0;
        }

        /// <summary>
        /// the value table of a property state choice; null for unsigned-value (typed in)
        /// </summary>
        private static ObjectPropertyType[] GetValues(int state)
        {
            // The number is the chosen state's type, the same number AddToList writes as "[n]".
            // Example: 1 gives the BinaryPV names, as in "[1] active". Numbers outside 0 to 10 get
            // null and their value is typed in.
            switch (state)
            {
                case 0: return BACnetBoolean.Boolean;
                case 1: return BACnetBinaryPV.Binary;
                case 2: return BACnetEventTypes.EventTypes;
                case 3: return BACnetPolarity.Polarity;
                case 4: return BACnetProgramRequest.Request;
                case 5: return BACnetProgramState.State;
                case 6: return BACnetProgramError.Error;
                case 7: return BACnetReliability.Reliability;
                case 8: return BACnetEventState.State;
                case 9: return BACnetDeviceStatus.Status;
                case 10: return BACnetEngineeringUnits.Units;
                default: return null;
            }
        }

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_State = new System.Windows.Forms.ColumnHeader();
            this.ch_Value = new System.Windows.Forms.ColumnHeader();
            this.cbState = new System.Windows.Forms.ComboBox();
            this.cbValue = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ch_State, this.ch_Value });
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.HideSelection = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(272, 176);
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.ch_State.Text = "State";
            this.ch_State.Width = 120;
            this.ch_Value.Text = "Value";
            this.ch_Value.Width = 140;
            // 
            // cbState, cbValue
            // 
            this.cbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbState.Location = new System.Drawing.Point(8, 192);
            this.cbState.Name = "cbState";
            this.cbState.Size = new System.Drawing.Size(132, 21);
            this.cbState.SelectedIndexChanged += new System.EventHandler(this.cbState_SelectedIndexChanged);
            this.cbValue.Location = new System.Drawing.Point(148, 192);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(132, 21);
            // 
            // bu_Add, bu_Del
            // 
            this.bu_Add.Location = new System.Drawing.Point(288, 190);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            this.bu_Del.Location = new System.Drawing.Point(288, 8);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // pa_Seperator_001, bu_OK, bu_Cancel
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 220);
            this.pa_Seperator_001.Size = new System.Drawing.Size(356, 4);
            this.bu_OK.Location = new System.Drawing.Point(208, 232);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(288, 232);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Text = "Cancel";
            // 
            // frmEVPPropertyStateList
            // 
            this.ClientSize = new System.Drawing.Size(370, 263);
            this.Controls.Add(this.lv_List);
            this.Controls.Add(this.cbState);
            this.Controls.Add(this.cbValue);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEVPPropertyStateList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetPropertyStates";
            this.Load += new System.EventHandler(this.frmEVPPropertyStateList_Load);
            this.ResumeLayout(false);
        }

        private void cbState_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbValue.Items.Clear();
            ObjectPropertyType[] values = GetValues(((ObjectPropertyType)cbState.SelectedItem).type);
            if (values != null)
            {
                foreach (ObjectPropertyType value in values)
                    cbValue.Items.Add(value.name);
            }
            // The first table entry is preselected. A choice with no table starts with "0" for the
            // user to overwrite.
            cbValue.Text = cbValue.Items.Count > 0 ? (string)cbValue.Items[0] : "0";
        }

        /// <summary>
        /// adds one "[n] value" row; a row whose tag is no property state is not added
        /// </summary>
        private bool AddToList(int state, string value)
        {
            // Looking the number up again also yields the name for the State column. An unknown
            // number adds no row and returns false.
            ObjectPropertyType found = BACnetPropertyStates.GetState(state);
            if (found == null)
                return false;
            ListViewItem lvi = lv_List.Items.Add(found.name);
            lvi.SubItems.Add(value);
            // Example: state 8 and "offnormal" give the Tag "[8] offnormal", which
            // BuildPropertyString joins as written.
            lvi.Tag = "[" + state + "] " + value;
            return true;
        }

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // Each element is split at its first ']'. Example: "[1] active" gives state 1 and the
            // value "active".
            foreach (string item in ScanSequence(DeleteUnusedBrackets(sProperty)))
            {
                string s = DeleteUnusedBrackets(item);
                int iEnd = s.IndexOf(']');
                int state;
                // StartsWith is tested first, so iEnd is at least 1 and the Substring length
                // cannot go negative. "[]" yields an empty number and fails TryParse.
                if (!s.StartsWith("[") || iEnd < 0 || !int.TryParse(s.Substring(1, iEnd - 1), out state)
                    || !AddToList(state, s.Substring(iEnd + 1).Trim()))
                {
                    // The scan stops at the first bad entry and keeps the rows added before it.
                    // The failure is only logged; no message box is shown.
                    log.ErrorFormat("no property state: {0}", item);
                    return false;
                }
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            List<string> items = new List<string>();
            foreach (ListViewItem lvi in lv_List.Items)
                items.Add((string)lvi.Tag);
            // Unlike the time/value list, an empty list here gives "()" rather than "".
            sProperty = "(" + string.Join(",", items.ToArray()) + ")";
            return true;
        }

        private void bu_Add_Click(object sender, EventArgs e)
        {
            // A blank value is ignored. Otherwise the value is taken as typed and not checked
            // against the choice's table.
            if (cbValue.Text.Trim() != "")
                AddToList(((ObjectPropertyType)cbState.SelectedItem).type, cbValue.Text.Trim());
        }

        private void bu_Del_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in lv_List.SelectedItems)
                lv_List.Items.Remove(lvi);
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            // The rebuilt Tags are in sProperty before DialogResult = OK closes the dialog.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmEVPPropertyStateList_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmEVPPropertyStateList_Load", ex);
            }
        }
    }
}
