/*
 * Lets the user edit a list of read-access specifications held as one string in the inherited
 * sProperty. On load, ScanPropertyString splits that string with the base helpers and adds each
 * element as a list row whose Tag keeps the element's own text. Add, Edit and double-click open
 * frmReadAccessSpecification for a single element, and Delete removes the selected rows. On OK,
 * BuildPropertyString joins the Tags back into one parenthesized, comma-separated string; it needs
 * a non-null sProperty, which ScanPropertyString guarantees by normalizing missing input to "".
 */
using System;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Editor for a list of ReadAccessSpecification entries.
	/// </summary>
	public class frmReadAccessSpecificationList : DatatypeBaseForm
	{
        /// <summary>
        /// One logger per form type; the code here uses it only to record exceptions thrown while
        /// scanning the incoming string on load.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Edit;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.Button bu_Del;
		private System.Windows.Forms.ListView lv_List;
		private System.Windows.Forms.ImageList ilButtonPic;
		private System.Windows.Forms.ColumnHeader ch_Object;
		private System.Windows.Forms.ColumnHeader ch_PropRef;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer layout: wires Load, OK, Add, Edit, Delete and list double-click to their
        /// handlers; the Add, Edit and Delete buttons take images 0, 1 and 2 from the image list
        /// read from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReadAccessSpecificationList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Object = new System.Windows.Forms.ColumnHeader();
            this.ch_PropRef = new System.Windows.Forms.ColumnHeader();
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
            this.ch_Object,
            this.ch_PropRef});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(320, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Object
            // 
            this.ch_Object.Text = "Object ID";
            this.ch_Object.Width = 102;
            // 
            // ch_PropRef
            // 
            this.ch_PropRef.Text = "List of Property References";
            this.ch_PropRef.Width = 201;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(256, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(176, 248);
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
            this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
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
            this.ilButtonPic.ImageSize = new System.Drawing.Size(15, 15);
            this.ilButtonPic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPic.ImageStream")));
            this.ilButtonPic.TransparentColor = System.Drawing.Color.Aqua;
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
            // frmReadAccessSpecificationList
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
            this.Name = "frmReadAccessSpecificationList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of ReadAccessSpecification";
            this.Load += new System.EventHandler(this.frmReadAccessSpecificationList_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Scan the list of ReadAccessSpecification string and fill the form accordingly.
        /// </summary>
        /// <returns></returns>
        protected override Boolean ScanPropertyString()
        {
            // A null, empty or "---" string means no list; resetting it to "" keeps sProperty
            // non-null so BuildPropertyString can succeed later, and the list stays empty.
            if (String.IsNullOrEmpty(sProperty) || "---" == sProperty)
            {
                sProperty = "";
                return true;
            }
            sProperty = DeleteOuterBrackets(sProperty);
            // Nothing left after DeleteOuterBrackets is handled the same as an empty input.
            if (String.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return (true);
            }

            // Each element ScanSequence returns goes through AddToList; a null result adds no
            // rows.
            string[] subStr = ScanSequence(sProperty);
            if (null != subStr)
            {
                foreach (string str in subStr)
                {
                    AddToList(str);
                }
            }

            return (true);
        }

        /// <summary>
        /// Add a new object/property reference to the list
        /// </summary>
        /// <param name="str"></param>
        void AddToList(String str)
        {
            // Brackets are stripped from a copy only; the row's Tag keeps the caller's string, so
            // BuildPropertyString writes each element back in the form it was received.
            String _reqStr = DeleteUnusedBrackets(str);

            if (_reqStr == null || String.Compare(_reqStr, "") == 0) return;
            else
            {
                string[] subStr = ScanSequence(_reqStr);
                // Only an element that splits into exactly two parts makes a row: part 0 fills the
                // Object ID column and part 1 the property-reference column; any other shape is
                // dropped without notice.
                if (null != subStr && 2 == subStr.Length)
                {
                    ListViewItem item = lv_List.Items.Add(subStr[0]);
                    if (null != item)
                    {
                        item.SubItems.Add(subStr[1]);
                        item.Tag = str;
                    }
                }
            }
        }

		/// <summary>
		/// Assemble the list of ReadAccessSpecification string out of the form controls.
		/// </summary>
		/// <returns></returns>
		protected override Boolean BuildPropertyString()
		{
			// Fails only while sProperty is still null, that is, before ScanPropertyString has
			// normalized it.
			if (null == sProperty) return (false);

			// Worked example: rows tagged "A" and "B" give "(A," then "(A,B," and, once the
			// trailing comma is cut, "(A,B)"; no rows give "()".
			sProperty = "(";
            foreach (ListViewItem item in lv_List.Items)
            {
                sProperty += ((String)item.Tag + ",");
            }

            // The string starts with "(" so it is never empty here; only the trailing comma left
            // by the loop is removed.
            if (sProperty != "" && sProperty[sProperty.Length - 1] == ',') sProperty = sProperty.Remove(sProperty.Length - 1, 1);
			sProperty += ")";
			return (true);
		}

        public frmReadAccessSpecificationList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // ToFlatStyle receives the control collection, so it has to run after
            // InitializeComponent has filled it.
            ToFlatStyle(Controls);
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

		/// <summary>
		/// Any exception while scanning is logged and swallowed, so the dialog still opens with
		/// whatever rows were added before the failure.
		/// </summary>
		private void frmReadAccessSpecificationList_Load(object sender, System.EventArgs e)
		{
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;

            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmReadAccessSpecificationList_Load", ex);
            }
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// A new element starts from an empty string; on OK its text passes through the same
		/// filtering in AddToList as loaded elements.
		/// </summary>
		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			frmReadAccessSpecification frm = new frmReadAccessSpecification();
			frm.SetPropertyString("");

			if (DialogResult.OK == frm.ShowDialog(this))
			{
				AddToList(frm.GetPropertyString());
			}						
		}

		/// <summary>
		/// Only the first selected row is edited. An OK result that is empty after
		/// DeleteUnusedBrackets removes the row, a result that does not split into two parts leaves
		/// it unchanged, and otherwise both columns and the Tag are replaced, the Tag again holding
		/// the unstripped text.
		/// </summary>
		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
			if (lv_List.SelectedItems.Count == 0) return;
			
			frmReadAccessSpecification frm = new frmReadAccessSpecification();
			
			frm.SetPropertyString((String)lv_List.SelectedItems[0].Tag);

			if (DialogResult.OK == frm.ShowDialog(this))
			{
				String _reqStr = frm.GetPropertyString();

				String _reqStrTmp = DeleteUnusedBrackets(_reqStr);

                if (_reqStrTmp != null && String.Compare(_reqStrTmp, "") != 0)
                {
                    string[] subStr = ScanSequence(_reqStrTmp);
                    if (null != subStr && 2 == subStr.Length)
                    {
                        ListViewItem item = lv_List.SelectedItems[0];
                        if (null != item)
                        {
                            item.Text = subStr[0];
                            item.Tag = _reqStr;
                            item.SubItems[1].Text = subStr[1];
                        }
                    }
                }
                else
                {
                    ListViewItem item = lv_List.SelectedItems[0];
                    if (null != item) item.Remove();
                }
			}						
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
            if (lv_List.SelectedItems.Count == 0) return;

            // The confirmation text is the DEL_ELEMENT prefix followed by the Object ID of each
            // selected row, one per line.
            String str = Strings.DtStrings.DEL_ELEMENT;

			foreach (Object o in lv_List.SelectedItems)
			{
                ListViewItem item = (ListViewItem)o;
                str += (item.Text + "\n");
			}

            // Defaults to Yes, so when bSimple is false the selected rows are removed without
            // asking.
            DialogResult ret = DialogResult.Yes;

            if (bSimple)
            {
                ret = MessageBox.Show(this, str, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            if (ret == DialogResult.Yes)
            {
                foreach (Object o in lv_List.SelectedItems)
                {
                    ListViewItem item = (ListViewItem)o;
                    item.Remove();
                }
            }
		}

        /// <summary>
        /// Double-clicking a row behaves exactly like the Edit button.
        /// </summary>
        private void lv_List_DoubleClick(object sender, System.EventArgs e)
        {
            bu_Edit_Click(sender, e);
        }
	}
}
