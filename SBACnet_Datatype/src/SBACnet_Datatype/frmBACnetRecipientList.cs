using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using log4net;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Dialog for editing properties of the type BACnetRecipientList.
	/// It allows to edit a list of BACnetRecipients.
	/// </summary>
    public class frmBACnetRecipientList : DatatypeBaseForm
    {
        // logoutput
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region private variable declaration

        // basic dialog structure

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;

        //own variables
        private System.Windows.Forms.Button bu_Edit;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.ListView lv_List;
        private System.Windows.Forms.ImageList il_ButtonPics;
        private System.Windows.Forms.ColumnHeader ch_Recipient;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetRecipientList));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_Recipient = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.ch_Recipient});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(312, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_Recipient
            // 
            this.ch_Recipient.Text = "Recipient";
            this.ch_Recipient.Width = 286;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(248, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(168, 248);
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
            // frmBACnetRecipientList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(330, 278);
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
            this.Name = "frmBACnetRecipientList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetRecipient";
            this.Load += new System.EventHandler(this.frmBACnetRecipientList_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region private methods

        /// <summary>
        /// Scans the property string and resets the dialog elements .
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // test on emptiness and emptiness sign
            if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
            {
                // An empty list read in here is written back by BuildPropertyString as "()", not
                // as "".
                this.sProperty = "";
                return true;
            }

            // now delete surrounding brackets of the list
            this.sProperty = DeleteOuterBrackets(this.sProperty);

            // test on empitness
            if (string.IsNullOrEmpty(this.sProperty))
            {
                // Nothing left after removing the brackets means an empty list, not an error.
                this.sProperty = "";
                return true;
            }

            // A null result leaves the list empty. The items are appended to whatever lv_List
            // already holds, so this must run only once per dialog.
            string[] recipients = ScanSequence(this.sProperty);

            if (recipients != null)
            {
                foreach (string str in recipients)
                {
                    AddToList(str);
                }
            }
            return true;
        }

        /// <summary>
        /// Method adds the Object-String to the listview
        /// </summary>
        /// <param name="str">string to add</param>
        private void AddToList(string str)
        {
            // The shortened text is only for display. The Tag keeps the full recipient string,
            // because BuildPropertyString and the edit dialog both use the Tag.
            string displayString = DeleteUnusedBrackets(str);

            // test on empitness
            if (displayString == null || string.Compare(displayString, "") == 0) return;

            // taking the string for display ...
            ListViewItem item = lv_List.Items.Add(displayString);
            // ... and also the whole thing for tagging
            if (item != null) item.Tag = str;
        }

        /// <summary>
        /// Generate propertyString out of dialog elements
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (this.sProperty != null)
            {
                // Items tagged "A" and "B" give "(A,B)"; no items give "()". Items are written in
                // list order.
                this.sProperty = "(";
                // count the Items
                foreach (ListViewItem lvItem in this.lv_List.Items)
                {
                    // we have to skip the index
                    this.sProperty += (string)lvItem.Tag + ",";
                }
                // we have to delete the last ',' if it's there
                if (this.sProperty != "" && this.sProperty[this.sProperty.Length - 1] == ',') this.sProperty = this.sProperty.Remove(this.sProperty.Length - 1, 1);
                this.sProperty += ")";

                return true;
            }
            return false;
        }
        #endregion

        #region Form generated stuff
        /// <summary>
        /// Creates a new instance of <see cref="frmBACnetRecipientList"/>
        /// Standard Windows Forms initialisation code after first calls to
        /// InitializeComponent() where also some attributes are initialized.
        /// </summary>
        public frmBACnetRecipientList()
        {
            //
            // Windows Form Designer Unterstuetzung benoetigt
            //
            InitializeComponent();
            ToFlatStyle(this.Controls);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #endregion

        #region event handler
        /// <summary>
        /// Occures when dialog is loading.
        /// prototype-file generated
        /// </summary>
        private void frmBACnetRecipientList_Load(object sender, System.EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;

            // scan propertyString
            // sets controls to states of property
            try
            {
                ScanPropertyString();
            }
            catch (Exception x)
            {
                log.Error("frmBACnetRecipientList_Load", x);
            }
        }

        /// <summary>
        /// Occures when user clicks on the OK-Button.
        /// dialog closes, no break; within prototype-file generated
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            // bu_OK has no DialogResult of its own, so this assignment closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// To add a new recipient this subroutine opens up 
        /// the formular frmBACnetRecipient as a Dialog 
        /// Window with an empty recipient
        /// </summary>
        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            frmBACnetRecipient bac = new frmBACnetRecipient();
            // An empty string leaves the recipient dialog at its designer default recipient. An
            // entry whose display text comes out empty is not added.
            bac.SetPropertyString(""); // initial leer

            // Look for OK on the dialog
            if (bac.ShowDialog(this) == DialogResult.OK)
            {
                // Put Into List-String
                AddToList(bac.GetPropertyString());
            }
        }

        /// <summary>
        /// To edit a recipient this subroutine opens up 
        /// the formular frmBACnetRecipient as a Dialog 
        /// Window with all preset values
        /// </summary>
        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            // something must be selected to work!
            if (lv_List.SelectedItems.Count == 0) return;

            frmBACnetRecipient bac = new frmBACnetRecipient();
            // The full string from the Tag is passed, not the shortened display text.
            bac.SetPropertyString((string)lv_List.SelectedItems[0].Tag);

            // Look for OK on the dialog
            if (bac.ShowDialog(this) == DialogResult.OK)
            {
                // Use it for User-Editing in a List-String 
                string newProp = bac.GetPropertyString();
                // first we get only the necessary part of the property for display
                string displayString = DeleteUnusedBrackets(newProp);

                // testing on emptiness
                if (displayString != null && string.Compare(displayString, "") != 0)
                {
                    // Put Into List-String
                    ListViewItem item = lv_List.SelectedItems[0];
                    // When the edit yields an empty display text, the branch below removes the
                    // entry, so editing can also delete.
                    if (item != null)
                    {
                        // and change text and tag-information
                        item.Text = displayString;
                        item.Tag = newProp; // the whole necessary stuff
                    }
                }
                else
                {
                    // if empty it should not be in the list
                    ListViewItem item = lv_List.SelectedItems[0];
                    if (item != null) item.Remove();
                }
            }
        }

        /// <summary>
        /// To Delete a BACnet recipient from the list, this subroutine 
        /// will delete the selected items from the preset recipient list
        /// </summary>
        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            // something must be selected to work
            if (lv_List.SelectedItems.Count == 0) return;

            // The message is the DEL_ELEMENT text followed by one line per selected item.
            string str = SBACnet_Datatype.Strings.DtStrings.DEL_ELEMENT;
            // show all that will be deleted
            foreach (ListViewItem item in lv_List.SelectedItems)
            {
                str += item.Text + "\n";
            }

            // if not simple mode the dialog will not be activated
            DialogResult yesdel = DialogResult.Yes;
            // With bSimple false, yesdel stays Yes and the selection is removed without a prompt.
            if (bSimple)
            {
                yesdel = MessageBox.Show(this, str, SBACnet_Datatype.Strings.DtStrings.WARNING_HEAD,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }
            if (yesdel == DialogResult.Yes)
            {
                foreach (ListViewItem item in lv_List.SelectedItems)
                {
                    item.Remove();
                }
            }
        }

        /// <summary>
        /// Occures when user double clicks on a list entry
        /// dialog closes, no break; within prototype-file generated
        /// </summary>
        private void lv_List_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-click reuses Edit, which works on the first selected item only.
            bu_Edit_Click(sender, e);
        }
        #endregion
    }
}
