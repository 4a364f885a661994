/*
 * Edits a list of device-object-property references in a list view, one row per reference. Each
 * row's Tag holds the full reference string, and the columns show the object, the property (with
 * any array index) and the device entry. Load splits sProperty into rows. Add and Edit open
 * frmBACnetDevObjPropReference and turn its result into a row. OK joins the Tags back into one
 * bracketed string.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype {
	/// <summary>
	/// Summary description for frmBACnetDeviceObjectPropRefList.
	/// </summary>
	public class frmBACnetDeviceObjectPropRefList : DatatypeBaseForm {
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Edit;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.Button bu_Del;
		/// <summary>
		/// Only each item's Tag is read when the string is rebuilt; the column texts are for
		/// display.
		/// </summary>
		private System.Windows.Forms.ListView lv_List;
		private System.Windows.Forms.ColumnHeader ch_Object;
		private System.Windows.Forms.ColumnHeader ch_Property;
		private System.Windows.Forms.ImageList il_ButtonPics;
		private System.Windows.Forms.ColumnHeader ch_Device;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// OK goes through bu_OK_Click so that the string is rebuilt, Cancel closes through its
		/// DialogResult, and a double-click on a row edits it.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetDeviceObjectPropRefList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Object = new System.Windows.Forms.ColumnHeader();
            this.ch_Property = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.ch_Device = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Object,
            this.ch_Property,
            this.ch_Device});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(376, 176);
            this.lv_List.Sorting = System.Windows.Forms.SortOrder.None;
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Object
            // 
            this.ch_Object.Text = "ObjectIdentifier";
            this.ch_Object.Width = 139;
            // 
            // ch_Property
            // 
            this.ch_Property.Text = "Property";
            this.ch_Property.Width = 125;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(312, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(232, 248);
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
            // il_ButtonPics
            // 
            this.il_ButtonPics.ImageSize = new System.Drawing.Size(15, 15);
            this.il_ButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ButtonPics.ImageStream")));
            this.il_ButtonPics.TransparentColor = System.Drawing.Color.Aqua;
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
            // ch_Device
            // 
            this.ch_Device.Text = "Device";
            this.ch_Device.Width = 102;
            // 
            // frmBACnetDeviceObjectPropRefList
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
            this.Name = "frmBACnetDeviceObjectPropRefList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetDeviceObjectPropertyReference";
            this.Load += new System.EventHandler(this.frmBACnetDeviceObjectPropRefList_Load);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//***********************************************************************
		//							private	consts
		//***********************************************************************

		#region private consts

		#endregion private consts

		//***********************************************************************
		//							private	variables
		//***********************************************************************

		#region private variables

		/// <summary>
		/// logging object
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#endregion private variables

		//***********************************************************************
		//							public properties
		//***********************************************************************

		#region public properties
		#endregion public properties		

		#region protected overridemethods

		protected override bool ScanPropertyString() {

			// Empty input or "---" leaves the list empty.
			if (string.IsNullOrEmpty(sProperty) || (sProperty == "---")) {

				sProperty = "";
				return true;
			}

			sProperty = DeleteUnusedBrackets(sProperty);

			if (string.IsNullOrEmpty(sProperty)) {

				sProperty = "";
				return true;
			}

			string[] sSplit = ScanSequence(sProperty);

			if ((sSplit != null) && (sSplit.Length > 1) && (sSplit[1] != null)) {

				// A second part holding "(" means the string is a list of bracketed references,
				// and each part, the first included, becomes its own row. Otherwise the whole
				// string is a single reference and becomes one row whose Tag is sProperty.
				if (sSplit[1].IndexOf("(") > -1) {

					foreach (string sItem in sSplit) {

						string sNoBrackets = DeleteUnusedBrackets(sItem);
						SplitToListItem(sNoBrackets);
					}
				}
				else {

					AddListItem(sSplit, sProperty);
				}
			}

			return true;
		}

		protected override bool BuildPropertyString() {

			// Returns false without building when no string was ever set.
			if (sProperty == null) return false;

			// For two rows tagged "a,b" and "c,d" this yields "((a,b),(c,d))". With no rows, it
			// yields "()".
			sProperty = "(";
			foreach (ListViewItem LVItem in lv_List.Items) {
				sProperty += "(" + LVItem.Tag + "),";
			}
			// Removes the comma left after the last item.
			if ((sProperty != "") && (sProperty[sProperty.Length - 1] == ',')) sProperty = sProperty.Remove(sProperty.Length - 1, 1);
			sProperty += ")";

			return true;
		}

		#endregion protected overridemethods

		#region Constructor/Destructor

		#region public constructors

		public frmBACnetDeviceObjectPropRefList() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ToFlatStyle(this.Controls);
		}
		#endregion public constructors

		#endregion Constructor/Destructor

		#region EventHandler

		#region Form EventHandler
		private void frmBACnetDeviceObjectPropRefList_Load(object sender, System.EventArgs e) {

			// The accept and cancel buttons are set here, before the scan.
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			try {
				// Scan errors are logged, and the dialog still opens with whatever rows were added
				// before the error.
				ScanPropertyString();
			}
			catch (Exception exc) {
				log.Error("frmBACnetDeviceObjectPropRefList_Load", exc);
			}
		}

		#endregion Form EventHandler

		#region control EventHandler

		#region buttons
	
		private void bu_OK_Click(object sender, System.EventArgs e) {

			BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		private void bu_Add_Click(object sender, System.EventArgs e) {

			frmBACnetDevObjPropReference ObjPropIDDlg = new frmBACnetDevObjPropReference();
			// Passes TypeAny on and starts the single-reference dialog blank.
			ObjPropIDDlg.TypeAny = TypeAny;
			ObjPropIDDlg.SetPropertyString("");
			if (ObjPropIDDlg.ShowDialog(this) == DialogResult.OK) {

				// The returned string, stripped of its outer brackets, becomes the new row's Tag.
				string sNoBrackets = DeleteUnusedBrackets(ObjPropIDDlg.GetPropertyString());
				SplitToListItem(sNoBrackets);
			}
		}

		private void bu_Edit_Click(object sender, System.EventArgs e) {

			// Only the first selected row is edited.
			if (lv_List.SelectedItems.Count == 0) return;

			frmBACnetDevObjPropReference ObjPropIDDlg = new frmBACnetDevObjPropReference();
			ObjPropIDDlg.TypeAny = TypeAny;
			ObjPropIDDlg.SetPropertyString((string)lv_List.SelectedItems[0].Tag);
			if (ObjPropIDDlg.ShowDialog(this) == DialogResult.OK) {

				string sEditSeq = DeleteUnusedBrackets(ObjPropIDDlg.GetPropertyString());
				// The column layout mirrors AddListItem, so an edited row looks like a freshly
				// added one.
				string[] sSplit = ScanSequence(sEditSeq);
				if (sSplit != null) {
					lv_List.SelectedItems[0].Text = sSplit[0];
					lv_List.SelectedItems[0].Tag = sEditSeq;
					if (sSplit.Length > 2) {
						// A third part holding "(" is the device entry. Otherwise it is an array
						// index, which is joined to the property as "prop,idx", and the device
						// column takes the fourth part or stays empty.
						if (sSplit[2].IndexOf("(") > -1) {
							lv_List.SelectedItems[0].SubItems[1].Text = sSplit[1];
							lv_List.SelectedItems[0].SubItems[2].Text = sSplit[2];
						}
						else {

							string sPropert = sSplit[1];
							sPropert += ',' + sSplit[2];
							lv_List.SelectedItems[0].SubItems[1].Text = sPropert;
							lv_List.SelectedItems[0].SubItems[2].Text = (sSplit.Length > 3)? sSplit[3] : "";
						}
					}
					else {
						lv_List.SelectedItems[0].SubItems[1].Text = sSplit[1];
						lv_List.SelectedItems[0].SubItems[2].Text = "";
					}
				}
			}
		}

		private void SplitToListItem(string toSplit) {

			// A null string adds no row.
			if (toSplit == null) return;

			string[] sSplit = ScanSequence(toSplit);
			AddListItem(sSplit, toSplit);
		}

		private void AddListItem(string[] sSplit, string tag) {

			// For parts "obj", "prop", "3" and "(device,5)", the row reads obj | prop,3 |
			// (device,5); for parts "obj" and "prop", the device column is left empty.
			if ((sSplit == null) || (sSplit.Length <= 0)) return;

			ListViewItem LVItem = lv_List.Items.Add(sSplit[0]);
			if (LVItem != null) {

				// The Tag keeps the unsplit string, which BuildPropertyString writes back.
				LVItem.Tag = tag;
				if (sSplit.Length > 2) {
					if (sSplit[2].IndexOf("(") > -1) {
						LVItem.SubItems.Add(sSplit[1]);
						LVItem.SubItems.Add(sSplit[2]);
					}
					else {

						string sPropert = sSplit[1];
						sPropert += ',' + sSplit[2];
						LVItem.SubItems.Add(sPropert);
						LVItem.SubItems.Add((sSplit.Length > 3)? sSplit[3] : "");
					}
				}
				else {
					LVItem.SubItems.Add(sSplit[1]);
					LVItem.SubItems.Add("");
				}
			}
		}

		private void bu_Del_Click(object sender, System.EventArgs e) {
		
			if (lv_List.SelectedItems.Count == 0) return;

			// The confirmation text lists each selected row's object column on its own line.
			string sDelItem = DtStrings.DEL_ELEMENT;
			foreach (object Item in lv_List.SelectedItems) {

				ListViewItem LVItem = (ListViewItem)Item;
				sDelItem += LVItem.Text + "\n";
			}

			DialogResult bContinue = DialogResult.Yes;

			// The confirmation is shown only when bSimple is true; otherwise the selected rows are
			// removed without asking.
			if (bSimple) {
				bContinue = MessageBox.Show(this, sDelItem, DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			}

			if (bContinue == DialogResult.Yes) {
				foreach (object Item in lv_List.SelectedItems) {

					ListViewItem LVItem = (ListViewItem)Item;
					LVItem.Remove();
				}
			}
		}

		private void lv_List_DoubleClick(object sender, System.EventArgs e) {
		
			// A double-click reuses the Edit path, which acts only when a row is selected.
			bu_Edit_Click(sender, e);
		}

		#endregion buttons

		#endregion control EventHandler

		#endregion EventHandler
	}
}
