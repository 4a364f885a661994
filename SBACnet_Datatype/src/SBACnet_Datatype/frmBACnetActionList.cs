/*
 * Edits an action list value held in the inherited sProperty string. When the dialog loads,
 * ScanPropertyString splits that string at the separator into a sequence of actions and a
 * description text. It shows the text in the text box and hands each action to AddToList, which
 * stores the raw action in a row's Tag and spreads its fields over the columns. Add and Edit get
 * action strings from a frmBACnetActionCommand dialog. OK rebuilds sProperty from the row Tags and
 * the text box before setting DialogResult, while Cancel closes without rebuilding.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using log4net;

namespace SBACnet_Datatype
{
    public class frmBACnetActionList : DatatypeBaseForm
    {
        private Button bu_Cancel;
        private Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ColumnHeader ch_Device;
        private System.Windows.Forms.ColumnHeader ch_Property;
        private System.Windows.Forms.ColumnHeader ch_Value;
        private System.Windows.Forms.ColumnHeader ch_Prio;
        private System.Windows.Forms.ColumnHeader ch_PostDelay;
        private System.Windows.Forms.ColumnHeader ch_Quit;
        private System.Windows.Forms.ColumnHeader ch_Write;
        /// <summary>
        /// Images 0, 1 and 2 are used by the Add, Edit and Delete buttons through their ImageIndex.
        /// </summary>
        private System.Windows.Forms.ImageList ilButtonPics;
        private System.Windows.Forms.Label txtActionText;
        private System.Windows.Forms.TextBox tbActionText;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Builds the controls. The seven columns are in the order AddToList fills them: device,
        /// property, then five value fields starting at column 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetActionList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Device = new System.Windows.Forms.ColumnHeader();
            this.ch_Property = new System.Windows.Forms.ColumnHeader();
            this.ch_Value = new System.Windows.Forms.ColumnHeader();
            this.ch_Prio = new System.Windows.Forms.ColumnHeader();
            this.ch_PostDelay = new System.Windows.Forms.ColumnHeader();
            this.ch_Quit = new System.Windows.Forms.ColumnHeader();
            this.ch_Write = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.txtActionText = new System.Windows.Forms.Label();
            this.tbActionText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Device,
            this.ch_Property,
            this.ch_Value,
            this.ch_Prio,
            this.ch_PostDelay,
            this.ch_Quit,
            this.ch_Write});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 40);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(728, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Device
            // 
            this.ch_Device.Text = "Device (optional)";
            this.ch_Device.Width = 107;
            // 
            // ch_Property
            // 
            this.ch_Property.Text = "Property Identifier";
            this.ch_Property.Width = 121;
            // 
            // ch_Value
            // 
            this.ch_Value.Text = "Value";
            this.ch_Value.Width = 98;
            // 
            // ch_Prio
            // 
            this.ch_Prio.Text = "Priority (optional)";
            this.ch_Prio.Width = 91;
            // 
            // ch_PostDelay
            // 
            this.ch_PostDelay.Text = "Post Delay (optional)";
            this.ch_PostDelay.Width = 113;
            // 
            // ch_Quit
            // 
            this.ch_Quit.Text = "Quit on Failure";
            this.ch_Quit.Width = 88;
            // 
            // ch_Write
            // 
            this.ch_Write.Text = "Write Successfull";
            this.ch_Write.Width = 97;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(656, 280);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(576, 280);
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
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 264);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(728, 4);
            this.pa_Seperator_001.TabIndex = 33;
            // 
            // bu_Edit
            // 
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.ilButtonPics;
            this.bu_Edit.Location = new System.Drawing.Point(104, 225);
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
            this.bu_Add.Location = new System.Drawing.Point(8, 225);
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
            this.bu_Del.Location = new System.Drawing.Point(200, 225);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 38;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // txtActionText
            // 
            this.txtActionText.Location = new System.Drawing.Point(8, 8);
            this.txtActionText.Name = "txtActionText";
            this.txtActionText.Size = new System.Drawing.Size(120, 23);
            this.txtActionText.TabIndex = 39;
            this.txtActionText.Text = "Action Text:";
            this.txtActionText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbActionText
            // 
            this.tbActionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbActionText.Location = new System.Drawing.Point(136, 9);
            this.tbActionText.Name = "tbActionText";
            this.tbActionText.Size = new System.Drawing.Size(600, 20);
            this.tbActionText.TabIndex = 40;
            this.tbActionText.Text = "";
            // 
            // frmBACnetActionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(746, 320);
            this.Controls.Add(this.tbActionText);
            this.Controls.Add(this.txtActionText);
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
            this.Name = "frmBACnetActionList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetActionList";
            this.Load += new System.EventHandler(this.frmBACnetActionList_Load);
            this.ResumeLayout(false);
        }

        protected override bool ScanPropertyString()
        {
            // Empty and "---" both mean no value. They are stored as "" rather than null, so
            // BuildPropertyString (which only refuses null) still produces output.
            if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
            {
                this.sProperty = "";
                return true;
            }

            string sActions = "";
            string sText = "";
            // Everything before the first separator is the action list. The rest is the
            // description text.
            int iSepPos = sProperty.IndexOf(DatatypeInterface.sepString);
            if (iSepPos > -1)
            {
                sActions = sProperty.Substring(0, iSepPos);
                // The text is what remains once the action part and its separator are taken out.
                // With separator S, the value (a)S"t" gives the action part (a) and the text "t",
                // whose quotes are removed below.
                sText = sProperty.Replace(sActions + DatatypeInterface.sepString, "");
            }
            else
                sActions = sProperty;

            sActions = DeleteOuterBrackets(sActions);
            sText = DeleteOuterBrackets(sText);
            // Both parts are null-checked after bracket removal, so either part may be missing.
            if (sActions == null)
                sActions = "";

            if (sText == null)
                sText = "";
            else
            {
                // Surrounding quotes are removed, and a text of "---" counts as no text.
                sText = sText.Trim('"');
                if (sText.Trim() == "---") sText = "";
            }

            tbActionText.Text = sText.Trim('"');

            // An action part ending in ")" is split into several actions. Otherwise the whole part
            // is read as one action.
            string[] list = sActions.EndsWith(")") ? ScanSequence(sActions) : new string[] { sActions };
            // A null result from ScanSequence adds no rows. Each action that splits into fewer
            // than 8 fields is dropped by AddToList.
            if (list != null)
                foreach (string action in list)
                    this.AddToList(action);

            return true;
        }

        protected void AddToList(string str)
        {
            // Fewer than 8 fields adds no row. With 9 fields, field 0 is the device and fields 1-3
            // are the property. Otherwise there is no device, the property is fields 0-2, and the
            // first column stays empty. For example, 9 fields put dev[4..8] into five columns, and
            // 8 fields put dev[3..7] into the same five columns.
            string[] dev = ScanSequence(DeleteUnusedBrackets(str));
            if (dev != null && dev.Length >= 8)
            {
                string com = "";
                string prop = "";
                int nextValue = 4; 
                if (dev.Length == 9)
                {
                    com = dev[0];
                    prop = dev[1] + "," + dev[2] + "," + dev[3];
                }
                else
                {
                    prop = dev[0] + "," + dev[1] + "," + dev[2];
                    nextValue = 3;
                }

                // With 8 fields the device text is empty, so the first column of that row is
                // blank.
                ListViewItem lvItem = lv_List.Items.Add(com);
                // Tag keeps the raw command string. BuildPropertyString joins only the Tags, so
                // the column texts are display only.
                lvItem.Tag = str;
                lvItem.SubItems.Add(prop);
                if (lvItem != null)
                {
                    // With 8 or 9 fields this adds five subitems, which fill columns 2 to 6
                    // (value, priority, post delay, quit, write).
                    for (int i = nextValue; i < dev.Length; i++)
                    {
                        lvItem.SubItems.Add(dev[i]);
                    }
                }
            }
        }

        protected override bool BuildPropertyString()
        {
            // A null value is left untouched and nothing is built.
            if (this.sProperty == null) return false;

            // The result has the form "(a,b)" + separator + text. An empty list gives "()"
            // followed by the separator and the text.
            this.sProperty = "(";
            foreach (ListViewItem lvItem in lv_List.Items)
            {
                // Each Tag is the raw action string stored by AddToList or bu_Edit_Click.
                this.sProperty += (string)lvItem.Tag + ",";
            }
            // Drops the comma after the last Tag. For two rows with Tags a and b, the string goes
            // from "(a,b," to "(a,b)" once the next line runs. With no rows it is just "(" and
            // nothing is removed.
            if (this.sProperty != "" && this.sProperty[this.sProperty.Length - 1] == ',') this.sProperty = this.sProperty.Remove(this.sProperty.Length - 1, 1);
            this.sProperty += ")";

            // The text box content is appended as typed, with no quotes added.
            this.sProperty += DatatypeInterface.sepString + tbActionText.Text;

            return true;
        }

        public frmBACnetActionList()
        {
            InitializeComponent();
            // ToFlatStyle works on the created controls, so it must follow InitializeComponent.
            ToFlatStyle(this.Controls);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void frmBACnetActionList_Load(object sender, System.EventArgs e)
        {
            // Enter runs bu_OK_Click, which builds the string before the dialog closes.
            this.AcceptButton = this.bu_OK;
            // bu_Cancel carries DialogResult.Cancel, so Escape or the Cancel button closes the
            // dialog without calling BuildPropertyString.
            this.CancelButton = this.bu_Cancel;
            try
            {
                // Parse errors are logged. The dialog still opens with whatever rows were added
                // before the error.
                ScanPropertyString();
            }
            catch (Exception Exc)
            {
                log.Error(MethodInfo.GetCurrentMethod().Name, Exc);
            }
        }

        /// <summary>
        /// bu_OK has no DialogResult of its own, so the dialog closes only when this handler sets
        /// it, after the string is built.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Starts the command dialog from an empty string. An empty result adds nothing, and a
        /// result with fewer than 8 fields is dropped by AddToList without a message.
        /// </summary>
        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetActionCommand dlg = new frmBACnetActionCommand();

            // If not in simple mode, all allowed
            if (bSimple)
                dlg.TypeAny = AnyType.Std;

            dlg.SetPropertyString("");
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string str = dlg.GetPropertyString();
                if (str != "")
                {
                    AddToList(str);
                }
            }

        }

        /// <summary>
        /// Only the first selected row is edited, even when several rows are selected.
        /// </summary>
        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            // With no selection there is nothing to edit. A double-click on empty space ends here
            // too.
            if (lv_List.SelectedItems.Count == 0) return;

            frmBACnetActionCommand dlg = new frmBACnetActionCommand();

            // If not in simple mode, all allowed
            if (bSimple)
                dlg.TypeAny = AnyType.Std;

            // The command dialog starts from the stored raw string, not from the column texts.
            dlg.SetPropertyString((string)lv_List.SelectedItems[0].Tag);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string str = dlg.GetPropertyString();
                // This repeats AddToList's field layout and must be kept in step with it.
                string[] dev = ScanSequence(DeleteUnusedBrackets(str));
                // If the returned string has fewer than 8 fields, the row keeps its old Tag and
                // column texts.
                if (dev != null && dev.Length >= 8)
                {
                    string com = "";
                    string prop = "";
                    int nextValue = 4;
                    if (dev.Length == 9)
                    {
                        com = dev[0];
                        prop = dev[1] + "," + dev[2] + "," + dev[3];
                    }
                    else
                    {
                        prop = dev[0] + "," + dev[1] + "," + dev[2];
                        nextValue = 3;
                    }

                    lv_List.SelectedItems[0].Text = com;
                    lv_List.SelectedItems[0].Tag = str;
                    lv_List.SelectedItems[0].SubItems[1].Text = prop;
                    // Column 0 is the device and column 1 is the property, so the values start at
                    // column 2. They overwrite the subitems that AddToList created.
                    int ii = 2;
                    for (int i = nextValue; i < dev.Length; i++)
                    {
                        lv_List.SelectedItems[0].SubItems[ii].Text = dev[i];
                        ii++;
                    }
                }
            }
        }

        /// <summary>
        /// Removing a row also removes its Tag from what BuildPropertyString joins, so the deleted
        /// actions are gone from the rebuilt value.
        /// </summary>
        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0) return;

            // The prompt lists the first-column text (the device, which may be empty) of each
            // selected row.
            string str = SBACnet_Datatype.Strings.DtStrings.DEL_ELEMENT;
            foreach (object lvIt in lv_List.SelectedItems)
            {
                ListViewItem listviewItem = (ListViewItem)lvIt;
                // Each device text is followed by a newline. Two rows with devices d1 and d2 give
                // DEL_ELEMENT followed by "d1\nd2\n".
                str += listviewItem.Text + "\n";
            }

            DialogResult action = DialogResult.Yes;
            // The confirmation is only asked in simple mode. Otherwise the deletion is immediate.
            if (bSimple)
            {
                action = MessageBox.Show(this, str, SBACnet_Datatype.Strings.DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            if (action == DialogResult.Yes)
            {
                foreach (object lvIt in lv_List.SelectedItems)
                {
                    ListViewItem listviewItem = (ListViewItem)lvIt;
                    listviewItem.Remove();
                }
            }
        }

        /// <summary>
        /// Double-clicking the list opens the same edit dialog as the Edit button.
        /// </summary>
        private void lv_List_DoubleClick(object sender, System.EventArgs e)
        {
            this.bu_Edit_Click(sender, e);
        }
    }
}
