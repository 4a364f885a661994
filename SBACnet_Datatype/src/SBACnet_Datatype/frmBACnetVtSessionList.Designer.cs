using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
	public class frmBACnetVtSessionList :  DatatypeBaseForm
	{
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;

        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_LocalId;
		private System.Windows.Forms.ColumnHeader ch_RemoteId;
		private System.Windows.Forms.ImageList ilButtonPics;
        private System.Windows.Forms.ColumnHeader ch_Address;
        private System.ComponentModel.IContainer components;

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetVtSessionList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_LocalId = new System.Windows.Forms.ColumnHeader();
            this.ch_RemoteId = new System.Windows.Forms.ColumnHeader();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
			this.bu_Add = new System.Windows.Forms.Button();
			this.bu_Del = new System.Windows.Forms.Button();
			this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.ch_Address = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
            // lv_List
			// 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_LocalId,
            this.ch_RemoteId,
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
			// ch_LocalId
			// 
			this.ch_LocalId.Text = "Local VT-Session Id.";
			this.ch_LocalId.Width = 113;
			// 
			// ch_RemoteId
			// 
			this.ch_RemoteId.Text = "Remote VT-Session Id.";
			this.ch_RemoteId.Width = 122;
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
			this.bu_Edit.ImageList = this.ilButtonPics;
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
			// ilButtonPics
			// 
			this.ilButtonPics.ImageSize = new System.Drawing.Size(15, 15);
			this.ilButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPics.ImageStream")));
			this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
			// 
			// ch_Address
			// 
            this.ch_Address.Text = "Remote VT-Address";
            this.ch_Address.Width = 116;
			// 
			// frmBACnetVtSessionList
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
			this.Name = "frmBACnetVtSessionList";
			this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List of BACnetVTSession";
			this.Load += new System.EventHandler(this.frmBACnetVtSessionList_Load);
			this.ResumeLayout(false);
		}
		#endregion

		protected override bool ScanPropertyString()
		{

			//manually property string reading
			if (String.IsNullOrEmpty(sProperty) || (sProperty == "---")) {
				sProperty = "";
				return true;
			}

			sProperty = DeleteOuterBrackets(sProperty);
			if (String.IsNullOrEmpty(sProperty)) {
				sProperty = "";
				return true;
			}
			string[] strArray = ScanSequence(sProperty);
			if (strArray != null) {	


				foreach (string str in strArray) {

					AddToList(str);
				}
			}

			return true;

		}

		private void AddToList(string str)
		{
			//snatch brackets when entry is not a seqence sth
			string strMakeEntry = DeleteUnusedBrackets(str);
			if (strMakeEntry == null || String.Compare(strMakeEntry, "") == 0) return;

			string[] strArray = ScanSequence(strMakeEntry);
			if (strArray == null || strArray.Length < 3) return;

			ListViewItem item = lv_List.Items.Add(strArray[0]);
			if (item != null) {
				item.SubItems.Add(strArray[1]);
				item.SubItems.Add(DeleteUnusedBrackets(strArray[2]));

				item.Tag = str;
			}

		}


		protected override bool BuildPropertyString()
		{

			if (sProperty == null) return false;

			sProperty = "(";
			foreach (ListViewItem item in lv_List.Items) {
				
					sProperty += item.Tag + ",";
			}
			if (sProperty != "" && sProperty[sProperty.Length - 1] == ',')
				sProperty = sProperty.Remove(sProperty.Length - 1, 1);
			sProperty += ")";
			return true;

		}


		// constructor and dispose //
		
		public frmBACnetVtSessionList()
		{
			InitializeComponent();
			ToFlatStyle(this.Controls);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void frmBACnetVtSessionList_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = this.bu_OK;
			this.CancelButton = this.bu_Cancel;
			try {
				ScanPropertyString();
			} catch (Exception E) {
                log.Error("frmBACnetVtSessionList_Load", E);
            }
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			frmBACnetVtSession frm = new frmBACnetVtSession();
			frm.SetPropertyString("");
			if (frm.ShowDialog(this) == DialogResult.OK) {
				AddToList(frm.GetPropertyString());
			}

		}

		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0) return;

			frmBACnetVtSession frm = new frmBACnetVtSession();
			frm.SetPropertyString((string)lv_List.SelectedItems[0].Tag);

			if (frm.ShowDialog(this) == DialogResult.OK) {


				//snatch brackets when entry is not a sequence sth
				string strTag = frm.GetPropertyString();
				string strMakeEntry = DeleteUnusedBrackets(strTag);

				//set in list
				if (strMakeEntry != null || String.Compare(strMakeEntry, "") != 0) {

					string[] strArray = ScanSequence(strMakeEntry);
					if (strArray == null || strArray.Length < 3) return;


					ListViewItem item = lv_List.SelectedItems[0];
					if (item != null) {
						item.Text = strArray[0];
						item.SubItems[1].Text = strArray[1];
						item.SubItems[2].Text = DeleteUnusedBrackets(strArray[2]);

						item.Tag = strTag;
					}
				} else {
					ListViewItem item = lv_List.SelectedItems[0];
					if (item != null) item.Remove();
				}


			}

		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0) return;

			string str = SBACnet_Datatype.Strings.DtStrings.DEL_ELEMENT;
			foreach(object item in lv_List.SelectedItems) {
				ListViewItem lvItem = (ListViewItem)item;
				str = str + lvItem.Text + "\n";
			}

			DialogResult res = DialogResult.Yes;
			if (bSimple) {
				res = MessageBox.Show(this, str, SBACnet_Datatype.Strings.DtStrings.WARNING_HEAD,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			}
			
			if (res == DialogResult.Yes) {
				foreach(object item in lv_List.SelectedItems) {
					ListViewItem lvItem = (ListViewItem)item;
					lvItem.Remove();
				}
			}
		}

		private void lv_List_DoubleClick(object sender, System.EventArgs e)
		{
			bu_Edit_Click(sender, e);
		}

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
