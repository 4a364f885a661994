/*
 * A dialog for editing a list of calendar entries that the inherited sProperty holds as one
 * bracketed text value. On load, ScanPropertyString strips the outer brackets and ParseToDates
 * splits the rest into rows. Each row keeps the raw entry text in its Tag, a type label in the
 * first column and the argument text in the second. Add and Edit run frmBACnetCalendarEntry for
 * one entry at a time. OK joins all Tags back into sProperty. Copy, cut and paste come through a
 * ListViewCopyPasteManager and reuse ParseToDates to check pasted text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using SBACnet_Datatype;
using SBACnet_Datatype.Strings;

using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Editor for a list of calendar entries; the list view rows are the working state between load
    /// and OK.
    /// </summary>
    public class frmBACnetCalendarList : SBACnet_Datatype.DatatypeBaseForm
    {
        /// <summary>
        /// Used only to record exceptions thrown while the loaded value is parsed.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region < members >

        /// <summary>
        /// Bound to lv_List; raises CopyPaste events that _copyPaster_CopyPaste answers.
        /// </summary>
        private ListViewCopyPasteManager _copyPaster;

        #endregion

        #region < ctr >

        public frmBACnetCalendarList()
        {
            InitializeComponent();
            //the___only___correct___place___to___set___the___flatstyle OF !!!THE!!! CANCEL BUTTON
            ToFlatStyle(Controls);

            // Created after InitializeComponent because lv_List must already exist to be handed
            // over.
            _copyPaster = new ListViewCopyPasteManager(lv_List);
            _copyPaster.CopyPaste += _copyPaster_CopyPaste;
        }

        #endregion

        #region < BaseForm members >

        /// <summary>
        /// Null, empty or "---" means an empty list. Otherwise one bracket layer is removed and
        /// each parsed entry becomes a row. Returns true in every case; if ParseToDates returns
        /// null, no rows are added and no error is reported.
        /// </summary>
        override  protected  bool  ScanPropertyString ()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // Cut the brackets that include the everything
            sProperty = DeleteOuterBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return (true);
            }

            List<string[]> stringList = ParseToDates(sProperty, this, false);
            if (stringList != null)
            {
                ListViewItem lvi;
                foreach (string[] val in stringList)
                {
                    // val[1] is the type label, val[2] the argument text and val[0] the raw entry
                    // that BuildPropertyString later writes back.
                    lvi = lv_List.Items.Add(val[1]);
                    if (lvi != null)
                    {
                        lvi.SubItems.Add(val[2]);
                        lvi.Tag = val[0];
                    }
                }
            }
            
            return (true);
        }

        /// <summary>
        /// Static, with the form passed in, so the bracket helpers of any DatatypeBaseForm can be
        /// used. Returns one {raw entry, type label, argument} array per element, an empty list
        /// when nothing is found, or null when the text cannot be parsed.
        /// </summary>
        internal static List<string[]> ParseToDates(string sProperty, DatatypeBaseForm form, bool silent)
        {
            List<string[]> stringList = new List<string[]>();
            string sHelpProp = sProperty;
            bool bCorrect = true;
            // Peels outer bracket layers until at most two opening brackets remain at the start.
            // If a peel does not shorten the text, the loop would never end, so the whole parse
            // fails with null.
            while (form.GetNumberOfStartingOpenBrackets(sHelpProp) > 2)
            {
                string sHelpProp2 = form.DeleteOuterBrackets(sHelpProp);
                if (sHelpProp2.Length < sHelpProp.Length)
                {
                    sHelpProp = sHelpProp2;
                }
                else
                {
                    bCorrect = false;
                    stringList = null;
                    break;
                }
            }

            sProperty = sHelpProp;
            if (bCorrect && !string.IsNullOrEmpty(sProperty))
            {
                // If ScanSequence returns null, the result stays an empty list rather than null.
                string[] props = form.ScanSequence(sProperty);

                if (props != null)
                {
                    foreach (string prop in props)
                    {
                        string sProperty2 = form.DeleteUnusedBrackets(prop);
                        if (!string.IsNullOrEmpty(sProperty2))
                        {
                            // One element without "(" rejects the whole input, including the rows
                            // already collected.
                            if (sProperty2.IndexOf("(") < 0)
                            {
                                stringList = null;
                                break;
                            }
                            // The tag is the text before the first "("; the argument is the rest
                            // after DeleteUnusedBrackets. For "[1](x,y)" the label becomes "Date
                            // Range".
                            string type = sProperty2.Substring(0, sProperty2.IndexOf("("));
                            string subtype = form.DeleteUnusedBrackets(sProperty2.Substring(sProperty2.IndexOf("(")));
                            type = type.Trim();
                            // Only tags [0], [1] and [2] get readable labels; any other tag is
                            // shown as it stands.
                            switch (type)
                            {
                                case "[0]":
                                    type = "Date";
                                    break;
                                case "[1]":
                                    type = "Date Range";
                                    break;
                                case "[2]":
                                    type = "Week and Day";
                                    break;
                            }
                            List<string> stringVals = new List<string>();
                            // The raw element is stored, not the cleaned one, so the text written
                            // back keeps its own brackets.
                            stringVals.Add(prop);
                            stringVals.Add(type);
                            stringVals.Add(subtype);
                            // The list is not null here, because both paths that set it to null
                            // leave the loop or skip it.
                            stringList.Add(stringVals.ToArray());
                        }
                    }
                }
            }

            return stringList;
        }

        /// <summary>
        /// Adds one row for an entry returned by the entry dialog. An entry that is empty after
        /// DeleteUnusedBrackets adds nothing.
        /// </summary>
        void AddToList(string str) 
        {
            string sProperty = DeleteUnusedBrackets(str);
            if (sProperty == null || string.Compare(sProperty, "") == 0) return;

            string type    = sProperty.Substring(0, sProperty.IndexOf("("));
            string subtype = DeleteUnusedBrackets(sProperty.Substring(sProperty.IndexOf("(")));

            type = type.Trim();

            switch (type)
            {
                case "[0]":
                    type = "Date";
                    break;
                case "[1]":
                    type = "Date Range";
                    break;
                case "[2]":
                    type = "Week and Day";
                    break;
            }

            ListViewItem  lvi;
            lvi = lv_List.Items.Add(type);
            if (lvi != null)
            {
                lvi.SubItems.Add(subtype);
                // we need it to delete brackets from list later
                lvi.Tag = str;
            }
        }

        
        /// <summary>
        /// Wraps all row Tags, in list order, in one pair of parentheses: tags A and B give
        /// "(A,B)", and no rows gives "()". Returns false only when sProperty is null.
        /// </summary>
        override  protected  bool  BuildPropertyString ()
        {
            if (sProperty == null) return false;
            sProperty = "(";
            foreach (ListViewItem item in  lv_List.Items)
            {
                sProperty += (string) item.Tag +  ",";
            }
            // Drops the comma after the last Tag; with no rows the last character is "(", so
            // nothing is removed.
            if (sProperty != "" &&  sProperty [sProperty.Length-1] == ',')  sProperty= sProperty.Remove (sProperty.Length-1, 1) ;
            sProperty += ")";
            return (true);
        }

        #endregion

        #region FormEvents

        /// <summary>
        /// Parse errors are logged instead of shown, so the dialog still opens with the rows added
        /// before the exception.
        /// </summary>
        private void frmBACnetCalendarList_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;

            try
            {
                ScanPropertyString ();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetCalendarList_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            // The return value is ignored; setting DialogResult closes the modal dialog.
            BuildPropertyString();
            this.DialogResult = DialogResult.OK;
        }

        private void bu_Add_Click(object sender, EventArgs e)
        {
            // A new entry starts from an empty value.
            frmBACnetCalendarEntry objectDialog = new frmBACnetCalendarEntry ();
            objectDialog.SetPropertyString("");

            if (objectDialog.ShowDialog(this) == DialogResult.OK)
            {
                AddToList(objectDialog.GetPropertyString());                
            }
        }

        /// <summary>
        /// Only the first selected row is edited, even when several are selected.
        /// </summary>
        private void bu_Edit_Click(object sender, EventArgs e)
        {
            // is a properry selected to be edited?
            if (lv_List.SelectedItems.Count == 0) return;

            frmBACnetCalendarEntry objectDialog = new frmBACnetCalendarEntry();
            objectDialog.SetPropertyString((string)lv_List.SelectedItems[0].Tag);

            if (objectDialog.ShowDialog(this) == DialogResult.OK)
            {
                string sProp = objectDialog.GetPropertyString();
                string sProperty = DeleteUnusedBrackets(sProp);
                // An entry dialog that returns an empty value deletes the edited row instead of
                // changing it.
                if (sProperty == null || string.Compare (sProperty, "") == 0)
                {
                    ListViewItem lvi = lv_List.SelectedItems[0];
                    if (lvi != null) lvi.Remove();
                    return;
                }
                
                string type = sProperty.Substring(0, sProperty.IndexOf("("));
                string subtype = DeleteUnusedBrackets(sProperty.Substring(sProperty.IndexOf("(")));

                type = type.Trim();

                switch (type)
                {
                    case "[0]":
                        type = "Date";
                        break;
                    case "[1]":
                        type = "Date Range";
                        break;
                    case "[2]":
                        type = "Week and Day";
                        break;
                }

                ListViewItem lvi2 = lv_List.SelectedItems[0];
                if (lvi2 != null)
                {
                    lvi2.Text = type;
                    // The Tag takes the raw dialog output, as AddToList stores it, so
                    // BuildPropertyString writes the new text back.
                    lvi2.Tag = sProp;
                    // Each row was created with one subitem, so index 1 is the Entry column.
                    lvi2.SubItems[1].Text = subtype;
                }                
            }
        }

        private void bu_Del_Click(object sender, EventArgs e)
        {
            // is a properry selected to be deleted?
            if (lv_List.SelectedItems.Count == 0) return;

            // The prompt lists the first-column text of every selected row, one per line.
            string msg = DtStrings.DEL_ELEMENT;

            foreach (var item in lv_List.SelectedItems)
            {
                ListViewItem lvi = (ListViewItem)item;
                msg += lvi.Text + "\n";
            }

            DialogResult result = DialogResult.Yes;
            // The confirmation box is shown only when bSimple is set; otherwise selected rows are
            // deleted without asking.
            if (bSimple)
            {
                result = MessageBox.Show(
                    this,
                    msg,
                    DtStrings.WARNING_HEAD,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
            }
            if (result == DialogResult.Yes)
            {
                foreach (var item in lv_List.SelectedItems)
                {
                    ListViewItem lsv = (ListViewItem)item;
                    lsv.Remove();
                }
            }
        }

        /// <summary>
        /// Double-clicking a row behaves exactly like the Edit button.
        /// </summary>
        private void lv_List_DoubleClick(object sender, EventArgs e)
        {
            bu_Edit_Click(sender, e);
        }

        #endregion

        #region < copy paste support >

        /// <summary>
        /// Handles only events from this form's own manager. Copy fills e.Epics, paste appends
        /// rows, cut removes the selected rows, and canPaste reports whether e.Epics would parse.
        /// </summary>
        void _copyPaster_CopyPaste(object sender, CopyPasteEventArgs e)
        {
            if (e != null && object.ReferenceEquals(sender, _copyPaster))
            {
                switch (e.Event)
                {
                    case CopyPasteEvents.copy:
                        e.Epics = GetSelectedValuesString();
                        break;
                    case CopyPasteEvents.paste:
                        SetInsertString(e.Epics);
                        break;
                    case CopyPasteEvents.cut:
                        RemoveSelectedValues();
                        break;
                    case CopyPasteEvents.canPaste:
                        e.ReturnValue = CheckInsertString(e.Epics);
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps each selected row's Tag in parentheses and joins them with commas: tags A and B
        /// give "(A),(B)". Rows without a Tag are skipped; no selection gives "".
        /// </summary>
        private string GetSelectedValuesString()
        {
            string copyString = "";
            List<string> vals = new List<string>();
            foreach (int index in lv_List.SelectedIndices)
            {
                ListViewItem cur_property_lvi = lv_List.Items[index];
                if (cur_property_lvi != null && cur_property_lvi.Tag != null)
                {
                    vals.Add(string.Format("({0})", cur_property_lvi.Tag));
                }
            }
            if (vals.Count > 0)
            {
                copyString = string.Join(",", vals.ToArray());
            }
            return copyString;
        }

        /// <summary>
        /// Pasted rows are appended at the end of the list, in the order they were parsed;
        /// duplicates are not checked.
        /// </summary>
        private void SetInsertString(string epics)
        {
            List<string[]> stringList;
            if (CheckInsertString(epics, out stringList))
            {
                if (stringList != null)
                {
                    ListViewItem lvi;
                    foreach (string[] val in stringList)
                    {
                        lvi = lv_List.Items.Add(val[1]);
                        if (lvi != null)
                        {
                            lvi.Tag = val[0];
                            lvi.SubItems.Add(val[2]);
                        }
                    }
                }
            }
        }

        private bool CheckInsertString(string epics)
        {
            List<string[]> stringList;
            return CheckInsertString(epics, out stringList);
        }

        /// <summary>
        /// Returns true only when the text yields at least one row, because CreateDates sets the
        /// list to null when it finds none. The result of CreateDates is replaced by this null
        /// test, and null or empty text gives false with a null list.
        /// </summary>
        private bool CheckInsertString(string epics, out List<string[]> vals)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(epics))
            {
                ret = CreateDates(epics, out vals);
                ret = (vals != null);
            }
            else vals = null;
            return ret;
        }

        /// <summary>
        /// Parses with silent set to true and treats an empty result the same as a failed one.
        /// </summary>
        private bool CreateDates(string epics, out List<string[]> stringList)
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(epics))
            {
                stringList = ParseToDates(epics, this, true);
                ret = (stringList != null && stringList.Count > 0);
                if (!ret) stringList = null;
            }
            else stringList = null;

            return ret;
        }

        /// <summary>
        /// Selected rows are collected first and removed afterwards, so Items is not changed while
        /// it is being enumerated.
        /// </summary>
        private void RemoveSelectedValues()
        {
            List<ListViewItem> items_to_remove = new List<ListViewItem>();
            ListViewItem lvi;
            foreach (var i in lv_List.Items)
            {
                lvi = (ListViewItem)i;
                if (lvi.Selected)
                {
                    items_to_remove.Add(lvi);
                }

            }

            foreach (var i2 in items_to_remove )
            {
                lvi = i2;
                lv_List.Items.Remove(lvi);
            }
        }

        #endregion< copy paste support /


        #region Windows Form Designer generated code

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        /// <summary>
        /// Two detail columns: the type label (ch_Type) and the entry argument text (ch_Entry).
        /// </summary>
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ImageList ilButtonPic;
        private System.Windows.Forms.ColumnHeader ch_Type;
        private System.Windows.Forms.ColumnHeader ch_Entry;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetCalendarList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Type = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.ilButtonPic = new System.Windows.Forms.ImageList(this.components);
            this.ch_Entry = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Type,
            this.ch_Entry});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point( 8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(320, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Type
            // 
            this.ch_Type.Text = "Type";
            this.ch_Type.Width = 102;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point( 256, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point( 176, 248);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point( 8, 232);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.ilButtonPic;
            this.bu_Edit.Location = new System.Drawing.Point( 104, 193);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 37;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.ilButtonPic;
            this.bu_Add.Location = new System.Drawing.Point( 8, 193);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Size = new System.Drawing.Size(89, 25);
            this.bu_Add.TabIndex = 36;
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            // 
            // bu_Del
            // 
            this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Del.ImageIndex = 2;
            this.bu_Del.ImageList = this.ilButtonPic;
            this.bu_Del.Location = new System.Drawing.Point( 200, 193);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 38;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // ilButtonPic
            // 
            this.ilButtonPic.ImageSize = new System.Drawing.Size(15, 15);
            this.ilButtonPic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPic.ImageStream")));
            this.ilButtonPic.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // ch_Entry
            // 
            this.ch_Entry.Text = "Entry";
            this.ch_Entry.Width = 201;
            // 
            // frmBACnetCalendarList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(338, 278);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.lv_List);
            this.Controls.Add(this.bu_Edit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetCalendarList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Array of BACnetCalendarEntry";
            this.Load += new System.EventHandler(this.frmBACnetCalendarList_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// required overload for dtor
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components, such as the button image list in the container, are released
            // only on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
