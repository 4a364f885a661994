/*
 * A dialog that edits a weekly schedule as seven day rows, Monday to Sunday, each holding one
 * time-value list in its second column. On load the property string is split into those columns.
 * Double-clicking a row edits that day in a frmBACnetTimeValueList dialog. On OK the seven columns
 * are joined back into one bracketed sequence. Copy, cut and paste come through a
 * ListViewCopyPasteManager event. Copied text uses "[@day@] expr" tags, and pasted text is parsed
 * either by those tags or as bare lists that go to the selected rows.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using log4net;
using System.Reflection;

#endregion

namespace SBACnet_Datatype {
	/// <summary>
	/// This component provides the Dialog for Datatype BACnetWeeklySchedule
	/// </summary>
	public class frmBACnetWeeklySchedule : DatatypeBaseForm {
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// This manager is bound to lv_Week. It raises CopyPaste, and _copyPaster_CopyPaste answers
		/// it.
		/// </summary>
		private ListViewCopyPasteManager _copyPaster = null;

		#region Property declarations
		private Button bu_Cancel;
		private Button bu_OK;
		private Panel pa_Seperator_001;
		private ListView lv_Week;
		private ColumnHeader ch_Day;
		private ColumnHeader ch_Schedule;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors and Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="frmBACnetWeeklySchedule"/> class.
		/// </summary>
		public frmBACnetWeeklySchedule(){
			InitializeComponent();
			ToFlatStyle(this.Controls);

			_copyPaster = new ListViewCopyPasteManager(lv_Week, true);
			_copyPaster.CopyPaste += new EventHandler<CopyPasteEventArgs>(_copyPaster_CopyPaste);
		}

		#endregion

		#region Protected: Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">The disposing.</param>
		protected override void Dispose(bool disposing){
			if(disposing){
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Monday");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Tuesday");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Wednesday");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Thursday");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Friday");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Saturday");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Sunday");
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.lv_Week = new System.Windows.Forms.ListView();
            this.ch_Day = new System.Windows.Forms.ColumnHeader();
            this.ch_Schedule = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(415, 198);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 32;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(335, 198);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 31;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(7, 182);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(480, 4);
            this.pa_Seperator_001.TabIndex = 30;
            // 
            // lv_Week
            // 
            this.lv_Week.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Day,
            this.ch_Schedule});
            this.lv_Week.FullRowSelect = true;
            this.lv_Week.GridLines = true;
            this.lv_Week.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_Week.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.lv_Week.Location = new System.Drawing.Point(8, 8);
            this.lv_Week.MultiSelect = false;
            this.lv_Week.Name = "lv_Week";
            this.lv_Week.Size = new System.Drawing.Size(480, 161);
            this.lv_Week.TabIndex = 33;
            this.lv_Week.UseCompatibleStateImageBehavior = false;
            this.lv_Week.View = System.Windows.Forms.View.Details;
            this.lv_Week.SelectedIndexChanged += new System.EventHandler(this.lv_Week_SelectedIndexChanged);
            this.lv_Week.DoubleClick += new System.EventHandler(this.lv_Week_DoubleClick);
            // 
            // ch_Day
            // 
            this.ch_Day.Text = "Day";
            this.ch_Day.Width = 78;
            // 
            // ch_Schedule
            // 
            this.ch_Schedule.Text = "Schedules";
            this.ch_Schedule.Width = 394;
            // 
            // frmBACnetWeeklySchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(497, 228);
            this.Controls.Add(this.lv_Week);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetWeeklySchedule";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetWeeklySchedule";
            this.Load += new System.EventHandler(this.frmBACnetWeeklySchedule_Load);
            this.ResumeLayout(false);

        }

		#endregion

		#region Private: Methods
		/// <summary>
		/// Displays the datatype string.
		/// </summary>
		/// <returns></returns>
		protected override bool ScanPropertyString(){
			if (string.IsNullOrEmpty(this.sProperty) || (this.sProperty == "---")) {
				this.sProperty = "";
				return true;
			} else {
				this.sProperty = DeleteUnusedBrackets(this.sProperty);
				if (string.IsNullOrEmpty(this.sProperty) || (this.sProperty == "---")) {
					this.sProperty = "";
					return true;
				} else if (this.lv_Week.Items.Count < 7) {
					// The designer adds seven rows, and both parsing and building index rows 0 to
					// 6, so fewer rows are refused.
					MessageBox.Show(this, Strings.DtStrings.ERR_PARSE_WEEKLY_SCHEDULE, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				} else {
					string[] parser = ScanSequence(sProperty);
					if (parser != null) {
						int maxCnt = parser.Length;
						// Entries after the seventh are ignored.
						maxCnt = maxCnt > 7 ? 7 : maxCnt;
						int i;
						// show first the 7 entries
						for (i = 0; i < maxCnt; i++) {
							this.lv_Week.Items[i].SubItems.Add(DeleteOuterBrackets(parser[i]));
						}
						// parser.Length is < 7
						if (parser.Length < 7) { // complete 7 entries
							// Missing days get an empty second column. For example, 5 entries fill
							// rows 0 to 4, then fillCnt is 2 and Saturday and Sunday get "".
							int fillCnt = 7 - parser.Length;
							// add missing entries
							for (i = 0; i < fillCnt; i++) {
								// Add empty string sequence as remainder.
								this.lv_Week.Items[maxCnt + i].SubItems.Add("");
							}
						}
					}

					return true;
				}
			}
		}
		/// <summary>
		/// Builds the datatype string.
		/// </summary>
		/// <returns></returns>
		protected override bool BuildPropertyString(){
			// A null value is refused. Otherwise sProperty is rebuilt from all seven rows.
			if (this.sProperty == null) return false;
			else if (this.lv_Week.Items.Count < 7) {
				MessageBox.Show(this, Strings.DtStrings.ERR_BUILD_WEEKLY_SCHEDULE, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			} else {

				// The result is "(d0,d1,...,d6)". With every day empty it is
				// "((),(),(),(),(),(),())".
				this.sProperty = "(";

				for (int i = 0; i < 7; i++){
					this.sProperty += BuildItemString(this.lv_Week.Items[i]);
					if (i < 6)
						this.sProperty += ",";
				}
				this.sProperty += ")";
				return true;
			}
		}

		private string BuildItemString(ListViewItem item) {

			// A row with no second column, or an empty one, becomes "()".
			string itemString = "()";
			if (item != null
				&& item.SubItems.Count >= 2
				&& !string.IsNullOrEmpty(item.SubItems[1].Text)) {
				// A pasted or edited list already has its outer brackets.
				itemString = GetNumberOfStartingOpenBrackets(item.SubItems[1].Text) < 2 ? string.Format("({0})", item.SubItems[1].Text) : item.SubItems[1].Text;
			}
			return itemString;
		}
		#endregion

		#region Private: GUI handling
		private void lv_Week_SelectedIndexChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// The day's text goes to the list dialog. On OK the result is written back, and the second
		/// column is added if the row lacks one.
		/// </summary>
		private void lv_Week_DoubleClick(object sender, EventArgs e) {
			if (this.lv_Week.SelectedItems.Count == 0)
				return;
			frmBACnetTimeValueList frm = new frmBACnetTimeValueList();
			frm.TypeAny = TypeAny;
			frm.SetPropertyString(lv_Week.SelectedItems[0].SubItems.Count >= 2 ? lv_Week.SelectedItems[0].SubItems[1].Text : "");

			if (frm.ShowDialog(this) == DialogResult.OK) {
				if (lv_Week.SelectedItems[0].SubItems.Count >= 2)
					lv_Week.SelectedItems[0].SubItems[1].Text = frm.GetPropertyString();
				else
					lv_Week.SelectedItems[0].SubItems.Add(frm.GetPropertyString());
			}
		}

		private void frmBACnetWeeklySchedule_Load(object sender, EventArgs e) {
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			try{
				// A parse failure is logged, and the form still shows.
				try{
					this.ScanPropertyString();
				} catch (Exception ex){
					log.Error("frmBACnetWeeklySchedule_Load", ex);
				}
			} catch (Exception ex){
				MessageBox.Show(this, Strings.DtStrings.ERR_PARSE_WEEKLY_SCHEDULE + ex.Message, Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Handles the Click event of the bu_OK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void bu_OK_Click(object sender, EventArgs e) {
			// The designer gives bu_OK a DialogResult of Cancel. This assignment in the Click
			// handler is what makes the dialog return OK.
			this.BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		private void _copyPaster_CopyPaste(object sender, CopyPasteEventArgs e) {
			// Only events from this form's own manager are handled.
			if (e != null && object.ReferenceEquals(sender, this._copyPaster)) {
				switch (e.Event) {
				case CopyPasteEvents.copy:
					// Copy puts each selected day into e.Epics as "[@monday@] (...)\n".
					e.Epics = this.GetSelectedValuesString();
					break;
				case CopyPasteEvents.paste:
					this.SetInsertString(e.Epics, false);
					break;
				case CopyPasteEvents.pastehere:
					this.SetInsertString(e.Epics, true);
					break;
				case CopyPasteEvents.cut:
					// Cut clears the selected days here.
					this.RemoveSelectedValues();
					break;
				case CopyPasteEvents.canPaste:
					// canPaste only checks the text and changes neither values nor selection.
					e.ReturnValue = this.CheckInsertString(e.Epics);
					break;
				}

			}
		}

		private string GetSelectedValuesString() {
			string retval = "";

			string str;
			ListViewItem item;
			foreach (int i in this.lv_Week.SelectedIndices) {
				str = string.Format("[@{0}@] ", this.GetDayOfInt(i));

				item = this.lv_Week.Items[i];
				if (item != null && item.SubItems.Count >= 2) {
					str = string.Format("{0}{1}\n", str, item.SubItems[1].Text);
				}
				retval += str;
			}

			return retval;
		}

		/// <summary>
		/// The check runs with select set to true, so the target rows also become selected. Keys
		/// outside the rows are skipped, and a missing second column is added before it is written.
		/// </summary>
		private void SetInsertString(string epics, bool pasteHere) {

			Dictionary<int, string> vals;
			if (CheckInsertString(epics, out vals, true, pasteHere)) {

				if (vals != null) {
					// Insert clipboardcontents
					ListViewItem item;
					foreach (KeyValuePair<int, string> val in vals) {
						if (val.Key >= 0 && val.Key < lv_Week.Items.Count) {
							item = lv_Week.Items[val.Key];
							if (item.SubItems.Count == 1) {
								item.SubItems.Add("");
							}

							item.SubItems[1].Text = val.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Day names match in any case, and "0" to "6" are accepted as indexes. Anything else gives
		/// null, and CreateDayValues then skips that entry.
		/// </summary>
		private int? GetDayOfString(string day) {
			int? ret = null;
			switch (day.ToLowerInvariant()) {
			case "monday":
				ret = 0;
				break;
			case "tuesday":
				ret = 1;
				break;
			case "wednesday":
				ret = 2;
				break;
			case "thursday":
				ret = 3;
				break;
			case "friday":
				ret = 4;
				break;
			case "saturday":
				ret = 5;
				break;
			case "sunday":
				ret = 6;
				break;
			default:
				int i = 0;
				if (int.TryParse(day, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
					if (i >= 0 && i < 7) {
						ret = i;
                    }
				}
				break;
			}
			return ret;
		}

		/// <summary>
		/// This gives the lowercase names that GetDayOfString reads back. An index outside 0 to 6
		/// gives "".
		/// </summary>
		private string GetDayOfInt(int i) {
			string ret = "";
			switch (i) {
			case 0:
				ret = "monday";
				break;
			case 1:
				ret = "tuesday";
				break;
			case 2:
				ret = "wednesday";
				break;
			case 3:
				ret = "thursday";
				break;
			case 4:
				ret = "friday";
				break;
			case 5:
				ret = "saturday";
				break;
			case 6:
				ret = "sunday";
				break;
			}
			return ret;
		}

		private bool CheckInsertString(string epics) {
			Dictionary<int, string> vals;
			return CheckInsertString(epics, out vals, false, false);
        }

		/// <summary>
		/// This returns true only when CreateDayValues gives a result. Empty text gives false with
		/// vals set to null.
		/// </summary>
		private bool CheckInsertString(string epics, out Dictionary<int, string> vals, bool select, bool pasteHere) {
			bool ret = false;
			if (!string.IsNullOrEmpty(epics)) {
				vals = CreateDayValues(epics, pasteHere, select);
				ret = (vals != null);
			} else {
				vals = null;
			}
			return ret;
		}

		/// <summary>
		/// This maps row indexes to list strings, or returns null when nothing usable is found.
		/// Tagged text goes by day tags, and untagged text goes to the current selection.
		/// </summary>
		private Dictionary<int, string> CreateDayValues(string epics, bool pasteHere, bool select) {

			Dictionary<int, string> retval = null;

			if (!string.IsNullOrEmpty(epics)) {
				if (epics.Trim().StartsWith("[@")) { // Something like: "[@monday@] (()) [@tuesday@] ((...))", 
													// or "[@monday@  ()][@tuesday@  (())]"
					// Split epics to find single expressions for each day
					// - find days with [@...@]
					string s = epics.Trim();
					int applyCount = 0;
					while (!string.IsNullOrEmpty(s) && s.StartsWith("[@")) {
						int iDayStart = s.IndexOf("[@");
						int iDayEnd = s.IndexOf("@]");
						// The day name must be non-empty. For "[@monday@] (x)", iDayEnd is 8, so
						// day is Substring(2, 6), which is "monday".
						if (iDayStart >= 0 && iDayEnd > (iDayStart + 2)) {
							string day = s.Substring(iDayStart + 2, iDayEnd - 2);
							// remove day string and trim
							s = s.Substring(iDayEnd + 2).Trim();

							// - find the next start bracket
							iDayStart = s.IndexOf("[@");
							string expr;
							// The expression runs up to the next tag. The character just before
							// "[@" is dropped and the rest is trimmed.
							if (iDayStart > 0) { // Split expression from remaining string
								expr = s.Substring(0, iDayStart - 1).Trim();
							} else if (iDayStart == 0) { // This expression is empty
								expr = "";
							} else { // last day
								expr = s;
							}
							// The last day has no later tag, so s is left as is and the next
							// StartsWith check ends the loop.
							if (iDayStart >= 0) // not last expression
								s = s.Substring(iDayStart);

							if (CheckBracketConsistency(expr)) {
								string modifiedExpr = expr;
								bool isValid = true;
								int elements = GetNumberOfStartingOpenBrackets(modifiedExpr);
								// An expression with fewer than two leading brackets, such as a
								// single time value, is wrapped until it has two.
								if (elements < 2) {
									// It is possible, that only a TimeValue was used instead of a TimeValueList.
									// Try to create a valid expression.
									while (elements < 2) {
										modifiedExpr = string.Format("({0})", modifiedExpr);
										elements = GetNumberOfStartingOpenBrackets(modifiedExpr);
									}
								} else {
									// Extra outer brackets are removed one level at a time. If a
									// level cannot be removed, the whole paste is refused.
									while (elements > 2) {
										string tmp = DeleteOuterBrackets(modifiedExpr);
										if (tmp.Length < modifiedExpr.Length) { // removed brackets where okay
											modifiedExpr = tmp;
											elements = GetNumberOfStartingOpenBrackets(modifiedExpr);
										} else { // brackets are not removable
											isValid = false;
											break;
										}
									}
								}

								if (isValid) {
									int? dayIndex = GetDayOfString(day);
									// An entry with an unknown day name is skipped, and the loop
									// goes on.
									if (dayIndex.HasValue) {
										if (retval == null)
											retval = new Dictionary<int, string>();

										// Paste writes to the named day. Pastehere ignores the
										// name and fills the selected rows in order, stopping when
										// they run out.
										if (!pasteHere) {
											retval[dayIndex.Value] = modifiedExpr;
											if (select)
												this.lv_Week.Items[dayIndex.Value].Selected = true;
										} else {
											if (applyCount < this.lv_Week.SelectedIndices.Count) {
												int iCurrSelection = this.lv_Week.SelectedIndices[applyCount];
												retval[iCurrSelection] = modifiedExpr;
												if (select)
													this.lv_Week.Items[iCurrSelection].Selected = true;
												applyCount++;
											} else {
												break;
											}
										}
									}
								} else {
									// Any malformed entry discards all values gathered so far, so
									// nothing is pasted.
									retval = null;
									break;
								}
							} else {
								retval = null;
								break;
							}
						} else {
							retval = null;
							break;
						}
					}
				} else { // current selection only

					// Untagged text goes only to the current selection. With no rows selected, the
					// result stays null.
					if (CheckBracketConsistency(epics)) { // Something like "(()(()))" or "(())"

						string epics2 = DeleteUnusedBrackets(epics); // Remove unnecessary brackets
						string[] parser = ScanSequence(epics2);

						if (parser != null && (parser.Length > 0)) {
							int currSelCount = this.lv_Week.SelectedItems.Count;

							if (currSelCount > 0) {
								// A first element with more than two leading brackets means the
								// text holds several lists, one for each day.
								if (GetNumberOfStartingOpenBrackets(parser[0]) > 2) { // parser contains daterange

									// Get indices of selected items as list
									List<int> selectIdx = new List<int>();
									int maxSelIndex = -1;
									int idx;
									if (currSelCount > 0) {
										foreach (int i in this.lv_Week.SelectedIndices) {
											idx = i;
											selectIdx.Add(idx);
											if (idx > maxSelIndex) maxSelIndex = idx;
										}
									}


									// Paste extends the selection down from the highest selected
									// row, stopping after Sunday. For example, with Wednesday (2)
									// selected and three lists, rows 3 and 4 are added.
									if (!pasteHere && parser.Length > currSelCount) {
										// extend selection according to parser
										// extend selection to the end if possible
										int countOfItems = this.lv_Week.Items.Count;
										int currExpand = 1;
										for (idx = currSelCount; idx < parser.Length && (maxSelIndex + currExpand < countOfItems); idx++) {
											selectIdx.Add(maxSelIndex + currExpand);
											if (select)
												this.lv_Week.Items[maxSelIndex + currExpand].Selected = true;
											currExpand++;
										}
									}

									// split daterange into daily values
									int usedCount = 0;
									// Lists are handed out in selection order. Rows beyond the
									// number of lists get nothing.
									foreach (int i in selectIdx) {
										idx = i;
										if (usedCount < parser.Length) {

											if (retval == null)
												retval = new Dictionary<int, string>();

											string expr = DeleteOuterBrackets(parser[usedCount]);
											bool isValid = true;
											// Each list is reduced to two leading brackets. A
											// level that cannot be removed refuses the whole
											// paste.
											while ((GetNumberOfStartingOpenBrackets(expr) > 2)) {
												string tmp = DeleteOuterBrackets(expr);
												if (tmp.Length < expr.Length) { // removed brackets where okay
													expr = tmp;
												} else { // brackets are not removable
													isValid = false;
													break;
												}
											}

											if (isValid) {
												retval[idx] = expr;
												usedCount++;
											} else { // expression parsing went wrong
												retval = null;
												break;
											}
										} else {
											break;
										}
									}

								} else { // selection only
									// A single list, or a single time value wrapped once, goes
									// only to the first selected row. A count of 0 gives no
									// result.
									int elementCount = GetNumberOfStartingOpenBrackets(parser[0]);
									if (elementCount > 0 && elementCount <= 2) {
										if (retval == null)
											retval = new Dictionary<int, string>();

										// Insert TimeValue into selection
										// Adjust to be a TimeValueList
										retval[lv_Week.SelectedIndices[0]] = (elementCount == 2) ? epics : string.Format("({0})", epics);
									}
								}
							}
						}
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Only the text is cleared, and each row keeps its second column.
		/// </summary>
		private void RemoveSelectedValues() {
			foreach (ListViewItem item in this.lv_Week.Items) {
				if (item.Selected && item.SubItems.Count >= 2) {
					item.SubItems[1].Text = "";
				}
			}
		}
		#endregion
	}
}
