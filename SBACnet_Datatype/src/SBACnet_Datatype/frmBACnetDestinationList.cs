/*
 * Edits a list of destinations held as one bracketed property string. On load the string is split
 * into seven-field sequences, and each sequence becomes one list row whose Tag keeps that entry's
 * bracketed text. Add and Edit open a single-destination dialog and turn its result into a row,
 * while Delete and cut remove rows. Copy and paste move the Tags as comma-joined text through the
 * same parser. On OK the Tags of all rows are joined, in list order, back into one property
 * string; the column text is never read back, so the Tags are the only state carried from load to
 * OK.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SBACnet_Datatype.Strings;

#endregion usings

namespace SBACnet_Datatype
{
    /// <summary>
    ///     Dialog list of BACnetDestination
    /// </summary>
    public class frmBACnetDestinationList : DatatypeBaseForm
    {
        /// <summary>
        ///     Logger for log messages
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     helper class for manny copy and paste functionality
        /// </summary>
        private readonly ListViewCopyPasteManager _copyPaster;

        #region Control Declaration

        #region Button

        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        private Button bu_Edit;
        private Button bu_Add;
        private Button bu_Del;
        /// <summary>
        /// Each row shows the seven fields of one destination, and its Tag holds the text that
        /// BuildPropertyString writes back.
        /// </summary>
        private ListView lv_List;

        #endregion Controll Declaration

        private ImageList ilButtonPic;

        #endregion Button

        private ColumnHeader ch_daysofweek;
        private ColumnHeader ch_fromTime;
        private ColumnHeader ch_toTime;
        private ColumnHeader ch_recipient;
        private ColumnHeader ch_procID;
        private ColumnHeader ch_iConfNotif;
        private ColumnHeader ch_trans;
        /// <summary>
        /// Owns the image list and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Default

        /// <summary>
        ///     Check the property string for given datatype
        /// </summary>
        /// <returns></returns>
        protected override bool ScanPropertyString()
        {
            // An empty string or the "---" placeholder yields an empty list and still counts as
            // success.
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                // set default with normal values
                sProperty = "";
                return true;
            }
            else
            {
                // If nothing is left once the outermost brackets are removed, the list is also
                // empty.
                sProperty = DeleteOuterBrackets(sProperty);
                if (string.IsNullOrEmpty(sProperty))
                {
                    // set default with normal values
                    sProperty = "";
                    return true;
                }
                else
                {
                    List<string[]> destinations = ParseToDestinations(sProperty, this, false);

                    foreach (string[] s in destinations)
                    {
                        // Field 1 becomes the row text and fields 2 to 7 become the subitems;
                        // index 0, the whole bracketed entry, goes to the Tag for rebuilding.
                        ListViewItem item = lv_List.Items.Add(s[1]);
                        item.SubItems.Add(s[2]);
                        item.SubItems.Add(s[3]);
                        item.SubItems.Add(s[4]);
                        item.SubItems.Add(s[5]);
                        item.SubItems.Add(s[6]);
                        item.SubItems.Add(s[7]);

                        item.Tag = s[0];
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// Returns null when the text is empty or its brackets don't balance. Otherwise it returns
        /// a list, possibly empty, of eight-string arrays: the entry wrapped in brackets, then its
        /// seven fields. Entries that don't split into exactly seven fields are dropped without
        /// notice.
        /// </summary>
        internal static List<string[]> ParseToDestinations(string sProperty, DatatypeBaseForm form, bool silent)
        {
            List<string[]> lDest = new List<string[]>();

            if (!string.IsNullOrEmpty(sProperty) && form.CheckBracketConsistency(sProperty))
            {
                // Removes outer bracket levels until no more than three open brackets lead the
                // text, so the top-level ScanSequence sees the list of destinations; the loop
                // stops as soon as stripping no longer shortens the string.
                while (form.GetNumberOfStartingOpenBrackets(sProperty) > 3)
                {
                    var tmp = form.DeleteOuterBrackets(sProperty);
                    if (sProperty.Length > tmp.Length)
                        sProperty = tmp;
                    else
                        break;
                }

                {
                    string[] singleSequences = form.ScanSequence(sProperty);
                    if (singleSequences != null)
                    {
                        foreach (string s in singleSequences)
                        {
                            string str = form.DeleteUnusedBrackets(s);
                            if (!string.IsNullOrEmpty(str))
                            {
                                string[] sequence = form.ScanSequence(str);
                                if (sequence != null &&
                                    sequence.Length == 7)
                                {
                                    List<string> entry = new List<string>();
                                    // The entry is re-wrapped in exactly one pair of brackets so
                                    // the Tag can be emitted directly as a list element.
                                    entry.Add(string.Format("({0})", str));
                                    entry.Add(sequence[0]);
                                    entry.Add(sequence[1]);
                                    entry.Add(sequence[2]);
                                    entry.Add(sequence[3]);
                                    entry.Add(sequence[4]);
                                    entry.Add(sequence[5]);
                                    entry.Add(sequence[6]);

                                    lDest.Add(entry.ToArray());
                                }
                            }
                        }
                    }
                }
            }
            else
                lDest = null;

            return lDest;
        }

        /// <summary>
        ///     adding string to destination list
        /// </summary>
        private void AddToList(string str)
        {
            // The dialog result is accepted only if it cleans to non-empty text with exactly seven
            // fields; otherwise no row is added. Unlike on load, the Tag keeps the raw, uncleaned
            // dialog text.
            string tmp = DeleteUnusedBrackets(str);
            if (tmp == null || string.Compare(tmp, "") == 0)
                return;

            string[] helper = ScanSequence(tmp);
            if (helper == null || helper.Length != 7)
                return;


            ListViewItem item = lv_List.Items.Add(helper[0]);

            if (item != null)
            {
                item.SubItems.Add(helper[1]);
                item.SubItems.Add(helper[2]);
                item.SubItems.Add(helper[3]);
                item.SubItems.Add(helper[4]);
                item.SubItems.Add(helper[5]);
                item.SubItems.Add(helper[6]);

                item.Tag = str;
            }
        }

        /// <summary>
        ///     Build the property string for given dialog data
        /// </summary>
        /// <returns></returns>
        protected override bool BuildPropertyString()
        {
            // If no property string was set, nothing is built.
            if (sProperty == null)
                return false;

            //reset the property string
            sProperty = "(";
            // Each Tag is appended as it is; for example, Tags "(a)" and "(b)" give "((a),(b))",
            // and an empty list gives "()".
            foreach (ListViewItem item in lv_List.Items)
            {
                sProperty += (string) item.Tag + ",";
            }

            if (sProperty != "" && sProperty[sProperty.Length - 1] == ',')
                sProperty = sProperty.Remove(sProperty.Length - 1, 1);

            sProperty += ")";

            return true;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public frmBACnetDestinationList()
        {
            InitializeComponent();
            ToFlatStyle(Controls);

            _copyPaster = new ListViewCopyPasteManager(lv_List);
            _copyPaster.CopyPaste += _copyPaster_CopyPaste;
        }

        #endregion Default

        #region Default_Controll

        /// <summary>
        ///     Clean up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) //Clean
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
        ///     checks the property string and fill dialog if nessary
        /// </summary>
        private void frmBACnetDestinationList_Load(object sender, EventArgs e)
        {
            // set default button
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // A failure while filling the list is logged and OK is disabled, which leaves Cancel
            // as the way out and keeps BuildPropertyString from running on a partial list.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetDestinationList_Load", ex);
                bu_OK.Enabled = false;
            }
        }

        /// <summary>
        ///     set the result of dialog on ok of dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bu_OK_Click(object sender, EventArgs e)
        {
            // The return value is ignored. Setting DialogResult here is what closes the dialog,
            // because bu_OK has no DialogResult of its own.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        #endregion Default_Controll

        #region Normal_Controll

        private void bu_Add_Click(object sender, EventArgs e)
        {
            frmBACnetDestination dlg = new frmBACnetDestination();
            dlg.SetPropertyString("");

            // Only an OK result is passed on, and AddToList discards text that doesn't yield seven
            // fields.
            if (dlg.ShowDialog(this) == DialogResult.OK) //Dialog show and give back ok
            {
                AddToList(dlg.GetPropertyString());
            }
        }

        private void bu_Edit_Click(object sender, EventArgs e)
        {
            // Only the first selected row is edited.
            if (lv_List.SelectedItems.Count == 0)
                return;

            frmBACnetDestination dlg = new frmBACnetDestination();
            // The row's Tag, not its column text, seeds the dialog.
            dlg.SetPropertyString((string) lv_List.SelectedItems[0].Tag);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // update
                var tmp = dlg.GetPropertyString();
                string str = DeleteUnusedBrackets(tmp);
                // A result that is empty after cleanup removes the row instead of updating it.
                if (str != null && string.Compare(str, "") != 0)
                {
                    string[] sequence = ScanSequence(str);
                    // A result without exactly seven fields is ignored, as six subitems are written
                    // below; the row must already have seven columns.
                    if (sequence == null || sequence.Length != 7)
                        return;

                    ListViewItem item = lv_List.SelectedItems[0];
                    if (item != null)
                    {
                        item.Text = sequence[0];
                        // The raw dialog text becomes the Tag, as in AddToList.
                        item.Tag = tmp;
                        // SubItems[0] is the row text, so fields 1 to 6 go to SubItems 1 to 6.
                        item.SubItems[1].Text = sequence[1];
                        item.SubItems[2].Text = sequence[2];
                        item.SubItems[3].Text = sequence[3];
                        item.SubItems[4].Text = sequence[4];
                        item.SubItems[5].Text = sequence[5];
                        item.SubItems[6].Text = sequence[6];
                    }
                }
                else
                {
                    // remove
                    ListViewItem item = lv_List.SelectedItems[0];
                    if (item != null)
                        item.Remove();
                }
            }
        }

        private void bu_Del_Click(object sender, EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0)
                return;

            // The confirmation text lists the first column of each selected row, one per line.
            string str = DtStrings.DEL_ELEMENT; //Put command and line in string
            foreach (var o in lv_List.SelectedItems)
            {
                var item = (ListViewItem) o;
                str = str + item.Text + "\n";
            }

            DialogResult result = DialogResult.Yes;
            // The question is asked only when bSimple is set; otherwise result stays Yes and the
            // rows are removed at once.
            if (bSimple)
            {
                result = MessageBox.Show(this, str, DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
            } //Willst du dieses Element wirklich entfernen
            if (result == DialogResult.Yes) //Click on YES
            {
                foreach (var o in lv_List.SelectedItems)
                {
                    var item = (ListViewItem) o;
                    item.Remove();
                }
            }
        }

        #endregion Normal_Controll

        #region Event

        #region Event_Control

        /// <summary>
        ///     Wrap dobleclick to edit
        /// </summary>
        private void lv_List_DoubleClick(object sender, EventArgs e)
        {
            // Editing applies to the first selected row, exactly as with the Edit button.
            bu_Edit_Click(sender, e);
        }

        private void _copyPaster_CopyPaste(object sender, CopyPasteEventArgs e)
        {
            // Events from any other sender, or without arguments, are ignored.
            if (e != null &&
                ReferenceEquals(sender, _copyPaster))
            {
                switch (e.Event)
                {
                    case CopyPasteEvents.copy:

                        // Copy hands the selected Tags to the manager as text in e.Epics.
                        e.Epics = GetSelectedValuesString();

                        break;

                    case CopyPasteEvents.paste:

                        SetInsertString(e.Epics);

                        break;

                    case CopyPasteEvents.cut:

                        RemoveSelectedValues();

                        break;

                    case CopyPasteEvents.canPaste:

                        // canPaste reports whether e.Epics parses into at least one destination,
                        // without changing the list.
                        e.ReturnValue = CheckInsertString(e.Epics);

                        break;
                }
            }
        }

        #endregion Event_Control

        #endregion Event

        /// <summary>
        /// Builds the copy text: each selected Tag is wrapped in one more pair of brackets, and the
        /// results are joined by commas. For example, Tags "(a)" and "(b)" give "((a)),((b))".
        /// Returns "" when nothing is selected or no selected row has a Tag.
        /// </summary>
        private string GetSelectedValuesString()
        {
            string result = "";

            if (lv_List.SelectedItems.Count > 0)
            {
                List<string> strList = new List<string>();

                foreach (int sel in lv_List.SelectedIndices)
                {
                    ListViewItem item = lv_List.Items[sel];

                    if (item != null &&
                        item.Tag != null)
                    {
                        strList.Add(string.Format("({0})", item.Tag));
                    }
                }

                if (strList.Count > 0)
                {
                    result = string.Join(",", strList.ToArray());
                }
            }

            return result;
        }

        private void SetInsertString(string epics)
        {
            List<string[]> vals;
            // Parsed rows are appended after the existing ones, in parse order and with the same
            // layout as on load; text that doesn't parse adds nothing.
            if (CheckInsertString(epics, out vals))
            {
                if (vals != null)
                {
                    foreach (string[] s in vals)
                    {
                        ListViewItem item = lv_List.Items.Add(s[1]);

                        if (item != null)
                        {
                            item.Tag = s[0];
                            item.SubItems.Add(s[2]);
                            item.SubItems.Add(s[3]);
                            item.SubItems.Add(s[4]);
                            item.SubItems.Add(s[5]);
                            item.SubItems.Add(s[6]);
                            item.SubItems.Add(s[7]);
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
        /// Returns true only when epics is non-empty and parses into at least one destination, in
        /// which case vals holds them; otherwise vals is null. The second assignment replaces the
        /// first result, but the two agree, because CreateDestinations sets the list to null
        /// whenever it returns false.
        /// </summary>
        private bool CheckInsertString(string epics, out List<string[]> vals)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(epics))
            {
                result = CreateDestinations(epics, out vals);
                result = vals != null;
            }
            else
                vals = null;

            return result;
        }

        private bool CreateDestinations(string epics, out List<string[]> stringList)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(epics))
            {
                // Unparsable text (a null list) and text with no seven-field entries (an empty
                // list) both count as failure and give a null list.
                stringList = ParseToDestinations(epics, this, true);
                result = stringList != null && stringList.Count > 0;

                if (!result)
                    stringList = null;
            }
            else
                stringList = null;

            return result;
        }

        private void RemoveSelectedValues()
        {
            // Selected rows are collected first and removed afterwards, so Items isn't changed
            // while it is being enumerated.
            List<ListViewItem> selVals = new List<ListViewItem>();

            foreach (object o in lv_List.Items)
            {
                var item = (ListViewItem) o;

                if (item.Selected)
                {
                    selVals.Add(item);
                }
            }

            foreach (var item in selVals)
            {
                lv_List.Items.Remove(item);
            }
        }

        #region Vom Computer generierter Code

        /// <summary>
        /// The column order matches the field order of each parsed destination: field 0 appears
        /// under the first column and field 6 under the last. bu_Cancel closes with Cancel without
        /// building, while bu_OK relies on its click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBACnetDestinationList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_daysofweek = new System.Windows.Forms.ColumnHeader();
            this.ch_fromTime = new System.Windows.Forms.ColumnHeader();
            this.ch_toTime = new System.Windows.Forms.ColumnHeader();
            this.ch_recipient = new System.Windows.Forms.ColumnHeader();
            this.ch_procID = new System.Windows.Forms.ColumnHeader();
            this.ch_iConfNotif = new System.Windows.Forms.ColumnHeader();
            this.ch_trans = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.ilButtonPic = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_daysofweek,
            this.ch_fromTime,
            this.ch_toTime,
            this.ch_recipient,
            this.ch_procID,
            this.ch_iConfNotif,
            this.ch_trans});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(656, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.UseCompatibleStateImageBehavior = false;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_daysofweek
            // 
            this.ch_daysofweek.Text = "Days of Week";
            this.ch_daysofweek.Width = 102;
            // 
            // ch_fromTime
            // 
            this.ch_fromTime.Text = "from-Time";
            this.ch_fromTime.Width = 97;
            // 
            // ch_toTime
            // 
            this.ch_toTime.Text = "to-Time";
            this.ch_toTime.Width = 87;
            // 
            // ch_recipient
            // 
            this.ch_recipient.Text = "Recipient";
            this.ch_recipient.Width = 111;
            // 
            // ch_procID
            // 
            this.ch_procID.Text = "Process ID";
            this.ch_procID.Width = 68;
            // 
            // ch_iConfNotif
            // 
            this.ch_iConfNotif.Text = "Conf. Notifications";
            this.ch_iConfNotif.Width = 106;
            // 
            // ch_trans
            // 
            this.ch_trans.Text = "Transitions";
            this.ch_trans.Width = 69;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(589, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(509, 248);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 232);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(660, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.ilButtonPic;
            this.bu_Edit.Location = new System.Drawing.Point(104, 193);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 37;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // ilButtonPic
            // 
            this.ilButtonPic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPic.ImageStream")));
            this.ilButtonPic.TransparentColor = System.Drawing.Color.Aqua;
            this.ilButtonPic.Images.SetKeyName(0, "");
            this.ilButtonPic.Images.SetKeyName(1, "");
            this.ilButtonPic.Images.SetKeyName(2, "");
            this.ilButtonPic.Images.SetKeyName(3, "");
            this.ilButtonPic.Images.SetKeyName(4, "");
            this.ilButtonPic.Images.SetKeyName(5, "");
            this.ilButtonPic.Images.SetKeyName(6, "");
            this.ilButtonPic.Images.SetKeyName(7, "");
            this.ilButtonPic.Images.SetKeyName(8, "");
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.ilButtonPic;
            this.bu_Add.Location = new System.Drawing.Point(8, 193);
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
            this.bu_Del.Location = new System.Drawing.Point(200, 193);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 38;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // frmBACnetDestinationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(674, 278);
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
            this.Name = "frmBACnetDestinationList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetDestination";
            this.Load += new System.EventHandler(this.frmBACnetDestinationList_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
