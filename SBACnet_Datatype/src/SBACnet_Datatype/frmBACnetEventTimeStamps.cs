/*
 * Dialog that edits a fixed list of three event timestamps stored as one text value in the
 * inherited sProperty. On load, that value is split into the three list rows. Double-clicking a
 * row opens a single-timestamp editor, and its result is written back into that row. OK joins the
 * rows' Tag strings back into sProperty. Each row keeps its text in Tag and shows the same text in
 * its second column, so the constructor must add that column before any scan runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace SBACnet_Datatype
{
	public class frmBACnetEventTimeStamps : SBACnet_Datatype.DatatypeBaseForm
	{
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ImageList il_ButtonPics;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_Col;
        private System.Windows.Forms.ColumnHeader ch_Idx;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IContainer components;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("3");
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Idx = new System.Windows.Forms.ColumnHeader();
            this.ch_Col = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Idx,
            this.ch_Col});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 7);
            this.lv_List.MultiSelect = false;
            this.lv_List.Name = "lv_List";
            this.lv_List.Scrollable = false;
            this.lv_List.Size = new System.Drawing.Size(283, 88);
            this.lv_List.TabIndex = 0;
            this.lv_List.UseCompatibleStateImageBehavior = false;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Idx
            // 
            this.ch_Idx.Text = "Index";
            this.ch_Idx.Width = 42;
            // 
            // ch_Col
            // 
            this.ch_Col.Text = "Timestamp";
            this.ch_Col.Width = 238;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(216, 115);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(136, 115);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 34;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 103);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(288, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // il_ButtonPics
            // 
            this.il_ButtonPics.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.il_ButtonPics.ImageSize = new System.Drawing.Size(15, 15);
            this.il_ButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // frmBACnetEventTimeStamps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(298, 148);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.lv_List);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetEventTimeStamps";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetEventTimestamps";
            this.Load += new System.EventHandler(this.frmBACnetEventTimeStamps_Load);
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Empty or "---" input clears the value and leaves every row blank. More than three parts
		/// returns false and changes no row. Fewer than three fill rows from the top and leave the
		/// rest with their empty tags.
		/// </summary>
		protected override bool ScanPropertyString()
		{
			if( String.IsNullOrEmpty( sProperty ) || sProperty == "---" )
			{
				sProperty = "";
				return true;
			}
			sProperty = DeleteOuterBrackets( sProperty );

			if( String.IsNullOrEmpty( sProperty ) )
			{
				sProperty = "";
				return true;
			}

			string[] subStr  = ScanSequence( sProperty );

            if (subStr == null || subStr.Length > 3)
                return false;

            int i = 0;
            foreach (string s in subStr)
            {
                string d = DeleteUnusedBrackets(s) ?? "";

                ListViewItem item = lv_List.Items[i];
                if (item != null)
                {
                    item.Tag = d;
                    item.SubItems[1].Text = d;
                }
                i++;
            }

            return true;

		}

		/// <summary>
		/// Emits one parenthesised entry per row in row order; tags "a", "", "c" give
		/// "((a),(),(c))".
		/// </summary>
		protected override bool BuildPropertyString()
		{
            if (sProperty == null)
                return false;

			sProperty = "(";

			foreach (ListViewItem item in lv_List.Items)
			{
				sProperty += "(" + item.Tag + "),";
			}

			if (sProperty != "" && sProperty[sProperty.Length - 1] == ',')
				sProperty = sProperty.Remove(sProperty.Length - 1, 1);

			sProperty += ")";

			return true;
		}

		public frmBACnetEventTimeStamps()
		{
            InitializeComponent();
            ToFlatStyle(this.Controls);
			
			// Gives each designer-made row an empty Tag and a blank second column, so the scan and
			// the double-click handler can index SubItems[1].
			foreach(ListViewItem item in lv_List.Items)
			{
				string tag = "";
				
				item.Tag = tag;
				item.SubItems.Add("");
			}			
		}
		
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

		private void frmBACnetEventTimeStamps_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = bu_OK;
			this.CancelButton = bu_Cancel;

			// A parse failure is logged and swallowed, so the dialog still opens with whatever
			// rows were filled before it.
			try
			{
				ScanPropertyString();
			}
			catch(Exception ex)
			{
                log.Error("frmBACnetEventTimeStamps_Load", ex);
			}
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		private void lv_List_DoubleClick(object sender, System.EventArgs e)
		{
            if (lv_List.SelectedItems.Count == 0) return;
			frmBACnetTimeStamp bacntimeStampForm = new frmBACnetTimeStamp();

			// The row's stored text seeds the single-timestamp editor. If the editor is not closed
			// with OK, or its trimmed result is null, the row stays unchanged.
			bacntimeStampForm.SetPropertyString((string) lv_List.SelectedItems[0].Tag);
            if (bacntimeStampForm.ShowDialog(this) == DialogResult.OK)
            {
                string r = DeleteUnusedBrackets(bacntimeStampForm.GetPropertyString());
                if (r != null)
                {
                    lv_List.SelectedItems[0].SubItems[1].Text = r;
                    lv_List.SelectedItems[0].Tag = r;
                }
            }
		}								
	}
}
