/*
 * Edits the properties of an existing device object in a dialog. The constructor stores the device
 * and the object; the caller must then set pcd3Config, or Load returns before filling any control.
 * Load shows the object's fixed type, its ID and name, and adds one checkbox per group. Changing a
 * group checkbox can fill the preset list from .bnv files. OK builds the object address and closes
 * with DialogResult.OK only if the config reports that the address is free.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;

using GalraRo.Strings;

using log4net;
using System.Reflection;
using GalraRo.Components;

namespace GalraRo
{
	public class frmEditObject : CallHelpForm
	{
		private Button bu_Cancel;
		private Button bu_OK;
		private Label la_Static_005;
		private Panel pa_Seperator_001;
		private Label la_Static_001;
		public ComboBox cb_ObjType;
		private IContainer components;
		#region Variables
        private PCD3Device pcdDev;
		public TextBox tb_ObjName;
		private Label label1;
		public ExtNumericUpDown ud_ObjID;
		private CheckBox cbDefault;
        private PCD3Object pcd3Obj;
		private Label la_Static_004;
        public ComboBox cb_Mask;
        private RadioButton rb_objNam;
        private RadioButton rb_objId;
        private Panel rd_group;
		/// <summary>
		/// Name of the object provided by the user.
		/// If no name is given this value is an empty string!
		/// </summary>
        private string dg;
        /// <summary>
        /// Only bu_OK_Click sets this; it holds the name only for a client device whose name
        /// reference is selected.
        /// </summary>
        public string ObjectName
        {
            get { return dg; }
            private set { dg = value; }
        }

        public PCD3Config pcd3Config = null;
        /*[0...n]CheckBox[m]CheckBox*/
        public System.Collections.ArrayList groupBoxes = new System.Collections.ArrayList();
        private ToolTip toolTip1;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// dev may be null; Load then skips the reference-mode setup, and OK treats the object like
        /// a server object, with an empty name.
        /// </summary>
        public frmEditObject(PCD3Device dev, PCD3Object obj)
        {
            pcdDev = dev;
            pcd3Obj = obj;
            InitializeComponent();
            SystemTools.ToFlatStyle(Controls);
        }
		#region Constructor / Destructor
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

        #region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.la_Static_005 = new System.Windows.Forms.Label();
            this.tb_ObjName = new System.Windows.Forms.TextBox();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.cb_ObjType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ud_ObjID = new GalraRo.Components.ExtNumericUpDown();
            this.cbDefault = new System.Windows.Forms.CheckBox();
            this.la_Static_004 = new System.Windows.Forms.Label();
            this.cb_Mask = new System.Windows.Forms.ComboBox();
            this.rb_objNam = new System.Windows.Forms.RadioButton();
            this.rb_objId = new System.Windows.Forms.RadioButton();
            this.rd_group = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ud_ObjID)).BeginInit();
            this.rd_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(190, 219);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 0;
            this.bu_Cancel.Text = "Cancel";
            
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(110, 219);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // la_Static_005
            // 
            this.la_Static_005.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.la_Static_005.Location = new System.Drawing.Point(8, 72);
            this.la_Static_005.Name = "la_Static_005";
            this.la_Static_005.Size = new System.Drawing.Size(80, 21);
            this.la_Static_005.TabIndex = 7;
            this.la_Static_005.Text = "Name:";
            this.la_Static_005.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_ObjName
            // 
            this.tb_ObjName.Location = new System.Drawing.Point(96, 72);
            this.tb_ObjName.Name = "tb_ObjName";
            this.tb_ObjName.Size = new System.Drawing.Size(160, 20);
            this.tb_ObjName.TabIndex = 3;
            
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 203);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(254, 4);
            this.pa_Seperator_001.TabIndex = 8;
            // 
            // la_Static_001
            // 
            this.la_Static_001.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.la_Static_001.Location = new System.Drawing.Point(8, 8);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(80, 21);
            this.la_Static_001.TabIndex = 5;
            this.la_Static_001.Text = "Type:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_ObjType
            // 
            this.cb_ObjType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ObjType.Location = new System.Drawing.Point(96, 8);
            this.cb_ObjType.Name = "cb_ObjType";
            this.cb_ObjType.Size = new System.Drawing.Size(160, 21);
            this.cb_ObjType.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 21);
            this.label1.TabIndex = 6;
            this.label1.Text = "ID:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ud_ObjID
            // 
            this.ud_ObjID.Location = new System.Drawing.Point(96, 40);
            this.ud_ObjID.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.ud_ObjID.Name = "ud_ObjID";
            this.ud_ObjID.Size = new System.Drawing.Size(160, 20);
            this.ud_ObjID.TabIndex = 2;
            this.ud_ObjID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            
            // 
            // cbDefault
            // 
            this.cbDefault.Enabled = false;
            this.cbDefault.Location = new System.Drawing.Point(93, 139);
            this.cbDefault.Name = "cbDefault";
            this.cbDefault.Size = new System.Drawing.Size(160, 24);
            this.cbDefault.TabIndex = 9;
            this.cbDefault.Text = "Default";
            this.cbDefault.Visible = false;
            
            // 
            // la_Static_004
            // 
            this.la_Static_004.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.la_Static_004.Location = new System.Drawing.Point(8, 104);
            this.la_Static_004.Name = "la_Static_004";
            this.la_Static_004.Size = new System.Drawing.Size(71, 23);
            this.la_Static_004.TabIndex = 17;
            this.la_Static_004.Text = "Preset:";
            this.la_Static_004.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            
            // 
            // cb_Mask
            // 
            this.cb_Mask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Mask.Location = new System.Drawing.Point(96, 104);
            this.cb_Mask.Name = "cb_Mask";
            this.cb_Mask.Size = new System.Drawing.Size(160, 21);
            this.cb_Mask.TabIndex = 16;
            // 
            // rb_objNam
            // 
            this.rb_objNam.AutoSize = true;
            this.rb_objNam.Location = new System.Drawing.Point(6, 38);
            this.rb_objNam.Margin = new System.Windows.Forms.Padding(0);
            this.rb_objNam.Name = "rb_objNam";
            this.rb_objNam.Size = new System.Drawing.Size(14, 13);
            this.rb_objNam.TabIndex = 101;
            this.rb_objNam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.rb_objNam, "Select Name reference");
            this.rb_objNam.UseVisualStyleBackColor = true;
            this.rb_objNam.CheckedChanged += new System.EventHandler(this.rd_group_CheckedChanged);
            // 
            // rb_objId
            // 
            this.rb_objId.AutoSize = true;
            this.rb_objId.Checked = true;
            this.rb_objId.Location = new System.Drawing.Point(5, 8);
            this.rb_objId.Margin = new System.Windows.Forms.Padding(0);
            this.rb_objId.Name = "rb_objId";
            this.rb_objId.Size = new System.Drawing.Size(14, 13);
            this.rb_objId.TabIndex = 100;
            this.rb_objId.TabStop = true;
            this.toolTip1.SetToolTip(this.rb_objId, "Select ID number reference");
            this.rb_objId.UseVisualStyleBackColor = true;
            this.rb_objId.CheckedChanged += new System.EventHandler(this.rd_group_CheckedChanged);
            // 
            // rd_group
            // 
            this.rd_group.Controls.Add(this.rb_objNam);
            this.rd_group.Controls.Add(this.rb_objId);
            this.rd_group.Location = new System.Drawing.Point(70, 36);
            this.rd_group.Margin = new System.Windows.Forms.Padding(0);
            this.rd_group.Name = "rd_group";
            this.rd_group.Size = new System.Drawing.Size(22, 58);
            this.rd_group.TabIndex = 103;
            this.toolTip1.SetToolTip(this.rd_group, "Select between ID or Named reference");
            
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // frmEditObject
            // 
            this.AcceptButton = this.bu_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(272, 250);
            this.Controls.Add(this.rd_group);
            this.Controls.Add(this.la_Static_004);
            this.Controls.Add(this.cb_Mask);
            this.Controls.Add(this.cbDefault);
            this.Controls.Add(this.ud_ObjID);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_ObjName);
            this.Controls.Add(this.la_Static_005);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.la_Static_001);
            this.Controls.Add(this.cb_ObjType);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditObject";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.EditObject_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ud_ObjID)).EndInit();
            this.rd_group.ResumeLayout(false);
            this.rd_group.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
        #region Local Private Events

        private void EditObject_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;

            // Without a config or a default server device, every control keeps its designer
            // default and no group checkboxes are added.
            if (pcd3Config == null) return;
            if (pcd3Config.DefaultServerDevice == null) return;

            ud_ObjID.Enabled = !pcd3Config.SimpleMode;
            ud_ObjID.Text = pcd3Obj.nID.ToString();
            tb_ObjName.Text = pcd3Obj.sName;
            // The only item is the object's own type, so the type is shown but can't be changed;
            // cb_Mask_Update needs this selection to be at index 0.
            cb_ObjType.Items.Add(pcd3Obj.sType);
            cb_ObjType.SelectedIndex = 0;
            cb_ObjType.Enabled = false;

            if (pcdDev != null)
            {
                if (pcdDev.IsServer())    //SERVER device
                {
                    //this feature is for CLIENT device only
                    rd_group.Enabled = false;
                    rd_group.Visible = false;
                    //for SERVER device allow ID number only
                    ud_ObjID.Enabled = true;
                }
                else //CLIENT device
                {
                    //see rd_group_CheckedChanged
                    bool featureIsEnabled = pcd3Config.Standard >= 2014;
                    rd_group.Enabled = featureIsEnabled;
                    rd_group.Visible = featureIsEnabled;

                    if (featureIsEnabled)
                    {
                        // An empty sID means the object is referenced by ID. Checking rb_objNam
                        // raises rd_group_CheckedChanged, which disables the ID box. rb_objId is
                        // already checked by the designer, so checking it again raises no event,
                        // and the ID box keeps the SimpleMode setting.
                        if (pcd3Obj.sID == String.Empty)
                        {
                            rb_objId.Checked = true;
                        }
                        else
                        {
                            rb_objNam.Checked = true;
                        }
                    }
                    else
                    {
                        rb_objId.Checked = true;
                    }
                }
            }

            ResizeDialogByGroups(); 
            
            // The preset list stays disabled until a group checkbox is changed to checked.
            cb_Mask.Enabled = false;
        }

		/// <summary>
		/// Click: OK
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
            if (pcdDev != null && !pcdDev.IsServer()) //client
            {
                ObjectName = rb_objNam.Checked ? tb_ObjName.Text : string.Empty;
            }
            else
            {
                //the follow line will automatic select ID reference addr:
                // when I'm PCD device and include/exclude additional addr info
                ObjectName = string.Empty;
            }
            
            // The address comes from the parsed ID, the chosen name (empty for an ID reference)
            // and the object's shortcut.
            String addr = pcd3Config.BuildObjAddr(Int32.Parse(ud_ObjID.Text), ObjectName, pcd3Obj.sShortcut);
            // When the address is taken, DialogResult stays unset, so the dialog remains open for
            // correction.
            if (pcd3Config.CheckIfObjExist(pcdDev, pcd3Obj, addr, tb_ObjName.Text))
            {
                string head = PcdStrings.ERR_ADDRESS_HEAD;
                string msg = string.Format(PcdStrings.ERR_ADDRESS_FORMAT, addr, tb_ObjName.Text);
                MessageBox.Show(this, msg, head, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            DialogResult = DialogResult.OK;
		}
        #endregion
        #region Private Methods
        /// <summary>
        /// The step is the cbDefault height plus its gap below cb_Mask: with the designer layout
        /// that is 24 + (139 - 125) = 38. The height first shrinks by one step for the hidden
        /// cbDefault, then grows one step per group. With two groups the dialog ends 38 pixels
        /// taller, with boxes at y = 139 and 177.
        /// </summary>
        private void ResizeDialogByGroups()
        {
            ArrayList a = pcd3Obj.GetGroups();
            int H_COR_VALUE = cbDefault.Bounds.Height; //default = 24

            H_COR_VALUE += (cbDefault.Bounds.Top - cb_Mask.Bounds.Bottom);

            int current_dy = pa_Seperator_001.Bounds.Top - cbDefault.Bounds.Bottom;

            //enlarge dialog
            Size target = Size;
            target.Height -= H_COR_VALUE;

            if (a.Count > 0)
            {
                int i = 0;
                foreach (string s in a)
                {
                    //CheckBox[0..n]
                    CheckBox c_i = new CheckBox();
                    c_i.Text = s;
                    // A box starts checked when the object belongs to the group or shows it.
                    c_i.Checked = pcd3Obj.IsOfGroup(s) || pcd3Obj.IsShowGroup(s);
                    // "Group" marks a box whose state still equals its initial state.
                    c_i.Tag = "Group";
                    c_i.Size= cbDefault.Size;
                    c_i.CheckedChanged += cbDefault_CheckedChanged;
                    Rectangle cb_i = cbDefault.Bounds;
                    cb_i.Y += (i *H_COR_VALUE);

                    target.Height += H_COR_VALUE;
                    
                    i++;
                    c_i.Bounds = cb_i;

                    Controls.Add(c_i);

                    //CheckBox[m]
                    groupBoxes.Add(c_i);
                }
            }

            Size = target;
        }

        /// <summary>
        /// Each change swaps the Tag between "Group" and "Group_Changed", so "Group_Changed" means
        /// the state differs from the start. Presets are listed only while some changed box is
        /// checked. For example, checking a box that started unchecked fills the list, and
        /// unchecking it again clears and disables the list.
        /// </summary>
        private void cbDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox objCB = sender as CheckBox;
                objCB.Tag = objCB.Tag.ToString() == "Group" ? "Group_Changed" : "Group";

                //count changed checkboxes
                bool isAnyChecked = false;
                foreach(CheckBox i in groupBoxes)
                {
                    if ((i.Tag.ToString() == "Group_Changed") && (i.Checked))
                    {
                        isAnyChecked = true;
                        break;
                    }
                }

                if (isAnyChecked)
                {
                    cb_Mask_Update();
                    cb_Mask.Enabled = true;
                }
                else
                {
                    cb_Mask.Items.Clear();
                    cb_Mask.Enabled = false;
                }
            }                      
        }
        #endregion
        #region Delegates

        /// <summary>
        /// Scans the server preset folder first and the project folder second, and lists each .bnv
        /// file that the config accepts for this type and shortcut, prefixed "[S]" or "[P]". An
        /// empty path is skipped. A missing folder is ignored, and any other error is logged, so
        /// the other folder is still scanned.
        /// </summary>
        private void cb_Mask_Update()
        {
            //[S]*.bnv and [P]*.bnv 
            if (cb_ObjType.SelectedIndex < 0)
                return;

            cb_Mask.Items.Clear();

            string[] args = new string[]{
                pcd3Config.ServerPresetPath,
                pcd3Config.ProjectPresetPath
            };
            for (int i = 0; i < 2; i++)
            {
                if (args[i] != "")
                {
                    try
                    {
                        DirectoryInfo dir = new DirectoryInfo(args[i]);
                        // Get the files.
                        FileInfo[] fileList = dir.GetFiles("*.bnv");
                        foreach (FileInfo cFile in fileList)
                        {
                            // prefix buiding with the short 'sub-type'
                            string subType = pcd3Obj.sShortcut;
                            if (pcd3Config.CheckIfPresetIsType(args[i],cFile.Name,
                                pcd3Obj.sType, subType))
                            {
                                if (i == 0) cb_Mask.Items.Add("[S] " + cFile.Name);
                                else cb_Mask.Items.Add("[P] " + cFile.Name);
                                
                            }
                        }
                    }
                    catch (DirectoryNotFoundException)
                    { }
                    catch (Exception e)
                    {
                        log.Error(String.Format("cb_Mask_Update() {0}", args[i]), e);
                    }
                }
            }
            

            // Preselects the first preset when there is any.
            if (cb_Mask.Items.Count >= 1) cb_Mask.SelectedIndex = 0;
        }
        #endregion events

        /// <summary>
        /// Either radio change sets the ID box's enabled state to whether the ID reference is
        /// selected; the name box stays editable in both modes.
        /// </summary>
        private void rd_group_CheckedChanged(object sender, EventArgs e)
        {            
            RadioButton rb = sender as RadioButton;
            if (rb == null) return;
            ud_ObjID.Enabled = rb_objId.Checked;
        }
    }
}
