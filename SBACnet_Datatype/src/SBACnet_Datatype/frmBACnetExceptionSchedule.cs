/*
 * Dialog that edits a list of special events, with one list row per event, all stored as one text
 * value in the inherited sProperty. On load, ParseToSpecialEvents splits the value into events.
 * Each event becomes a row whose Text and two subitems show the event's three parts, while its Tag
 * keeps the whole event text. Add and Edit run a frmBACnetSpecialEvent editor and store its result
 * in the same shape, and OK joins the Tags back into sProperty. A ListViewCopyPasteManager routes
 * copy, cut, paste and paste checks on the list to this form, using the same parenthesised text
 * that BuildPropertyString writes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using log4net;
using System.Reflection;

namespace SBACnet_Datatype
{
	public class frmBACnetExceptionSchedule : DatatypeBaseForm
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Wraps lv_Day; its CopyPaste events are answered by _copyPaster_CopyPaste.
        /// </summary>
        private ListViewCopyPasteManager _copyPaster;

        private System.Windows.Forms.ImageList il_ButtonPics;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ListView lv_Day;
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.ColumnHeader ch_Period;
        private System.Windows.Forms.ColumnHeader ch_TimeValue;
        private System.Windows.Forms.ColumnHeader ch_Priority;
        private IContainer components;

        #region Windows Form Designer generated code
		
		public frmBACnetExceptionSchedule()
		{
			InitializeComponent();
            ToFlatStyle(this.Controls);

            // Must come after InitializeComponent, since lv_Day does not exist before it.
            _copyPaster = new ListViewCopyPasteManager(lv_Day);
            _copyPaster.CopyPaste += new EventHandler<CopyPasteEventArgs>(_copyPaster_CopyPaste);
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

		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetExceptionSchedule));
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.lv_Day = new System.Windows.Forms.ListView();
            this.ch_Period = new System.Windows.Forms.ColumnHeader();
            this.ch_TimeValue = new System.Windows.Forms.ColumnHeader();
            this.ch_Priority = new System.Windows.Forms.ColumnHeader();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            this.bu_Add.Location = new System.Drawing.Point(8, 280);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Size = new System.Drawing.Size(89, 25);
            this.bu_Add.TabIndex = 43;
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            // 
            // bu_Del
            // 
            this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Del.ImageIndex = 2;
            this.bu_Del.ImageList = this.il_ButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(200, 280);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 45;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(328, 328);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 42;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(248, 328);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 41;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 312);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(392, 4);
            this.pa_Seperator_001.TabIndex = 40;
            // 
            // lv_Day
            // 
            this.lv_Day.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Period,
            this.ch_TimeValue,
            this.ch_Priority});
            this.lv_Day.FullRowSelect = true;
            this.lv_Day.GridLines = true;
            this.lv_Day.LabelWrap = false;
            this.lv_Day.Location = new System.Drawing.Point(8, 8);
            this.lv_Day.Name = "lv_Day";
            this.lv_Day.Size = new System.Drawing.Size(392, 264);
            this.lv_Day.Sorting = System.Windows.Forms.SortOrder.None;
            this.lv_Day.TabIndex = 39;
            this.lv_Day.View = System.Windows.Forms.View.Details;
            this.lv_Day.DoubleClick += new System.EventHandler(this.bu_Edit_Click);
            // 
            // ch_Period
            // 
            this.ch_Period.Text = "Period";
            this.ch_Period.Width = 143;
            // 
            // ch_TimeValue
            // 
            this.ch_TimeValue.Text = "Time Definition";
            this.ch_TimeValue.Width = 156;
            // 
            // ch_Priority
            // 
            this.ch_Priority.Text = "Priority";
            this.ch_Priority.Width = 87;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.il_ButtonPics;
            this.bu_Edit.Location = new System.Drawing.Point(104, 280);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 44;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // frmBACnetExceptionSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 358);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.lv_Day);
            this.Controls.Add(this.bu_Edit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetExceptionSchedule";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetExceptionSchedule";
            this.Load += new System.EventHandler(this.frmBACnetExceptionSchedule_Load);
            this.ResumeLayout(false);

        }
		#endregion

		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			frmBACnetSpecialEvent specialEvent = new frmBACnetSpecialEvent();
            // The editor gets this form's TypeAny and a fixed default event text to start from.
            specialEvent.TypeAny = this.TypeAny;
            specialEvent.SetPropertyString("([0] ([0] (?,?-?-?)),(),1)");

            if (specialEvent.ShowDialog(this) == DialogResult.OK)
            {
                string[] str; 
                ListViewItem item = null;
                str = ScanSequence(specialEvent.GetPropertyString());

                // The editor's result is added only when it splits into exactly three parts, which
                // fill the three columns; anything else is dropped without a message.
                if (str != null && str.Length == 3)
                {
                    item = lv_Day.Items.Add(str[0]);
                    if (item != null)
                    {
                        item.Tag = DeleteUnusedBrackets(specialEvent.GetPropertyString());
                        item.SubItems.Add(str[1]);
                        item.SubItems.Add(str[2]);
                    }
                }
            }
		}

		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
            // With no selection nothing happens. The first selected row is updated only when the
            // editor returns OK and its text splits into three parts.
            if (lv_Day.SelectedItems.Count == 0) return;

			frmBACnetSpecialEvent specialEvent = new frmBACnetSpecialEvent();
			specialEvent.TypeAny = this.TypeAny;
			specialEvent.SetPropertyString((string) lv_Day.SelectedItems[0].Tag);

            if (specialEvent.ShowDialog(this) == DialogResult.OK)
            {
                string[] str = ScanSequence(specialEvent.GetPropertyString());
                if (str != null && str.Length == 3)
                {
                    lv_Day.SelectedItems[0].Text = str[0];
                    lv_Day.SelectedItems[0].Tag = DeleteUnusedBrackets(specialEvent.GetPropertyString());
                    lv_Day.SelectedItems[0].SubItems[1].Text = str[1];
                    lv_Day.SelectedItems[0].SubItems[2].Text = str[2];
                }
            }
		}

		protected override bool ScanPropertyString()
		{
			if(String.IsNullOrEmpty(sProperty) || sProperty == "---")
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


            // Each returned array holds the whole event text followed by its three parts. If none
            // parse, sProperty is cleared so the empty list and the value agree.
            List<string[]> listOfSpecialEvents = ParseToSpecialEvents(sProperty, this, false);

            if (listOfSpecialEvents != null && listOfSpecialEvents.Count > 0)
            {
                foreach (string[] listOfSpecialEvent in listOfSpecialEvents)
                {
                    ListViewItem item = lv_Day.Items.Add(listOfSpecialEvent[1]);
                    if (item != null)
                    {
                        item.Tag = DeleteUnusedBrackets(listOfSpecialEvent[0]);
                        item.SubItems.Add(listOfSpecialEvent[2]);
                        item.SubItems.Add(listOfSpecialEvent[3]);
                    }
                }
            }
            else
                sProperty = "";
			
			return true;
		}

        /// <summary>
        /// Splits a value into special events and returns four strings per event: the event text
        /// passed through DeleteUnusedBrackets, then the three parts ScanSequence finds in it.
        /// Events that do not yield exactly three parts are skipped, and empty input gives an empty
        /// list. The form argument only supplies the bracket and sequence helpers.
        /// </summary>
        internal static List<string[]> ParseToSpecialEvents(string sProperty, DatatypeBaseForm form, bool silent)
        {
            List<string[]> listOfSpecialEvents = new List<string[]>();

            if (!string.IsNullOrEmpty(sProperty))
            {
                int intIdxSubStr = -1;
                int intIdxSqStr = -1;

                intIdxSubStr = sProperty.IndexOf("(");
                intIdxSqStr = sProperty.IndexOf("[");

                string[] specialEvents = new string[] { sProperty };
                // The value is split as a sequence only when a "(" comes before the first "[". For
                // example, "([0] a),([1] b)" has "(" at 0 and "[" at 1, so it is split, while "[0]
                // a,b,1" is taken as one event. With no "[" at all, the bracket index is -1, so
                // the value is also taken as one event.
                if (intIdxSubStr > -1 && intIdxSubStr < intIdxSqStr)
                {
                    specialEvents = form.ScanSequence(sProperty);
                }

                foreach (string curSpecialEvent in specialEvents)
                {
                    string unUsedBracktSpecialEvent = form.DeleteUnusedBrackets(curSpecialEvent);
                    string[] str = form.ScanSequence(unUsedBracktSpecialEvent);
                    if (str != null && str.Length == 3)
                    {
                        List<string> parts = new List<string>();
                        parts.Add(form.DeleteUnusedBrackets(curSpecialEvent));
                        parts.Add(str[0]);
                        parts.Add(str[1]);
                        parts.Add(str[2]);

                        listOfSpecialEvents.Add(parts.ToArray());
                    }
                }
            }

            return listOfSpecialEvents;
        }

		/// <summary>
		/// Rows with a null Tag are skipped and the rest are wrapped and joined. Tags "e1" and "e2"
		/// give "((e1),(e2))", and an empty list gives "()". Always returns true.
		/// </summary>
		protected override bool BuildPropertyString()
		{
            List<string> listOfSpecialEvents = new List<string>();
			
			foreach (ListViewItem item in lv_Day.Items)
            {
                if (item.Tag != null)
                {
                    listOfSpecialEvents.Add(String.Format("({0})", item.Tag));
                }
            }

            string sOfSpecialEvents = "";
                if (listOfSpecialEvents.Count > 0)
                {
                    sOfSpecialEvents = string.Join(",", listOfSpecialEvents.ToArray());
                }


            sProperty = String.Format("({0})", sOfSpecialEvents);


			return true;
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			if(lv_Day.SelectedItems.Count == 0)
				return;
	
			// The prompt lists each selected row's period text on its own line after the fixed
			// warning text.
			string str = Strings.DtStrings.DEL_ELEMENT;
			foreach(ListViewItem item in lv_Day.SelectedItems)
			{
				str += item.Text + "\n";
			}
	
			DialogResult dr = DialogResult.Yes;

			// Confirmation is asked only when bSimple is true; otherwise the selected rows are
			// deleted at once.
			if( bSimple == true )
			{
				dr = MessageBox.Show(this, str, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			}
            if (dr == DialogResult.Yes)
            {
                foreach (ListViewItem item in lv_Day.SelectedItems)
                {
                    item.Remove();
                }
            }
        }
		
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void frmBACnetExceptionSchedule_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Parse errors are logged rather than shown, and the dialog opens with the rows filled
            // so far.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetExceptionSchedule_Load", ex);
            }
        }

		#region IExternalCopyPaste Members

        private void _copyPaster_CopyPaste(object sender, CopyPasteEventArgs e)
        {
            // Only events from this form's own manager are handled. e.Epics carries the text in
            // both directions, and for canPaste, e.ReturnValue reports whether that text parses to
            // at least one event.
            if (e != null && ReferenceEquals(sender, _copyPaster))
            {
                switch (e.Event)
                {
                    case CopyPasteEvents.copy:
                        e.Epics = GetSelectedValuesString();
                        break;
                    case CopyPasteEvents.paste:
                        SetInsertString(e.Epics);
                        break;
                    case CopyPasteEvents.cut:
                        RemoveSelectedValues();
                        break;
                    case CopyPasteEvents.canPaste:
                        e.ReturnValue = CheckInsertString(e.Epics);
                        break;
                }
            }
        }

		/// <summary>
		/// Returns the selected rows as "(tag),(tag)" in index order, which is the inner part of
		/// what BuildPropertyString writes, or "" when no selected row has a tag. When the tags
		/// contain a "[", the leading "(" comes first, so pasting this text lets
		/// ParseToSpecialEvents split it again.
		/// </summary>
		private string GetSelectedValuesString()
		{
			string epics = "";

            List<string> listOfSelectedSpecialEvents = new List<string>();

            foreach (int item in this.lv_Day.SelectedIndices)
            {
                ListViewItem listItem = this.lv_Day.Items[item];
                if (listItem != null && listItem.Tag != null)
                {
                    listOfSelectedSpecialEvents.Add(String.Format("({0})", listItem.Tag));
                }
            }

            if (listOfSelectedSpecialEvents.Count > 0)
            {
                epics = string.Join(",", listOfSelectedSpecialEvents.ToArray());
            }


			return epics;
		}

		/// <summary>
		/// Pasted events are appended after the existing rows. Their Tag is already bracket-trimmed
		/// by ParseToSpecialEvents, and text that yields no events adds nothing.
		/// </summary>
		private void SetInsertString(string epics)
		{
			List<string[]> tmpListOfSpecialEvents;
			if( CheckInsertString(epics, out tmpListOfSpecialEvents))
			{
                if (tmpListOfSpecialEvents != null)
                {
                    foreach (string[] tmpSpecialEvents in tmpListOfSpecialEvents)
                    {
                        ListViewItem item = lv_Day.Items.Add(tmpSpecialEvents[1]);
                        if (item != null)
                        {
                            item.Tag = tmpSpecialEvents[0];
                            item.SubItems.Add(tmpSpecialEvents[2]);
                            item.SubItems.Add(tmpSpecialEvents[3]);
                        }
                    }
                }
			}
		}

        private bool CheckInsertString(string epics)
        {
            List<string[]> tmpListOfSpecialEvents;
            return CheckInsertString(epics, out tmpListOfSpecialEvents);
        }

		/// <summary>
		/// Returns true with the parsed events in vals when the text yields at least one event.
		/// Empty text, or text with no valid events, gives false and a null vals.
		/// </summary>
		private bool CheckInsertString(string epics, out List<string[]> vals)
		{
			bool retVal = false;

			if(!string.IsNullOrEmpty(epics))
			{
                retVal = CreateSpecialEvents(epics, out vals);
                retVal = !(vals == null);
			}
            else
                vals = null;


			return retVal;

		}

        /// <summary>
        /// Turns an empty parse result into null, so callers can test vals for null alone.
        /// </summary>
        private bool CreateSpecialEvents(string epics, out List<string[]> stringList)
        {
            bool retVal = false;

            if (!String.IsNullOrEmpty(epics))
            {
                stringList = ParseToSpecialEvents(epics, this, true);
                retVal = stringList != null && stringList.Count > 0;
                if( !retVal ) stringList = null;
            }
            else
                stringList = null;

            return retVal;
        }

		/// <summary>
		/// Selected rows are collected first and removed afterwards, so Items is not changed while
		/// it is being enumerated.
		/// </summary>
		private void RemoveSelectedValues()
		{
            List<ListViewItem> itemsToRemove = new List<ListViewItem>();
			
			foreach (object o in this.lv_Day.Items)
			{
				ListViewItem item = (ListViewItem) o;
				if (item.Selected)
				{
                    itemsToRemove.Add(item);
				}
			}

            foreach (ListViewItem itemToRemove in itemsToRemove)
            {
                ListViewItem item = itemToRemove;
                lv_Day.Items.Remove(item);
            }
        }
		#endregion
	}																										
}
