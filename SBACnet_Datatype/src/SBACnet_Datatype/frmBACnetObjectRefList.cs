/*
 * Edits a list of object references, one list row per reference, with each row's Tag holding the
 * reference text. Load splits the inherited sProperty into rows through ScanPropertyString and
 * SplitToListItem. Add and Edit open a frmBACnetObjReference dialog, pass it the filter text given
 * to the constructor, and store its result in a row. OK rebuilds sProperty from the row Tags, so
 * the Tags rather than the displayed text decide what is returned.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using log4net;
using System.Reflection;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Dateneditor Formular 
    /// DeviceObjectReferenz
    /// </summary>
    public class frmBACnetObjectRefList : DatatypeBaseForm
    {
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        /// <summary>
        /// Each row shows the identifier as Text and keeps the full reference text in its Tag.
        /// </summary>
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_Object;
        private System.Windows.Forms.ImageList il_ButtonPics;

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBACnetObjectRefList));
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Object = new System.Windows.Forms.ColumnHeader();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // il_ButtonPics
            // 
            this.il_ButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ButtonPics.ImageStream")));
            this.il_ButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            this.il_ButtonPics.Images.SetKeyName(0, "");
            this.il_ButtonPics.Images.SetKeyName(1, "");
            this.il_ButtonPics.Images.SetKeyName(2, "");
            this.il_ButtonPics.Images.SetKeyName(3, "");
            this.il_ButtonPics.Images.SetKeyName(4, "");
            this.il_ButtonPics.Images.SetKeyName(5, "");
            this.il_ButtonPics.Images.SetKeyName(6, "");
            this.il_ButtonPics.Images.SetKeyName(7, "");
            this.il_ButtonPics.Images.SetKeyName(8, "");
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(312, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.il_ButtonPics;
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
            this.bu_Del.ImageList = this.il_ButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(200, 193);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 38;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(232, 248);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 232);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(376, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Object});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(376, 176);
            this.lv_List.Sorting = System.Windows.Forms.SortOrder.None;
            this.lv_List.TabIndex = 0;
            this.lv_List.UseCompatibleStateImageBehavior = false;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Object
            // 
            this.ch_Object.Text = "ObjectIdentifier";
            this.ch_Object.Width = 370;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.il_ButtonPics;
            this.bu_Edit.Location = new System.Drawing.Point(104, 193);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 37;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // frmBACnetObjectRefList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(394, 278);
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
            this.Name = "frmBACnetObjectRefList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetObjectReference";
            this.Load += new System.EventHandler(this.frmBACnetObjectRefList_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Adds rows without clearing the list, and Load calls it once. Empty input or "---"
        /// becomes "" and adds nothing.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            // Liste der Objectpairss in einzelne Pairs aufteilen
            Regex new_lineCommaMasterSplit = new Regex(@"(?<=\)),(?=\()");

            // Only commas between ")" and "(" split, so commas inside a reference stay.
            // "((A,1),(B,2))" splits into "((A,1)" and "(B,2))", which become rows tagged "(A,1)"
            // and "(B,2)".
            string[] sObjPairs = new_lineCommaMasterSplit.Split(sProperty);

            foreach (string sObjPair in sObjPairs)
            {
                // Every leading bracket and only the unbalanced trailing brackets are removed, so
                // "((A)" becomes "A" and "(B))" becomes "B". SplitToListItem then wraps each one in a single pair again.
                string sSinglePair = sObjPair.TrimStart('(');
                int iExcess = sSinglePair.Count(c => c == ')') - sSinglePair.Count(c => c == '(');
                while (iExcess-- > 0 && sSinglePair.EndsWith(")")) sSinglePair = sSinglePair.Substring(0, sSinglePair.Length - 1);
                SplitToListItem(sSinglePair);
            }

            return true;
        }

        /// <summary>
        /// Joins the Tags with commas inside one outer pair, so tags "(A,1)" and "(B,2)" give
        /// "((A,1),(B,2))", the form ScanPropertyString splits back. An empty list gives "()", and
        /// a null sProperty returns false and stays null.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;

            sProperty = "(" + string.Join(",", lv_List.Items.Cast<ListViewItem>().Select(x => (string)x.Tag)) + ")";
            return true;
        }

        /// <summary>
        /// Filter text passed to every frmBACnetObjReference opened by Add or Edit.
        /// </summary>
        string ExtraDialogParam = string.Empty;

        public frmBACnetObjectRefList(string sExtraDialogParam)
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
            ExtraDialogParam = sExtraDialogParam;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void frmBACnetObjectRefList_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = this.bu_OK;
            this.CancelButton = this.bu_Cancel;

            try
            {
                ScanPropertyString();
            }
            catch (Exception eLoad)
            {
                log.Error("frmBACnetObjectRefList_Load", eLoad);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetObjReference frm = new frmBACnetObjReference(ExtraDialogParam);
            frm.TypeAny = TypeAny;
            frm.SetPropertyString("");
            if (frm.ShowDialog(this) != DialogResult.OK) return;

            string PropertyString = DeleteUnusedBrackets(frm.GetPropertyString());
            // Ensures the result starts with "(", so SplitToListItem keeps it as it is.
            if (!PropertyString.StartsWith("(")) PropertyString = "(" + PropertyString + ")";

            SplitToListItem(PropertyString);
        }

        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            // Only the first selected row is edited.
            if (lv_List.SelectedItems.Count == 0) return;

            frmBACnetObjReference frm = new frmBACnetObjReference(ExtraDialogParam);
            frm.TypeAny = TypeAny;
            frm.SetPropertyString((string)lv_List.SelectedItems[0].Tag);
            if (frm.ShowDialog(this) != DialogResult.OK) return;

            string PropertyString = DeleteUnusedBrackets(frm.GetPropertyString());
            if (!PropertyString.StartsWith("(")) PropertyString = "(" + PropertyString + ")";

            string[] sSplit = ScanSequence(PropertyString);
            // If ScanSequence gives null, the row keeps its old values despite OK.
            if (sSplit == null) return;

            lv_List.SelectedItems[0].Text = sSplit[0];
            lv_List.SelectedItems[0].Tag = PropertyString;
            // SubItems[1] is not a shown column here, but it exists because AddListItem adds one
            // subitem to every row.
            lv_List.SelectedItems[0].SubItems[1].Text = sSplit.Length > 1 ? sSplit[1] : "";
        }

        private void SplitToListItem(string toSplit)
        {
            if (toSplit == null) return;

            if (!toSplit.StartsWith("(")) toSplit = "(" + toSplit + ")";

            string[] sSplit = ScanSequence(toSplit);
            AddListItem(sSplit, toSplit);
        }

        private void AddListItem(string[] sSplit, string tag)
        {
            // A null or empty split from ScanSequence adds no row.
            if (sSplit == null || sSplit.Length <= 0) return;

            // Listenitem erstellen
            ListViewItem item = lv_List.Items.Add(sSplit[0]);
            item.Tag = tag;
            item.SubItems.Add(sSplit.Length > 1 ? sSplit[1] : "");
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0) return;

            // Sicherheitsabfrage vor dem Löschen
            string sMsg = DtStrings.DEL_ELEMENT;
            foreach (var x in lv_List.SelectedItems)
            {
                ListViewItem item = (ListViewItem)x;
                sMsg = sMsg + item.Text + "\n";
            }
            DialogResult result = DialogResult.Yes;
            // The confirmation is shown only when bSimple is set; otherwise the selection is
            // deleted without asking.
            if (bSimple)
            {
                result = MessageBox.Show(this, sMsg, DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }

            if (result != DialogResult.Yes) return;

            foreach (var x in lv_List.SelectedItems)
            {
                ListViewItem item = (ListViewItem)x;
                item.Remove();
            }

        }

        private void lv_List_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking edits the selected row, the same as the Edit button.
            bu_Edit_Click(sender, e);
        }

    }
}
