/*
 * Edits a list of history-log entries, each the full property string of one entry as edited by
 * frmBACnetHDLog. On Load, ScanPropertyString strips the outer brackets and splits the rest with
 * ScanSequence into list view items. Add and Edit open a frmBACnetHDLog with the same
 * GetValueChoice delegate and store the string it returns, and Delete removes the selected items.
 * OK calls BuildPropertyString, which joins the items' Tag strings inside one pair of brackets.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using log4net;
using static SBACnet_Datatype.DatatypeInterface;

namespace SBACnet_Datatype
{
    /// 
    /// Summary description for frmBACnetHDLogList.
    /// 
    public partial class frmBACnetHDLogList : DatatypeBaseForm
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Not used by this form itself; each child frmBACnetHDLog gets it so that it can fill its
        /// unit and format lists.
        /// </summary>
        private readonly GetValueChoice m_getValueChoice;

        
        /// <summary>
        /// Adds to lv_List without clearing it first, so it relies on being run once, from Load.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            // "()" becomes empty here and counts as an empty list.
            sProperty = DeleteOuterBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty)) {
                sProperty = "";
                return true;
            }

            // Each item returned by ScanSequence is one entry's full property string.
            string[] objNames = ScanSequence(sProperty);
            // A null result leaves the list empty and still counts as success.
            if (objNames != null)
            {
                foreach (string name in objNames)
                {
                    ListViewItem item= lv_List.Items.Add(name);
                    // Tag holds the property string. BuildPropertyString reads Tag, not Text.
                    item.Tag = name;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike the single-entry form, nothing is checked here. The stored strings go out as they
        /// are.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            
            // Entries keep list order. For example, two entries give ((A,...),(B,...)), and no
            // entries give "()".
            sProperty = "(" +
                string.Join(",", lv_List.Items.Cast<ListViewItem>().Select(x => (string)x.Tag)) + ")";
            return true;
        }

        public frmBACnetHDLogList(GetValueChoice getValueChoice)
        {
            
            InitializeComponent();

            ToFlatStyle(Controls);

            m_getValueChoice = getValueChoice;
        }

        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// There are no choice lists to bind here. Parse exceptions are only logged, so the dialog
        /// opens with whatever items were added before the error.
        /// </summary>
        private void frmBACnetHDLogList_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetHDLogList_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The result is ignored. It is false only when sProperty is null, and OK is set either
            // way.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetHDLog frm = new frmBACnetHDLog(m_getValueChoice);
            // An empty string makes the child dialog start blank.
            frm.SetPropertyString("");
            // Cancel in the child dialog adds nothing.
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            // The new entry is appended at the end of the list.
            string newname = frm.GetPropertyString();

            // Text and Tag both hold the full string, so the list shows the raw property string.
            ListViewItem item = lv_List.Items.Add(newname);
            item.Tag = newname;
        }

        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0)
                return;

            frmBACnetHDLog frm = new frmBACnetHDLog(m_getValueChoice);
            // Only the first selected item is edited, even when several are selected.
            frm.SetPropertyString((string)lv_List.SelectedItems[0].Tag);
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            string newname = frm.GetPropertyString();

            // Text and Tag are both replaced so that what is shown matches what
            // BuildPropertyString writes.
            lv_List.SelectedItems[0].Text = newname;
            lv_List.SelectedItems[0].Tag = newname;
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0)
                return;
            // Every selected item is removed, unlike Edit, which uses only the first.
            foreach (ListViewItem item in lv_List.SelectedItems)
                item.Remove();
        }

        private void lv_List_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click edits the first selected item, the same as the Edit button.
            bu_Edit_Click(sender, e);
        }
    }
}
