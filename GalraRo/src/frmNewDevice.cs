/*
 * A dialog for adding or editing a device: it collects client/server mode, an ID-or-name
 * reference, a preset, a character set and a standard, and checks them against the PCD3Config
 * passed to the constructor. The caller sets the public flags, the preset paths and devSelf before
 * showing the form. Load then sets the controls' enabled states and fills the combos from the
 * config's XML value lists, in that order. The OK handler rejects duplicate or unnamed entries. On
 * an accepted attempt it sets DialogResult and DeviceName and writes the chosen standard back into
 * the config. PreviousStandard and CurrentStandard carry the old and new standard so the two
 * warnings can compare them.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Reflection;
using log4net;

namespace GalraRo
{
    public class frmNewDevice : CallHelpForm
    {
        private Label la_Static_001;
        public TextBox tb_Name;
        private Label la_Static_002;
        private Button bu_OK;
        private Button bu_Cancel;
        private Panel pa_Seperator_001;
        private Label la_Static_003;
        public ComboBox cb_Mask;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private string deviceName;
        private PCD3Device _devSelf;
        /// <summary>
        /// Only the OK handler assigns this. It holds the typed name for a client bound by name,
        /// and string.Empty in every other case.
        /// </summary>
        public string DeviceName { get { return deviceName; } private set { deviceName = value; } }
        public GalraRo.Components.ExtNumericUpDown ud_ID;
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        public System.Windows.Forms.GroupBox gb_CSMode;
        /// <summary>
        /// The setter re-selects the char set and the standard at once. Before Load the combos have
        /// no items, so those calls match nothing, and Load repeats them after filling the lists.
        /// </summary>
        public PCD3Device devSelf
        {
            get
            {
                return _devSelf;
            }
            set
            {
                _devSelf = value;
                SetCbCharSet();
                SetCbStandard();
            }
        }
        public System.Windows.Forms.RadioButton rb_Client;
        public RadioButton rb_Server;
        private Label la_Static_004;
        public Label txtEdit;
        /// <summary>
        /// An empty path is skipped by LoadCbMask, so leaving one of these unset simply removes
        /// that preset source.
        /// </summary>
        public string sServerPresetPath = "";
        public string sProjectPresetPath = "";
        private Label label1;
        public ComboBox cb_CharSet;
        public ComboBox cb_Standard;
        private Label label2;
        public PCD3Config pcd3Config = null;
        public bool bEditDev = false;
        /// <summary>
        /// Read only in Load. It locks the dialog into server mode and removes every way to cancel
        /// it.
        /// </summary>
        public bool bForceServer = false;
        private RadioButton rb_devNam;
        private RadioButton rb_devId;
        private Panel rd_group;
        private ToolTip toolTip1;
        public uint CurrentStandard { get; private set; }
        /// <summary>
        /// Set by SetCbStandard from an edited server's stored standard, or by the caller. It stays
        /// 0 otherwise, and 0 never triggers either warning.
        /// </summary>
        public uint PreviousStandard { get; set; }
        /// <summary>
        /// Load and the OK handler use cfg without a null check, so it must be non-null before the
        /// form is shown.
        /// </summary>
        public frmNewDevice(PCD3Config cfg)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            SystemTools.ToFlatStyle(Controls);
            pcd3Config = cfg;
            sHelpKey = Strings.PcdStrings.HELPKEY_NEW_DEVICE;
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.tb_Name = new System.Windows.Forms.TextBox();
            this.la_Static_002 = new System.Windows.Forms.Label();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cb_Mask = new System.Windows.Forms.ComboBox();
            this.la_Static_003 = new System.Windows.Forms.Label();
            this.ud_ID = new GalraRo.Components.ExtNumericUpDown();
            this.gb_CSMode = new System.Windows.Forms.GroupBox();
            this.rb_Server = new System.Windows.Forms.RadioButton();
            this.rb_Client = new System.Windows.Forms.RadioButton();
            this.la_Static_004 = new System.Windows.Forms.Label();
            this.txtEdit = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_CharSet = new System.Windows.Forms.ComboBox();
            this.cb_Standard = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rb_devNam = new System.Windows.Forms.RadioButton();
            this.rb_devId = new System.Windows.Forms.RadioButton();
            this.rd_group = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ud_ID)).BeginInit();
            this.gb_CSMode.SuspendLayout();
            this.rd_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // la_Static_001
            // 
            this.la_Static_001.Location = new System.Drawing.Point(8, 64);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(72, 20);
            this.la_Static_001.TabIndex = 7;
            this.la_Static_001.Text = "Device ID:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_Name
            // 
            this.tb_Name.Location = new System.Drawing.Point(88, 96);
            this.tb_Name.MaxLength = 255;
            this.tb_Name.Name = "tb_Name";
            this.tb_Name.Size = new System.Drawing.Size(159, 20);
            this.tb_Name.TabIndex = 3;
            // 
            // la_Static_002
            // 
            this.la_Static_002.Location = new System.Drawing.Point(8, 92);
            this.la_Static_002.Name = "la_Static_002";
            this.la_Static_002.Size = new System.Drawing.Size(72, 20);
            this.la_Static_002.TabIndex = 8;
            this.la_Static_002.Text = "Name:";
            this.la_Static_002.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bu_OK.Location = new System.Drawing.Point(96, 264);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 5;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(176, 264);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 0;
            this.bu_Cancel.Text = "Cancel";
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 248);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(240, 4);
            this.pa_Seperator_001.TabIndex = 10;
            // 
            // cb_Mask
            // 
            this.cb_Mask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Mask.Location = new System.Drawing.Point(88, 128);
            this.cb_Mask.Name = "cb_Mask";
            this.cb_Mask.Size = new System.Drawing.Size(160, 21);
            this.cb_Mask.TabIndex = 4;
            // 
            // la_Static_003
            // 
            this.la_Static_003.Location = new System.Drawing.Point(8, 128);
            this.la_Static_003.Name = "la_Static_003";
            this.la_Static_003.Size = new System.Drawing.Size(72, 23);
            this.la_Static_003.TabIndex = 9;
            this.la_Static_003.Text = "Preset:";
            this.la_Static_003.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ud_ID
            // 
            this.ud_ID.Location = new System.Drawing.Point(88, 62);
            this.ud_ID.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.ud_ID.Name = "ud_ID";
            this.ud_ID.Size = new System.Drawing.Size(160, 20);
            this.ud_ID.TabIndex = 2;
            // 
            // gb_CSMode
            // 
            this.gb_CSMode.Controls.Add(this.rb_Server);
            this.gb_CSMode.Controls.Add(this.rb_Client);
            this.gb_CSMode.Location = new System.Drawing.Point(88, 8);
            this.gb_CSMode.Name = "gb_CSMode";
            this.gb_CSMode.Size = new System.Drawing.Size(160, 48);
            this.gb_CSMode.TabIndex = 1;
            this.gb_CSMode.TabStop = false;
            // 
            // rb_Server
            // 
            this.rb_Server.Checked = true;
            this.rb_Server.Location = new System.Drawing.Point(8, 16);
            this.rb_Server.Name = "rb_Server";
            this.rb_Server.Size = new System.Drawing.Size(72, 24);
            this.rb_Server.TabIndex = 0;
            this.rb_Server.TabStop = true;
            this.rb_Server.Text = "Server";
            this.rb_Server.CheckedChanged += new System.EventHandler(this.rb_Server_CheckedChanged);
            // 
            // rb_Client
            // 
            this.rb_Client.Location = new System.Drawing.Point(96, 16);
            this.rb_Client.Name = "rb_Client";
            this.rb_Client.Size = new System.Drawing.Size(56, 24);
            this.rb_Client.TabIndex = 1;
            this.rb_Client.Text = "Client";
            // 
            // la_Static_004
            // 
            this.la_Static_004.Location = new System.Drawing.Point(8, 16);
            this.la_Static_004.Name = "la_Static_004";
            this.la_Static_004.Size = new System.Drawing.Size(72, 40);
            this.la_Static_004.TabIndex = 6;
            this.la_Static_004.Text = "Client/ServerMode:";
            this.la_Static_004.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEdit
            // 
            this.txtEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtEdit.Location = new System.Drawing.Point(8, 264);
            this.txtEdit.Name = "txtEdit";
            this.txtEdit.Size = new System.Drawing.Size(80, 23);
            this.txtEdit.TabIndex = 11;
            this.txtEdit.Text = "Edit Device";
            this.txtEdit.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "Char Set:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_CharSet
            // 
            this.cb_CharSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CharSet.Location = new System.Drawing.Point(86, 167);
            this.cb_CharSet.Name = "cb_CharSet";
            this.cb_CharSet.Size = new System.Drawing.Size(160, 21);
            this.cb_CharSet.TabIndex = 13;
            // 
            // cb_Standard
            // 
            this.cb_Standard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Standard.Location = new System.Drawing.Point(86, 208);
            this.cb_Standard.Name = "cb_Standard";
            this.cb_Standard.Size = new System.Drawing.Size(160, 21);
            this.cb_Standard.TabIndex = 15;
            this.cb_Standard.SelectedIndexChanged += new System.EventHandler(this.cb_Standard_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 209);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 23);
            this.label2.TabIndex = 14;
            this.label2.Text = "Standard";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rb_devNam
            // 
            this.rb_devNam.AutoSize = true;
            this.rb_devNam.Location = new System.Drawing.Point(6, 36);
            this.rb_devNam.Margin = new System.Windows.Forms.Padding(0);
            this.rb_devNam.Name = "rb_devNam";
            this.rb_devNam.Size = new System.Drawing.Size(14, 13);
            this.rb_devNam.TabIndex = 101;
            this.rb_devNam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.rb_devNam, "Select Name reference");
            this.rb_devNam.UseVisualStyleBackColor = true;
            this.rb_devNam.CheckedChanged += new System.EventHandler(this.rd_group_CheckedChanged);
            // 
            // rb_devId
            // 
            this.rb_devId.AutoSize = true;
            this.rb_devId.Checked = true;
            this.rb_devId.Location = new System.Drawing.Point(6, 4);
            this.rb_devId.Margin = new System.Windows.Forms.Padding(0);
            this.rb_devId.Name = "rb_devId";
            this.rb_devId.Size = new System.Drawing.Size(14, 13);
            this.rb_devId.TabIndex = 100;
            this.rb_devId.TabStop = true;
            this.toolTip1.SetToolTip(this.rb_devId, "Select ID number reference");
            this.rb_devId.UseVisualStyleBackColor = true;
            this.rb_devId.CheckedChanged += new System.EventHandler(this.rd_group_CheckedChanged);
            // 
            // rd_group
            // 
            this.rd_group.Controls.Add(this.rb_devNam);
            this.rd_group.Controls.Add(this.rb_devId);
            this.rd_group.Location = new System.Drawing.Point(63, 62);
            this.rd_group.Margin = new System.Windows.Forms.Padding(0);
            this.rd_group.Name = "rd_group";
            this.rd_group.Size = new System.Drawing.Size(23, 58);
            this.rd_group.TabIndex = 104;
            this.toolTip1.SetToolTip(this.rd_group, "Select between ID or Named reference");
            // 
            // frmNewDevice
            // 
            this.AcceptButton = this.bu_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(258, 297);
            this.Controls.Add(this.rd_group);
            this.Controls.Add(this.cb_Standard);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cb_CharSet);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtEdit);
            this.Controls.Add(this.la_Static_004);
            this.Controls.Add(this.gb_CSMode);
            this.Controls.Add(this.ud_ID);
            this.Controls.Add(this.la_Static_003);
            this.Controls.Add(this.cb_Mask);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.tb_Name);
            this.Controls.Add(this.la_Static_002);
            this.Controls.Add(this.la_Static_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewDevice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Device";
            this.Load += new System.EventHandler(this.frmNewDevice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ud_ID)).EndInit();
            this.gb_CSMode.ResumeLayout(false);
            this.rd_group.ResumeLayout(false);
            this.rd_group.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The duplicate check uses the numeric ID or the name text, whichever reference radio is
        /// checked. A hit shows an error and leaves DialogResult untouched, so the dialog stays
        /// open. Only servers must have a non-empty name.
        /// </summary>
        private void bu_OK_Click(object sender, EventArgs e)
        {
            string sError = Strings.PcdStrings.ERROR_HEAD;
            //scan for ID or name
            bool bPreset = (rb_devId.Checked ? pcd3Config.CheckIfDevExist(devSelf, int.Parse(ud_ID.Text)) : pcd3Config.CheckIfDevExist(devSelf, tb_Name.Text));
            if (bPreset)
            {
                MessageBox.Show(this, Strings.PcdStrings.ERR_DEV_ID_EXIST, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if(tb_Name.Text == "" && rb_Server.Checked)
                {
                    MessageBox.Show(this, Strings.PcdStrings.ERR_ENTER_DEV_NAME, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                // These steps run only once the name check has passed and the dialog is accepted.
                if (_devSelf == null ? !rb_Server.Checked : !_devSelf.IsServer())
                {
                    // A new device is classed by the Server radio, an existing one by IsServer().
                    // Writing an empty sID for ID binding matches Load, which reads an empty sID
                    // as "bind to ID".
                    DeviceName = rb_devNam.Checked ? tb_Name.Text : string.Empty;
                    if (_devSelf != null)
                        _devSelf.sID = rb_devNam.Checked ? tb_Name.Text : string.Empty;
                }
                else
                {
                    // Servers never carry a name reference.
                    DeviceName = string.Empty;
                }

                // This writes the selected standard into pcd3Config.Standard as a side effect, so
                // it runs only on an accepted attempt.
                Check_standard_change();
            }
        }
      
        private void frmNewDevice_Load(object sender, System.EventArgs e)
        {
            // Server is already checked by the designer, so disabling Client together with Cancel,
            // CancelButton and the control box leaves no path but a server OK.
            if (bForceServer)
            {
                bu_Cancel.Enabled = false;
                CancelButton = null;
                rb_Client.Enabled = false;
                ControlBox = false;
                rd_group.Enabled = false;
                rd_group.Visible = false;
            }

            bool bTest;
            if (_devSelf != null)
            {
                if (_devSelf.IsServer())
                {
                    rd_group.Enabled = false;
                    rd_group.Visible = false;
                    ud_ID.Enabled = true;
                }
                else
                {
                    // The reference selector and the char set are offered only from standard 2014
                    // onward. For example, a config standard of 2008 hides the selector, and the
                    // device keeps ID binding.
                    bTest = (pcd3Config.Standard >= 2014);
                    rd_group.Enabled = bTest;
                    rd_group.Visible = bTest;
                    cb_CharSet.Enabled = bTest;
                    // Setting Checked raises rd_group_CheckedChanged, which enables or disables
                    // ud_ID to match.
                    if(_devSelf.sID == string.Empty)
                    {
                        //bind to ID
                        rb_devId.Checked = true;
                    }
                    else
                    {
                        //bind to name
                        rb_devNam.Checked = true;
                    }
                }
            }
            else
            {
                if (!bForceServer)
                {
                    bTest = (pcd3Config.Standard >= 2014);
                    rd_group.Enabled = bTest;
                    rd_group.Visible = bTest;
                    cb_CharSet.Enabled = bTest;
                    rb_devId.Checked = true;
                }
            }

            // Editing locks the preset list. A later switch of the Server radio re-enables and
            // reloads it through rb_Server_CheckedChanged.
            cb_Mask.Enabled = !bEditDev;

            if( bEditDev == true)
            {
                this.Text = this.txtEdit.Text;
            }
            else
            {
                LoadCbMask();
            }

            // The lists must be filled before the Set methods run, because those only select among
            // existing items.
            LoadCbCharSet();
            SetCbCharSet();
            LoadCbStandard();
            SetCbStandard();
        }

        private void LoadCbCharSet()
        {
            cb_CharSet.Items.Clear();

            foreach (PCD3Config.ChoiceValueType cv in pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "", "CharacterSet"))
            {
                cb_CharSet.Items.Add(cv);
            }
            if (cb_CharSet.Items.Count > 0) cb_CharSet.SelectedIndex = 0;
        }

        /// <summary>
        /// No default selection is made here. SetCbStandard decides it.
        /// </summary>
        private void LoadCbStandard()
        {
            cb_Standard.Items.Clear();

            foreach (PCD3Config.ChoiceValueType cv in pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "", "Standard"))
            {
                cb_Standard.Items.Add(cv);
            }
        }

        /// <summary>
        /// For an existing server, the item whose sWriteVal equals the device's Standard string is
        /// selected and parsed into PreviousStandard. A failed parse gives 0, and no match changes
        /// nothing. For any other case the combo is enabled only in server mode and defaults to its
        /// last item. Clients get no selection, so Check_standard_change writes nothing for them.
        /// </summary>
        private void SetCbStandard()
        {
            if (_devSelf != null && _devSelf.IsServer())
            {
                foreach (Object o in cb_Standard.Items)
                {
                    PCD3Config.ChoiceValueType cv = o as PCD3Config.ChoiceValueType;
                    if (cv == null)
                        continue;

                    if (cv.sWriteVal == _devSelf.Standard)
                    {
                        // This assignment raises cb_Standard_SelectedIndexChanged before
                        // PreviousStandard is updated, so that handler compares against the older
                        // value.
                        cb_Standard.SelectedItem = cv;
                        uint standard;
                        uint.TryParse(cv.sWriteVal, out standard);
                        PreviousStandard = standard;
                        break;
                    }
                }
            }
            else
            {
                cb_Standard.Enabled = rb_Server.Checked;
                if (rb_Server.Checked && cb_Standard.Items.Count > 0)
                {
                    cb_Standard.SelectedIndex = cb_Standard.Items.Count - 1;
                }
                else
                {
                    cb_Standard.SelectedItem = null;
                }
            }
        }

        private void ud_ID_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This runs on both transitions, because checking Client unchecks Server. The preset list
        /// is reloaded since GetPresetDevice receives the server flag.
        /// </summary>
        private void rb_Server_CheckedChanged(object sender, System.EventArgs e)
        {
            cb_Mask.Enabled = true;
            LoadCbMask();
            SetCbCharSet();
            SetCbStandard();
        }

        /// <summary>
        /// The first item whose sWriteVal matches the device's CharacterSet is selected. With no
        /// match, the earlier selection (index 0 after loading) stays.
        /// </summary>
        private void SetCbCharSet()
        {
            if (_devSelf != null)
            {
                //from devSelf
                foreach (PCD3Config.ChoiceValueType cv in cb_CharSet.Items.OfType<PCD3Config.ChoiceValueType>().Where(cv => cv.sWriteVal == _devSelf.CharacterSet))
                {
                    cb_CharSet.SelectedItem = cv;
                    break;
                }
            }
            else
            {
                cb_CharSet.SelectedItem = cb_CharSet.Items.Count > 0 ? cb_CharSet.Items[0] : null;
            }
        }

        /// <summary>
        /// Server presets are read first and tagged "[S] ", then project presets tagged "[P] ".
        /// Only *.bnv files for which GetPresetDevice returns a device are listed. An exception on
        /// one path is logged, and the items already gathered are kept.
        /// </summary>
        private void LoadCbMask()
        {
            cb_Mask.Items.Clear();
            string[] sCurrPath = { sServerPresetPath, sProjectPresetPath };

            for (int i = 0; i < 2; i++)
            {
                if (sCurrPath[i] != "")
                {
                    try  // to avoid error when path is not available
                    {
                        DirectoryInfo dir = new DirectoryInfo(sCurrPath[i]);
                        FileInfo[] preset = dir.GetFiles("*.bnv");
                        foreach (FileInfo file in preset)
                        {
                            PCD3Device presetDevice = null;
                            presetDevice = pcd3Config.GetPresetDevice(sCurrPath[i], file.Name, -1, string.Empty,rb_Server.Checked);
                            if (presetDevice != null)
                            {
                                if (i == 0)
                                    cb_Mask.Items.Add("[S] " + file.Name);
                                else
                                    cb_Mask.Items.Add("[P] " + file.Name);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        log.WarnFormat("Path {0} contains no preset files", sCurrPath[i]);
                    }
                    if ((cb_Mask.Items.Count < 1)) continue;
                    // This runs after each path, but it always lands on index 0, so a server
                    // preset wins over project presets whenever one exists.
                    cb_Mask.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// A failed parse yields 0, and 0 is still written to pcd3Config.Standard. Only the exact
        /// step from 2008 to 2004 warns, for example Previous 2008 and selected 2004.
        /// </summary>
        private void Check_standard_change()
        {
            PCD3Config.ChoiceValueType cv = cb_Standard.SelectedItem as PCD3Config.ChoiceValueType;
            if (cv != null)
            {
                uint standard;
                uint.TryParse(cv.sWriteVal, out standard);
                CurrentStandard = standard;
                pcd3Config.Standard = standard;

                log.DebugFormat("Changing standard from {0} to {1}", PreviousStandard, CurrentStandard);
                if (CurrentStandard == 2004 && PreviousStandard == 2008)
                {
                    MessageBox.Show(this, Strings.PcdStrings.WARNING_2008_2004, Strings.PcdStrings.WARNING_2008_2004_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// This is active only when an existing device is being edited. It warns when moving from
        /// 2014 or later to an earlier standard, for example Previous 2014 and selected 2008,
        /// without changing the config.
        /// </summary>
        private void cb_Standard_SelectedIndexChanged(object sender, EventArgs e)
        {        
            if (devSelf == null) // meaning add
                return;

            PCD3Config.ChoiceValueType cv = cb_Standard.SelectedItem as PCD3Config.ChoiceValueType;
            if (cv != null)
            {
                uint standard;
                uint.TryParse(cv.sWriteVal, out standard);
                CurrentStandard = standard;
                if (standard < 2014 && PreviousStandard >= 2014)
                {
                    MessageBox.Show(this, Strings.PcdStrings.WARNING_2014_20XX, Strings.PcdStrings.WARNING_2014_20XX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Both reference radios share this handler, so it fires for the one being unchecked as
        /// well. ud_ID is editable only while ID binding is chosen.
        /// </summary>
        private void rd_group_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            if (rd == null)
                return;

            ud_ID.Enabled = rb_devId.Checked;
        }
    }//End Class
}//End Namespace
