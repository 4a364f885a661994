/*
 * Lets the user view and edit a list of address bindings that is held as one bracketed property
 * string. On load, ScanPropertyString splits sProperty into elements, and AddToList turns each
 * element into a list row showing its first two parts, keeping the element's raw text in the row's
 * Tag. Add and Edit open a frmBACnetAddressBinding dialog for one element, and Delete removes the
 * selected rows. On OK, BuildPropertyString joins the Tags back into sProperty, so the rows' Tags,
 * not their displayed text, are what gets saved.
 */
#region using

using System;
using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ExtendedComponents;
using SBACnet_Datatype.Strings;

#endregion

namespace SBACnet_Datatype
{
	/// <summary>
	/// Summary description for frmBACnetAddressBindingList.
	/// </summary>
	public class frmBACnetAddressBindingList : DatatypeBaseForm
	{
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Edit;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.Button bu_Del;
		/// <summary>
		/// One row per binding: Text holds the first part, SubItems[1] the second, and Tag the
		/// element text that BuildPropertyString writes back.
		/// </summary>
		private System.Windows.Forms.ListView lv_List;
		private System.Windows.Forms.ColumnHeader ch_ObjectId;
		private System.Windows.Forms.ColumnHeader ch_Address;
		private System.Windows.Forms.ImageList il_ButtonPics;
		private System.ComponentModel.IContainer components;

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetAddressBindingList));
			this.lv_List = new System.Windows.Forms.ListView();
			this.ch_ObjectId = new System.Windows.Forms.ColumnHeader();
			this.ch_Address = new System.Windows.Forms.ColumnHeader();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Edit = new System.Windows.Forms.Button();
			this.bu_Add = new System.Windows.Forms.Button();
			this.bu_Del = new System.Windows.Forms.Button();
			this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// lv_List
			// 
			this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_ObjectId,
            this.ch_Address});
			this.lv_List.FullRowSelect = true;
			this.lv_List.GridLines = true;
			this.lv_List.LabelWrap = false;
			this.lv_List.Location = new System.Drawing.Point(8, 8);
			this.lv_List.Name = "lv_List";
			this.lv_List.Size = new System.Drawing.Size(376, 176);
			this.lv_List.TabIndex = 0;
			this.lv_List.View = System.Windows.Forms.View.Details;
			this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
			// 
			// ch_ObjectId
			// 
			this.ch_ObjectId.Text = "Device Object Identifier";
			this.ch_ObjectId.Width = 163;
			// 
			// ch_Address
			// 
			this.ch_Address.Text = "Device Address";
			this.ch_Address.Width = 186;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(304, 248);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 35;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(224, 248);
			this.bu_OK.Name = "bu_OK";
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
			// il_ButtonPics
			// 
			this.il_ButtonPics.ImageSize = new System.Drawing.Size(15, 15);
			this.il_ButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ButtonPics.ImageStream")));
			this.il_ButtonPics.TransparentColor = System.Drawing.Color.Aqua;
			// 
			// frmBACnetAddressBindingList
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
			this.Name = "frmBACnetAddressBindingList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List of BACnetAddressBinding";
			this.Load += new System.EventHandler(this.frmBACnetAddressBindingList_Load);
			this.ResumeLayout(false);

		}
		#endregion


        protected override bool ScanPropertyString()
        {
            String[] strs;


            // A missing value or the "---" placeholder means an empty list; sProperty becomes ""
            // so that a later BuildPropertyString does not stop on null.
            if (String.IsNullOrEmpty(sProperty) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteOuterBrackets(sProperty);
            if (String.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            // ScanSequence splits the content into top-level elements; a null result leaves the
            // list empty but still counts as success.
            strs = ScanSequence(sProperty);

            if (strs != null)
            {
                foreach (string str in strs)
                {
                    AddToList(str);
                }
            }

            return true;
        }
        private void AddToList(String str)
        {
            String str0 = DeleteUnusedBrackets(str);
            // Empty elements are skipped, as are elements that split into fewer than two parts, so
            // such input never reaches the list and is dropped on the next save.
            if (str0 == null || String.Compare(str0, "") == 0) return;

            String[] strs = ScanSequence(str0);
            if (strs == null || strs.Length < 2) return;

            ListViewItem item = this.lv_List.Items.Add(DeleteUnusedBrackets(strs[0]));
            if (item != null)
            {
                item.SubItems.Add(DeleteUnusedBrackets(strs[1]));
                // The unmodified element is kept, brackets included, so saving writes it back as
                // it was read.
                item.Tag = str;
            }
        }
        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // Rebuilds from scratch: with Tags "A" and "B" this gives "(A,B," and then "(A,B)"; an
            // empty list yields "()".
            sProperty = "(";

            foreach (ListViewItem item in lv_List.Items)
            {
                sProperty = sProperty + (string)item.Tag + ",";
            }
            // remove last ','
            if (sProperty != "" && sProperty[sProperty.Length - 1] == ',')
                sProperty = sProperty.Remove(sProperty.Length - 1, 1);

            sProperty = sProperty + ")";

            return true;
        }
		#region Eigene Methoden

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
		public frmBACnetAddressBindingList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Runs after InitializeComponent so the controls it receives already exist.
            ToFlatStyle(this.Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void frmBACnetAddressBindingList_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = this.bu_OK;
			this.CancelButton = this.bu_Cancel;

            // Parse errors are logged and swallowed so the dialog still opens, keeping whatever
            // rows were added before the failure.
            try { ScanPropertyString(); }
            catch (Exception ex) { log.Error("frmBACnetAddressBindingList_Load", ex); }
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
            BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			frmBACnetAddressBinding fbab = new frmBACnetAddressBinding();
			// The editor starts empty; an empty or one-part result is ignored by AddToList.
			fbab.SetPropertyString("");

			if (fbab.ShowDialog(this) == DialogResult.OK)
			{
                AddToList(fbab.GetPropertyString());
			}
		}

		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0) return;
            
			frmBACnetAddressBinding fbab = new frmBACnetAddressBinding();
			fbab.SetPropertyString((string)lv_List.SelectedItems[0].Tag);

			if (fbab.ShowDialog(this) == DialogResult.OK)
			{
                string strProp = fbab.GetPropertyString();
                
                // An edit that comes back empty deletes the row, while one that splits into fewer
                // than two parts returns early and leaves the row as it was.
                string str0 = DeleteUnusedBrackets(strProp);
                if (str0 != null && String.Compare(str0, "") != 0)
                {
                    String[] strs = ScanSequence(str0);
                    if (strs == null || strs.Length < 2) return;

                    ListViewItem item = lv_List.SelectedItems[0];
                    if (item != null)
                    {
                        item.Text = DeleteUnusedBrackets(strs[0]);
                        item.SubItems[1].Text = DeleteUnusedBrackets(strs[1]);
                        item.Tag = strProp;
                    }
                }
                // remove item from list
                else
                {
                    ListViewItem item = lv_List.SelectedItems[0];
                    if (item != null)
                        item.Remove();
                }
			}
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0) return;

			string strMsg = SBACnet_Datatype.Strings.DtStrings.DEL_ELEMENT;
			foreach (ListViewItem item in lv_List.SelectedItems)
			{
				strMsg = strMsg + item.Text + "\n";
			}
			DialogResult dlg = DialogResult.Yes;
			// Confirmation is asked only when bSimple is set; otherwise the selected rows are
			// removed at once.
			if (this.bSimple)
			{
				dlg = MessageBox.Show(this,
					strMsg, SBACnet_Datatype.Strings.DtStrings.WARNING_HEAD,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation);
			}

			if (dlg == DialogResult.Yes)
			{
				foreach (ListViewItem item in lv_List.SelectedItems)
					item.Remove();
			}
		}

		private void lv_List_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a row opens the same editor as the Edit button, for the first
			// selected row.
			this.bu_Edit_Click(sender, e);
		}
		#endregion

	}
}
