/*
 * Edits a list of COV subscription entries that is held as one bracketed text string in sProperty.
 * On load, ScanPropertyString splits that string into entries, and AddToList turns each entry into
 * a list row, keeping the raw entry text in the row's Tag. Add and Edit open a
 * frmBACnetCOVSubscription dialog for one entry, and Delete removes the selected rows. On OK,
 * BuildPropertyString joins the Tag strings back into one bracketed, comma-separated string, so
 * the Tags, not the displayed columns, are what gets saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using System.ComponentModel;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    public class frmBACnetCOVSubscriptionList : DatatypeBaseForm
    {
        // Logger
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        /// <summary>
        /// Each row shows up to five parts of one entry, and its Tag holds the entry's full text,
        /// which BuildPropertyString writes back.
        /// </summary>
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_PropRef;
        /// <summary>
        /// Holds the images for the Add, Edit and Delete buttons at indexes 0, 1 and 2; it is
        /// created inside components, so Dispose releases it.
        /// </summary>
        private ImageList ilButtonPic;
        private System.Windows.Forms.ColumnHeader ch_Recipient;
        private System.Windows.Forms.ColumnHeader ch_iConfNotif;
        private System.Windows.Forms.ColumnHeader ch_Time;
        private System.Windows.Forms.ColumnHeader ch_ConIncr;
        private IContainer components;

        /// <summary>
        /// Lays out the five-column list with Add, Edit and Delete under it, and OK and Cancel
        /// below a separator; Cancel closes through its DialogResult and has no Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetCOVSubscriptionList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Recipient = new System.Windows.Forms.ColumnHeader();
            this.ch_PropRef = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.ilButtonPic = new System.Windows.Forms.ImageList(this.components);
            this.ch_iConfNotif = new System.Windows.Forms.ColumnHeader();
            this.ch_Time = new System.Windows.Forms.ColumnHeader();
            this.ch_ConIncr = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Recipient,
            this.ch_PropRef,
            this.ch_iConfNotif,
            this.ch_Time,
            this.ch_ConIncr});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(608, 216);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Recipient
            // 
            this.ch_Recipient.Text = "Recipient";
            this.ch_Recipient.Width = 102;
            // 
            // ch_PropRef
            // 
            this.ch_PropRef.Text = "Monitoredf Property References";
            this.ch_PropRef.Width = 182;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(544, 280);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(464, 280);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 264);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(608, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.ilButtonPic;
            this.bu_Edit.Location = new System.Drawing.Point(104, 232);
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
            this.bu_Add.Location = new System.Drawing.Point(8, 232);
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
            this.bu_Del.Location = new System.Drawing.Point(200, 232);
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
            // ch_iConfNotif
            // 
            this.ch_iConfNotif.Text = "Conf. Notifications";
            this.ch_iConfNotif.Width = 104;
            // 
            // ch_Time
            // 
            this.ch_Time.Text = "Time remaining";
            this.ch_Time.Width = 93;
            // 
            // ch_ConIncr
            // 
            this.ch_ConIncr.Text = "COV-Increment";
            this.ch_ConIncr.Width = 102;
            // 
            // frmBACnetCOVSubscriptionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(626, 312);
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
            this.Name = "frmBACnetCOVSubscriptionList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetCOVSubscription";
            this.Load += new System.EventHandler(this.frmBACnetCOVSubscriptionList_Load);
            this.ResumeLayout(false);

        }

        #region scan property

        /// <summary>
        /// Fills the list from sProperty and returns true on every path; a null, empty or "---"
        /// value becomes "" and the list is left as it is.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // text empty
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            // remove brackets
            sProperty = DeleteOuterBrackets(sProperty);

            // check empty list
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            // Each element returned by ScanSequence is treated as one subscription; elements that
            // AddToList cannot split into at least four parts are dropped without notice.
            string[] items = ScanSequence(sProperty);
            if (items != null)
            {
                foreach (string item in items)
                {
                    AddToList(item);
                }
            }

            return true;
        }

        /// <summary>
        /// Adds one row per entry: the first part becomes the row text and the next three fill
        /// columns two to four. The fifth part, if present, fills COV-Increment, otherwise that
        /// column is blank, and parts after the fifth are not shown. Empty or unsplittable input
        /// adds nothing.
        /// </summary>
        private void AddToList(string str)
        {
            string s = DeleteUnusedBrackets(str);
            if (s == null || String.Compare(s, "") == 0) return;
            string[] items = ScanSequence(s);
            if (items != null && items.Length >= 4)
            {
                ListViewItem lvi = lv_List.Items.Add(items[0]);
                if (lvi != null)
                {
                    lvi.SubItems.Add(items[1]);
                    lvi.SubItems.Add(items[2]);
                    lvi.SubItems.Add(items[3]);
                    lvi.SubItems.Add(items.Length>4 ? items[4] : "");
                    // The unmodified input, not the trimmed s, is kept, so the entry is saved
                    // exactly as it was received.
                    lvi.Tag = str;
                }
            }
        }

        /// <summary>
        /// Joins all row Tags inside one pair of brackets: rows tagged "(x)" and "(y)" give
        /// "((x),(y))", and an empty list gives "()". It returns false, leaving sProperty null,
        /// only when sProperty was null beforehand.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return (false);
            sProperty = "(";
            foreach (ListViewItem lvi in lv_List.Items)
            {
                sProperty = sProperty + (string)lvi.Tag + ",";
            }
            // Drops the comma after the last Tag; with no rows the last character is "(" and
            // nothing is removed.
            if (sProperty != "" && sProperty[sProperty.Length-1] == ',') sProperty = sProperty.Remove(sProperty.Length - 1, 1);
            sProperty += ")";
            return (true);
        }

        #endregion

        #region constructor / destructor

        public frmBACnetCOVSubscriptionList()
        {
            InitializeComponent();

            // appearance
            this.ToFlatStyle(this.Controls);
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

        #endregion

        #region event handling: form

        // load form
        private void frmBACnetCOVSubscriptionList_Load(object sender, System.EventArgs e)
        {
            // tab control
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Parse errors are logged rather than thrown, so the dialog still opens with any rows
            // added before the failure.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetCOVSubscriptionList_Load", ex);
            }

        }			
		

        #endregion

        #region event handling: buttons

        // ok button
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // DialogResult becomes OK whatever BuildPropertyString returns, and assigning it
            // closes the modal dialog.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetCOVSubscription dlg = new frmBACnetCOVSubscription();
            // A new entry starts from an empty string, and the text the sub-dialog returns on OK
            // goes through the same AddToList parsing as loaded entries.
            dlg.SetPropertyString("");
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                AddToList(dlg.GetPropertyString());
            }

        }

        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            // When several rows are selected, only the first one is edited.
            if (lv_List.SelectedItems.Count == 0) return;
            frmBACnetCOVSubscription dlg = new frmBACnetCOVSubscription();
            dlg.SetPropertyString((string) lv_List.SelectedItems[0].Tag);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string str = dlg.GetPropertyString();
                string s = DeleteUnusedBrackets(str);
                // An empty result removes the row, while a non-empty result that splits into fewer
                // than four parts leaves the row unchanged.
                if (s != null && String.Compare(s, "") != 0)
                {
                    string[] items = ScanSequence(s);
                    if (items != null && items.Length >= 4)
                    {
                        ListViewItem lvi = lv_List.SelectedItems[0];
                        if (lvi != null)
                        {
                            lvi.Text = items[0];
                            lvi.Tag = str;
                            // Every row comes from AddToList, which always adds four sub-items, so
                            // indexes 1 to 4 exist.
                            lvi.SubItems[1].Text = items[1];
                            lvi.SubItems[2].Text = items[2];
                            lvi.SubItems[3].Text = items[3];
                            lvi.SubItems[4].Text = items.Length > 4 ? items[4] : "";
                        }
                    }
                }
                else
                {
                    ListViewItem lvi = lv_List.SelectedItems[0];
                    if (lvi != null) lvi.Remove();                    
                }
            }
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0) return;

            // The prompt starts with the DEL_ELEMENT text and then lists the row text of each
            // selected entry, one per line.
            string s = DtStrings.DEL_ELEMENT;
            foreach (ListViewItem lvi in lv_List.SelectedItems)
            {
                s += lvi.Text + "\n";
            }

            DialogResult dr = DialogResult.Yes;
            // Confirmation is asked only when bSimple is true; otherwise dr stays Yes and the
            // selected rows are removed at once.
            if (bSimple)
            {
                dr = MessageBox.Show(this, s, DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            if (dr == DialogResult.Yes)
            {
                foreach (ListViewItem lvi in lv_List.SelectedItems)
                {
                    lvi.Remove();
                }
            }
        }
        #endregion

        private void lv_List_DoubleClick(object sender, EventArgs e)
        {
            // A double-click edits the first selected row, the same as the Edit button.
            bu_Edit_Click(sender,e);
        }
    }
}
