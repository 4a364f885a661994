/*
 * Lets the user edit an array of unsigned values that is held as a property string. On load, the
 * inherited sProperty is parsed into list rows, and each row carries its value in both Text and
 * Tag. Add and Edit open one frmBACnetUnsigned dialog per value, and Delete removes the selected
 * rows. OK rebuilds sProperty from the Tags in list order and then closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// this class for the object property definition of 
    /// an Array of unsigned
    /// </summary>
    public class frmBACnetUIntArray : DatatypeBaseForm
    {
        #region Class-Members...
        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        private Button bu_Edit;
        private Button bu_Add;
        private Button bu_Del;
        private ListView lv_List;
        private ColumnHeader ch_String;
        private ImageList ilButtonPics;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor/Destructor...

        /// <summary>
        /// Logger for the form's type; Load uses it to record parse failures instead of letting
        /// them escape.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public frmBACnetUIntArray()
        {
            InitializeComponent();
            // ToFlatStyle comes from DatatypeBaseForm and runs after InitializeComponent, so the
            // controls it restyles already exist.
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

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetUIntArray));
            this.lv_List = new System.Windows.Forms.ListView();
            this.ch_String = new System.Windows.Forms.ColumnHeader();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.bu_Del = new System.Windows.Forms.Button();
            this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lv_List
            // 
            this.lv_List.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_String});
            this.lv_List.FullRowSelect = true;
            this.lv_List.GridLines = true;
            this.lv_List.LabelWrap = false;
            this.lv_List.Location = new System.Drawing.Point(8, 8);
            this.lv_List.Name = "lv_List";
            this.lv_List.Size = new System.Drawing.Size(280, 176);
            this.lv_List.TabIndex = 0;
            this.lv_List.View = System.Windows.Forms.View.Details;
            this.lv_List.DoubleClick += new System.EventHandler(this.lv_List_DoubleClick);
            // 
            // ch_String
            // 
            this.ch_String.Text = "Unsigned";
            this.ch_String.Width = 259;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(208, 248);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 35;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(128, 248);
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
            this.pa_Seperator_001.Size = new System.Drawing.Size(288, 4);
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
            // frmBACnetUIntArray
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(306, 278);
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
            this.Name = "frmBACnetUIntArray";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Array of Unsigned";
            this.Load += new System.EventHandler(this.frmBACnetUIntArray_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event-Handling...
        
        private void frmBACnetUIntArray_Load(object sender, System.EventArgs e)
        {
            // AcceptButton is set here so that Enter triggers bu_OK_Click, which rebuilds the
            // string; the designer sets only CancelButton.
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // Interpretes the property string
            try
            {
                // A parse exception is logged and swallowed, so the dialog still opens and shows
                // whatever rows were added before the failure.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetUIntArray_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The return value is ignored, and DialogResult becomes OK regardless, which also
            // closes the modal dialog.
            BuildPropertyString();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #endregion

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            // open a frmBACnetUnsigned to get the value for the list
            frmBACnetUnsigned dlg = new frmBACnetUnsigned();
            // An empty string makes the child dialog start from its default value rather than from
            // an existing element.
            dlg.SetPropertyString("");
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string sL = dlg.GetPropertyString();
                // The child's text is stored in Tag as well as Text; BuildPropertyString and Edit
                // read Tag, while Text is only what the list shows.
                ListViewItem item1 = lv_List.Items.Add(sL);
                if (item1 != null)
                {
                    item1.Tag = sL;
                }
            }
        }

        private void bu_Edit_Click(object sender, System.EventArgs e)
        {
            // Nothing happens without a selection, and with several rows selected only the first
            // one is edited.
            if (lv_List.SelectedItems.Count == 0) return;

            // open a frmBACnetUnsigned to edit the selceted value in the list
            frmBACnetUnsigned dlg = new frmBACnetUnsigned();
            dlg.SetPropertyString((String)lv_List.SelectedItems[0].Tag);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string sL = dlg.GetPropertyString();
                // Text and Tag are updated together so that the display and the built string stay
                // in step.
                lv_List.SelectedItems[0].Text = sL;
                lv_List.SelectedItems[0].Tag = sL;
            }
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            if (lv_List.SelectedItems.Count == 0) return;

            // The warning text is DtStrings.DEL_ELEMENT followed by each selected item's text on
            // its own line.
            string sL = DtStrings.DEL_ELEMENT;
            foreach (Object o in lv_List.SelectedItems)
            {
                ListViewItem item1 = (ListViewItem)o;
                sL += item1.Text + "\n";
            }
            DialogResult dre = DialogResult.Yes;
            // Confirmation is asked only when the inherited bSimple flag is set; otherwise dre
            // stays Yes and the selection is removed straight away.
            if (bSimple) dre = MessageBox.Show(this, sL, DtStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dre == DialogResult.Yes)
                foreach (Object o in lv_List.SelectedItems)
                {
                    ListViewItem item1 = (ListViewItem)o;
                    item1.Remove();
                }
        }

        /// <summary>
        /// interpretes the property string. this is important 
        /// if the following objects or properies need 
        /// other informations
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool ScanPropertyString()
        {
            string[] strList;
            // A missing value or the placeholder "---" is normalised to an empty string and leaves
            // the list empty.
            if ((string.IsNullOrEmpty(sProperty)) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            // delete the bracket around the list
            sProperty = DeleteUnusedBrackets(sProperty);
            // Checked again because removing the brackets may leave an empty or placeholder value.
            if ((string.IsNullOrEmpty(sProperty)) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            // scan the sequence
            strList = ScanSequence(sProperty);
            // Each element returned by ScanSequence becomes a row verbatim; the text is not
            // checked as an unsigned number here.
            if (strList != null)
            {
                foreach (string s in strList)
                {
                    string sList = s;
                    ListViewItem item1 = lv_List.Items.Add(sList);
                    item1.Tag = sList;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the string for the property of the current datatype
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool BuildPropertyString()
        {
            // A null sProperty aborts without building anything, while any other value is
            // overwritten.
            if (sProperty == null) return false;

            sProperty = "(";
            foreach (ListViewItem item1 in lv_List.Items)
            {
                sProperty += (string)item1.Tag + ",";
            }
            // Drops the trailing comma left by the loop. Tags "5" and "12" give "(5,12," and then
            // "(5,12)". With no rows the string is just "(", which becomes "()".
            if ((sProperty != "") && (sProperty[sProperty.Length - 1] == ',')) sProperty = sProperty.Remove(sProperty.Length - 1, 1);
            sProperty += ")";

            return true;
        }

        private void lv_List_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row behaves exactly like the Edit button.
            bu_Edit_Click(sender, e);
        }
    }
}
