/*
 * Edits an ordered array of action lists held as one string pair: a bracketed structure sequence
 * and a bracketed sequence of quoted message texts, joined by DatatypeInterface.sepString. Each
 * ListView row holds one entry, with its message as the visible text and its structure element in
 * Tag. On Load, ScanPropertyString fills the rows from sProperty. Add and Edit open
 * frmBACnetActionList for a single entry and split its result the same way, while Up, Down and
 * Delete reorder or remove rows. OK rebuilds sProperty with BuildPropertyString.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using SBACnet_Datatype.Strings;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Summary description for frmBACnetActionArray.
    /// </summary>
    public class frmBACnetActionArray : DatatypeBaseForm
    {
        /// <summary>
        /// Logger for this class; it receives exceptions thrown while scanning on Load.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region "Controls"
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_String;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
		#endregion
		private System.Windows.Forms.ImageList ilButtonPics;
		private System.Windows.Forms.Button bu_Up;
		private System.Windows.Forms.Button bu_Down;
        /// <summary>
        /// Owns the image list used for the button icons and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetActionArray));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_String = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.bu_Up = new System.Windows.Forms.Button();
            this.bu_Down = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_String});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_List.LabelEdit = true;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(320, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_String
            // 
            this.ch_String.Text = "BACnetActionList";
            this.ch_String.Width = 303;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(336, 250);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(256, 250);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 234);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(400, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.ilButtonPics;
            this.bu_Edit.Location = new System.Drawing.Point(104, 193);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 37;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // ilButtonPics
            // 
            this.ilButtonPics.ImageSize = new System.Drawing.Size(15, 15);
            this.ilButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPics.ImageStream")));
            this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.ilButtonPics;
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
            this.bu_Del.ImageList = this.ilButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(200, 193);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 38;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // bu_Up
            // 
            this.bu_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Up.Location = new System.Drawing.Point(344, 80);
            this.bu_Up.Name = "bu_Up";
            this.bu_Up.Size = new System.Drawing.Size(56, 23);
            this.bu_Up.TabIndex = 39;
            this.bu_Up.Text = "Up";
            this.bu_Up.Click += new System.EventHandler(this.bu_Up_Click);
            // 
            // bu_Down
            // 
            this.bu_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Down.Location = new System.Drawing.Point(344, 112);
            this.bu_Down.Name = "bu_Down";
            this.bu_Down.Size = new System.Drawing.Size(56, 23);
            this.bu_Down.TabIndex = 40;
            this.bu_Down.Text = "Down";
            this.bu_Down.Click += new System.EventHandler(this.bu_Down_Click);
            // 
            // frmBACnetActionArray
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(418, 280);
            this.Controls.Add(this.bu_Down);
            this.Controls.Add(this.bu_Up);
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
            this.Name = "frmBACnetActionArray";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Array of BACnetActionList";
            this.Load += new System.EventHandler(this.frmBACnetActionArray_Load);
            this.ResumeLayout(false);

		}
		#endregion

	    protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;            
            }

            // Action Structure part 
            string strStructure = "";

            // Message string part
			string strText = "";

            // Everything before the first separator is the structure part, and the text part is
            // what remains once that prefix and the separator are removed. Without a separator,
            // the whole string is taken as structure and there are no texts.
            int pos = sProperty.IndexOf(DatatypeInterface.sepString);
            if (pos > -1)
            {
                // extract the action structure part
                strStructure = sProperty.Substring(0, pos);

                // extract the text part
                strText = sProperty.Replace(
                    strStructure + DatatypeInterface.sepString, "");
            }
            else
                strStructure = sProperty; // no separator!

            // delete the unused outer brackets
            strStructure = DeleteOuterBrackets(strStructure);
            strText = DeleteOuterBrackets(strText);

            // A "---" in either part counts as empty, so a string with both parts empty adds no
            // rows.
            if (strStructure == null || strStructure == "---")
            {
                strStructure = "";
            }
            if (strText == null || strText == "---")
            {
                strText = "";
            }
            // Are there still strings left?
            if (strStructure == "" && strText == "")
                return true;

            string[] strStructureStrs = ScanSequence(strStructure);
            string[] strTextStrs = ScanSequence(strText);

            // The row count is the longer of the two sequences, so unequal lengths still produce a
            // row for every element of either part.
            int strLength = 0;

            if (strStructureStrs != null)
            {
                strLength = strStructureStrs.Length;
            }
            if (strTextStrs != null && strTextStrs.Length > strLength)
            {
                strLength = strTextStrs.Length;
            }

            for (int y = 0; y < strLength; y++)
            {
                string strItem = "";
                // A row missing its text shows "---", and a row missing its structure gets an
                // empty Tag. Surrounding quotes are stripped from texts for display.
                string strTempText = "---";
                if (strStructureStrs != null && y < strStructureStrs.Length)
                {
                    strItem += strStructureStrs[y];
                }
                if (strTextStrs != null && y < strTextStrs.Length)
                {
                    strTempText = strTextStrs[y].Trim('"');
                }
                // add string to the list
                ListViewItem lvItem = lv_List.Items.Add(strTempText);
                lvItem.Tag = strItem;
            }

            return true;
        }
        
		protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // create the structure array string   
            string strStructure = "(";
            string strText = "(";

            // Rows are written in list order, so the Up and Down buttons decide the array order. A
            // "---" text is written as an empty quoted string.
            foreach (ListViewItem item in lv_List.Items)
            {
                string tsString = item.Text;
                if (tsString == "---") tsString = "\"\"";
                strStructure += (string) item.Tag + ",";
                strText += "\"" + tsString + "\",";
            }
            // Trim removes the trailing comma. With two rows tagged A and B showing x and y, the
            // result is (A,B), the separator, then ("x","y"). With no rows it is (), the
            // separator, then ().
            strStructure = strStructure.Trim(',');
            strText = strText.Trim(',');
            strStructure += ")";
            strText += ")";

            sProperty = strStructure + DatatypeInterface.sepString + strText;

            return true;
        }

		public frmBACnetActionArray()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            ToFlatStyle(Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region "View items"

        private void frmBACnetActionArray_Load(object sender, 
			System.EventArgs e)
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetActionArray_Load", ex);
            }
          
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();

            DialogResult = DialogResult.OK;
        }

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetActionList tForm = new frmBACnetActionList();
            // The sub-dialog starts empty. Its result uses the same structure-separator-text
            // layout and is split here as in ScanPropertyString.
            tForm.SetPropertyString("");
            if (tForm.ShowDialog(this) == DialogResult.OK)
            {
				string tPropertyString = tForm.GetPropertyString();
				string tStructureString = "";
				string tTextString = "";
                int pos = tPropertyString.IndexOf(DatatypeInterface.sepString);
                if (pos > -1)
                {
                    tStructureString = tPropertyString.Substring(0, pos);
                    tTextString = tPropertyString.Replace(
                        tStructureString + DatatypeInterface.sepString, "");
                }
				// If the result has no separator, both parts stay empty, and a row with empty text
				// and an empty Tag is still added.
				ListViewItem tLVItem = 
					lv_List.Items.Add(tTextString.Trim('"'));
				if( tLVItem != null )
				{
					tLVItem.Tag = tStructureString;
				}
            }
        }

		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0)
				return;
            frmBACnetActionList tForm = new frmBACnetActionList();            
			// Rebuilds the single-entry string from the first selected row (Tag, then the
			// separator, then the displayed text), so only that row is edited.
			tForm.SetPropertyString((string)lv_List.SelectedItems[0].Tag +
                DatatypeInterface.sepString + lv_List.SelectedItems[0].Text);

			if (tForm.ShowDialog(this) == DialogResult.OK)
			{
				string tPropertyString = tForm.GetPropertyString();
				string tStructureString = "";
				string tTextString = "";
				int pos = tPropertyString.IndexOf(DatatypeInterface.sepString);
				if (pos > -1)
				{
					tStructureString = tPropertyString.Substring(0, pos);
					tTextString = tPropertyString.Replace(
						tStructureString + DatatypeInterface.sepString, "");
				}
				lv_List.SelectedItems[0].Text = tTextString.Trim('"');
				lv_List.SelectedItems[0].Tag = tStructureString;
			}		
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0)
				return;
			// Get the confirmation message box string.
			string sMessage = DtStrings.DEL_ELEMENT;

			foreach(object item in lv_List.SelectedItems )
			{
				ListViewItem lvItem = (ListViewItem) item;
				sMessage += lvItem.Text + "\n";
			}
			
			// Defaults to Yes, so when bSimple is false the rows are deleted without asking.
			DialogResult confirmDialog = DialogResult.Yes;

			// display yes/no confirm message box

            if (bSimple)
            {
                confirmDialog = MessageBox.Show(this, sMessage,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
            }
			// if yes is clicked, the delete process
			if (confirmDialog == DialogResult.Yes)
			{
				foreach( object item in lv_List.SelectedItems )
				{
					ListViewItem lvItem = (ListViewItem) item;
					lvItem.Remove();
				}
			}
		}

		/// <summary>
		/// Double-clicking a row edits it the same way the Edit button does.
		/// </summary>
		private void lv_List_DoubleClick(object sender, System.EventArgs e)
		{
			bu_Edit_Click(sender, e);		
		}

		private void bu_Up_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0)
				return;
			int index;
			
			foreach(ListViewItem item in lv_List.SelectedItems)
			{
				index = item.Index;
				// The top row wraps around. After Remove the list is one shorter, so inserting at
				// the old Count minus one appends the row at the bottom. Other rows move up one
				// place.
				if( index == 0 )
					index = lv_List.Items.Count - 1;
				else
					index--;
				item.Remove();
				lv_List.Items.Insert(index, item );				
			}
		}

		private void bu_Down_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0)
				return;
			int index;
			
			foreach(ListViewItem item in lv_List.SelectedItems)
			{
				index = item.Index;
				// The bottom row wraps to the top; all other rows move down one place.
				if( index == lv_List.Items.Count -1 )
					index = 0;
				else
					index++;
				item.Remove();
				lv_List.Items.Insert(index, item );				
			}
		}

       
        #endregion
    }
}
