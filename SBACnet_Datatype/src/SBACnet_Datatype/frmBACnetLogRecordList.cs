/*
 * Edits a list of log records that is held as one bracketed string in sProperty. On load,
 * ScanPropertyString strips the outer brackets and splits the text into elements. Each element
 * goes through AddToList, which shows its first three values as columns and keeps the raw element
 * text in the item's Tag. Add and Edit hand a single element to a frmBACnetLogRecord dialog and
 * put its result back into the list. OK rebuilds sProperty from the stored Tags, not from the
 * column texts. Delete removes the selected items.
 */
namespace SBACnet_Datatype
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Strings;


	/// <summary>
	/// Summary description for frmBACnetLogRecordList.
	/// </summary>
	public class frmBACnetLogRecordList : DatatypeBaseForm
	{
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Edit;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.Button bu_Del;
		private System.Windows.Forms.ListView lv_List;
		private System.Windows.Forms.ColumnHeader ch_timestamp;
		private System.Windows.Forms.ImageList ilButtonPic;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader ch_LogDate;
		private System.Windows.Forms.ColumnHeader ch_StatusFlags;
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetLogRecordList));
			this.lv_List = new System.Windows.Forms.ListView();
			this.ch_timestamp = new System.Windows.Forms.ColumnHeader();
			this.ch_LogDate = new System.Windows.Forms.ColumnHeader();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Edit = new System.Windows.Forms.Button();
			this.bu_Add = new System.Windows.Forms.Button();
			this.bu_Del = new System.Windows.Forms.Button();
			this.ilButtonPic = new System.Windows.Forms.ImageList(this.components);
			this.ch_StatusFlags = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lv_List
			// 
			this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ch_timestamp,
			this.ch_LogDate,
			this.ch_StatusFlags});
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
			// ch_timestamp
			// 
			this.ch_timestamp.Text = "Timestamp";
			this.ch_timestamp.Width = 102;
			// 
			// ch_LogDate
			// 
			this.ch_LogDate.Text = "Log-Datum";
			this.ch_LogDate.Width = 186;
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
			this.bu_Edit.ImageList = this.ilButtonPic;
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
			// ilButtonPic
			// 
			this.ilButtonPic.ImageSize = new System.Drawing.Size(15, 15);
			this.ilButtonPic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPic.ImageStream")));
			this.ilButtonPic.TransparentColor = System.Drawing.Color.Aqua;
			// 
			// ch_StatusFlags
			// 
			this.ch_StatusFlags.Text = "Status Flags";
			this.ch_StatusFlags.Width = 77;
			// 
			// frmBACnetLogRecordList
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
			this.Name = "frmBACnetLogRecordList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List of BACnetLogRecord";
			this.Load += new System.EventHandler(this.frmBACnetLogRecordList_Load);
			this.ResumeLayout(false);

		}

		protected override bool ScanPropertyString()
		{
			// Vor scannen die äusseren Klammern entfernen
			// Zuerst entfernen
			if( string.IsNullOrEmpty( sProperty) || sProperty == "---" )
			{
				// An empty or "---" value leaves the list empty, and OK will later turn that into
				// "()".
				sProperty = "";
				return true;
			}

			sProperty = DeleteOuterBrackets( sProperty);
			if( string.IsNullOrEmpty( sProperty ))
			{
				sProperty = "";
				return true;
			}

			// Each element of the sequence becomes one row, and a null result leaves the list
			// empty.
			string[] Lines = ScanSequence( sProperty );
			// Alle ScanStrings durchgehen......
			if( Lines != null )
				foreach( string Line in Lines)
				{
					AddToList( Line );
				}
			return true;
		}

		private void AddToList( string str)
		{
			// Auf Klammern überprüfen
			string TempStr = DeleteUnusedBrackets( str );
			// An element that is empty after its brackets are removed is skipped, so it also drops
			// out of the string rebuilt on OK.
			if( TempStr == null || string.Compare( TempStr,"") == 0)
				return;

			string[] Values = ScanSequence( TempStr );
			// An element with fewer than two values is dropped silently, both from the view and
			// from the rebuilt string.
			if( Values == null || Values.Length < 2)
				return;

			ListViewItem lv = lv_List.Items.Add( Values[0]);
			if( lv != null)
			{
				lv.SubItems.Add( Values[1]);
				// Every item gets exactly two subitems, even when the third value is missing,
				// because bu_Edit_Click writes SubItems[2] without checking.
				lv.SubItems.Add( Values.Length > 2 ? Values[2] : "");
				// Im Tag den empfangenen String merken
				lv.Tag = str;
			}

		}

		protected override bool BuildPropertyString()
		{
			// A null sProperty is refused, so the caller's value stays null.
			if( sProperty == null)
				return false;

			sProperty = "(";
			foreach( ListViewItem lv in lv_List.Items)
			{
				// The untouched element string from each Tag is written back. Items tagged A and B
				// give "(A,B,", which the next step trims to "(A,B)".
				sProperty += (string)lv.Tag + ",";
			}
			// This only strips the trailing comma. With no items the text is just "(", so nothing
			// is removed and the result is "()".
			if(( sProperty != "") && ( sProperty[ sProperty.Length -1] == ','))
				sProperty = sProperty.Remove( sProperty.Length -1, 1);

			sProperty +=")";
			return true;
		}

		public frmBACnetLogRecordList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Format der Controls anpassen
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


		// ----------------------------------------------------------------------------
		// Initialisierungen
		private void frmBACnetLogRecordList_Load( object sender, System.EventArgs e)
		{
			// Buttons zum dialog hinzufügen
			this.AcceptButton = bu_OK;
			// AcceptButton makes Enter run bu_OK_Click.
			this.CancelButton = bu_Cancel;

			// A scan that throws is logged, and the form still opens with whatever rows were added
			// before the exception.
			try
			{
				// Jetzt den String scannen
				ScanPropertyString();
			}
			catch( Exception exc )
			{
				log.Error( "frmBACnetLogRecordList_Load", exc);
			}
		}

		// ----------------------------------------------------------------------------
		// Events
		private void bu_OK_Click( object sender, System.EventArgs e)
		{
			BuildPropertyString();
			// Assigning DialogResult closes the modal form. The return value of
			// BuildPropertyString is not checked.
			DialogResult = DialogResult.OK;
		}

		// ----------------------------------------------------------------------------
		private void bu_Add_Click( object sender, System.EventArgs e)
		{
			frmBACnetLogRecord frm = new frmBACnetLogRecord();
			// An empty string starts the record dialog with a new record.
			frm.SetPropertyString("");
			if( frm.ShowDialog( this) == DialogResult.OK)
			{
				// If the returned record cannot be split into at least two values, AddToList adds
				// nothing.
				AddToList( frm.GetPropertyString() );
			}

		}

		// ----------------------------------------------------------------------------
		private void bu_Edit_Click( object sender, System.EventArgs e)
		{
			if( lv_List.SelectedItems.Count == 0)
				return;

			frmBACnetLogRecord frm = new frmBACnetLogRecord();
			// The record dialog receives the raw element text kept in Tag, not the column texts.
			frm.SetPropertyString( (string)lv_List.SelectedItems[0].Tag);
			if( frm.ShowDialog( this) == DialogResult.OK)
			{
				string tempStr = frm.GetPropertyString();
				string str = DeleteUnusedBrackets( tempStr );
				// A record that comes back empty after bracket removal takes the else branch,
				// which deletes the selected item.
				if( str != null && string.Compare( str,"") != 0)
				{
					// Value-String scannen
					string[] Values = ScanSequence( str );
					// A non-empty result with fewer than two values is ignored, and the item keeps
					// its old text and Tag.
					if( Values == null || Values.Length < 2)
						return;

					// ListView-Item "updaten"
					ListViewItem lv = lv_List.SelectedItems[0];
					if( lv != null)
					{
						lv.Text = Values[0];
						lv.SubItems[1].Text = Values[1];
						// The Tag keeps the string with its brackets, the same form AddToList
						// stores.
						lv.SubItems[2].Text = Values.Length > 2 ? Values[2] : "";

						// Im Tag den empfangenen String merken
						lv.Tag = tempStr;
					}
				}
				else
				{
					ListViewItem lv =lv_List.SelectedItems[0];
					if( lv != null)
						lv.Remove();
				}
			}

		}

		// ----------------------------------------------------------------------------
		private void bu_Del_Click( object sender, System.EventArgs e)
		{
			if( lv_List.SelectedItems.Count == 0)
				return;

			string str = DtStrings.DEL_ELEMENT;
			foreach( ListViewItem lv in lv_List.SelectedItems)
			{
				// The confirmation text lists the first column of each selected item, one per
				// line.
				str += lv.Text + "\n";
			}
			DialogResult result = DialogResult.Yes;
			// The question is asked only when bSimple is set. Otherwise result stays Yes and the
			// items are deleted without asking.
			if( bSimple)
			{
				result =  MessageBox.Show( this, str, DtStrings.WARNING_HEAD, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			}
			if( result == DialogResult.Yes)
			{
				foreach( ListViewItem lv in lv_List.SelectedItems)
				{
					lv.Remove();
				}
			}
		}

		// ----------------------------------------------------------------------------
		private void lv_List_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click behaves exactly like the Edit button.
			bu_Edit_Click(sender, e);
		}

		// ----------------------------------------------------------------------------
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	}
}
