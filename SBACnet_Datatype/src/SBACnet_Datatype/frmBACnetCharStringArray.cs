/*
 * A dialog for a list of character strings. Each element is shown as one ListView row, without its
 * quotes. Selecting a row copies its text into the text box, where Add appends it as a new row and
 * Edit overwrites the first selected row. OK joins the rows back into sProperty, wrapping each row
 * in double quotes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Edits an array of character strings "("a","b")": the text box gives the string that Add
    /// appends and Edit writes into the selected row. No rows give "()".
    /// </summary>
    public class frmBACnetCharStringArray : DatatypeBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmBACnetCharStringArray));

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_String;
        private System.Windows.Forms.TextBox tbString;

        public frmBACnetCharStringArray()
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
            this.ch_String = new System.Windows.Forms.ColumnHeader();
            this.tbString = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ch_String });
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.HideSelection = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(272, 176);
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.SelectedIndexChanged += new System.EventHandler(this.lv_List_SelectedIndexChanged);
            this.ch_String.Text = "String";
            this.ch_String.Width = 250;
            // 
            // tbString
            // 
            this.tbString.Location = new System.Drawing.Point(8, 192);
            this.tbString.Name = "tbString";
            this.tbString.Size = new System.Drawing.Size(272, 20);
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
            // frmBACnetCharStringArray
            // 
            this.ClientSize = new System.Drawing.Size(370, 263);
            this.Controls.Add(this.lv_List);
            this.Controls.Add(this.tbString);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Edit);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.bu_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetCharStringArray";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Array of CharacterString";
            this.Load += new System.EventHandler(this.frmBACnetCharStringArray_Load);
            this.ResumeLayout(false);
        }

        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // If nothing can be split out, the list simply stays empty and scanning still reports
            // success.
            string[] strList = ScanSequence(DeleteUnusedBrackets(sProperty));
            if (strList != null)
            {
                // Each element is trimmed of spaces, then of quote characters at its ends; for
                // example, ' "abc" ' becomes abc.
                foreach (string s in strList)
                    lv_List.Items.Add(s.Trim().Trim('"'));
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;
            List<string> items = new List<string>();
            // The quotes added here are the only ones around each entry, because Add and Edit
            // remove every double quote from typed text.
            foreach (ListViewItem lvi in lv_List.Items)
                items.Add("\"" + lvi.Text + "\"");
            sProperty = "(" + string.Join(",", items.ToArray()) + ")";
            return true;
        }

        private void lv_List_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This fills the text box from the selection so that Edit starts from the row's
            // current value.
            if (lv_List.SelectedItems.Count > 0)
                tbString.Text = lv_List.SelectedItems[0].Text;
        }

        private void bu_Add_Click(object sender, EventArgs e)
        {
            // Empty text is not rejected, so this can add an empty row that is written back as "".
            lv_List.Items.Add(tbString.Text.Replace("\"", ""));
        }

        private void bu_Edit_Click(object sender, EventArgs e)
        {
            // Only the first selected row changes, even when several rows are selected.
            if (lv_List.SelectedItems.Count > 0)
                lv_List.SelectedItems[0].Text = tbString.Text.Replace("\"", "");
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

        private void frmBACnetCharStringArray_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Scanning appends to the rows rather than replacing them, so it is only run once,
                // on Load.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetCharStringArray_Load", ex);
            }
        }
    }
}
