using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalraRo.Strings;
using log4net;

namespace GalraRo
{
    /// <summary>
    /// Dialog for new objects of a device: the object type, how many objects from which instance
    /// in which steps, the name template ("{0}" becomes the instance number), a preset and the
    /// groups of the type. A client object of a 2014 device may be bound by name instead of its
    /// instance; then one object is made. The caller reads the fields and creates the objects.
    /// </summary>
    public class frmNewObject : CallHelpForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmNewObject));

        /// <summary>
        /// Highest BACnet object instance.
        /// </summary>
        private const int MaxInstance = 4194302;

        private readonly PCD3Config pcd3Config;
        /// <summary>
        /// The object selected in the tree (its type is preselected), or null.
        /// </summary>
        public PCD3Object selectedObj;
        public PCD3Device pcdDev;
        public bool bServer;
        /// <summary>
        /// Empty for objects bound by instance; the name template when a client object is bound
        /// by name.
        /// </summary>
        public string ObjectName = string.Empty;

        public ComboBox cb_ObjType;
        public TextBox tb_Name;
        public NumericUpDown ud_StartInstanz;
        public NumericUpDown ud_ObjCount;
        public NumericUpDown ud_Increment;
        public ComboBox cb_Mask;
        private RadioButton rb_objId;
        private RadioButton rb_objNam;
        private Button bu_OK;
        private Button bu_Cancel;
        private bool bByNameAllowed;
        /// <summary>
        /// One CheckBox per group of the selected type; its Text is the group.
        /// </summary>
        public ArrayList groupBoxes = new ArrayList();

        public frmNewObject(PCD3Config config)
        {
            pcd3Config = config;
            sHelpKey = PcdStrings.HELPKEY_NEW_OBJECT;

            cb_ObjType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 8), Size = new Size(200, 21) };
            tb_Name = new TextBox { Location = new Point(120, 36), Size = new Size(200, 20) };
            ud_StartInstanz = new NumericUpDown { Location = new Point(120, 64), Size = new Size(100, 20), Minimum = 0, Maximum = MaxInstance };
            ud_ObjCount = new NumericUpDown { Location = new Point(120, 92), Size = new Size(100, 20), Minimum = 1, Maximum = MaxInstance, Value = 1 };
            ud_Increment = new NumericUpDown { Location = new Point(120, 120), Size = new Size(100, 20), Minimum = 1, Maximum = MaxInstance, Value = 1 };
            rb_objId = new RadioButton { Text = "By instance", Checked = true, Location = new Point(8, 148), Size = new Size(110, 20) };
            rb_objNam = new RadioButton { Text = "By name", Location = new Point(120, 148), Size = new Size(110, 20) };
            cb_Mask = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 176), Size = new Size(200, 21) };
            bu_OK = new Button { Text = "OK", Size = new Size(75, 23) };
            bu_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23) };

            Controls.AddRange(new Control[]
            {
                new Label { Text = "Object type:", Location = new Point(8, 8), Size = new Size(110, 21) },
                new Label { Text = "Name:", Location = new Point(8, 36), Size = new Size(110, 20) },
                new Label { Text = "Start instance:", Location = new Point(8, 64), Size = new Size(110, 20) },
                new Label { Text = "Count:", Location = new Point(8, 92), Size = new Size(110, 20) },
                new Label { Text = "Increment:", Location = new Point(8, 120), Size = new Size(110, 20) },
                new Label { Text = "Preset:", Location = new Point(8, 176), Size = new Size(110, 21) },
                cb_ObjType, tb_Name, ud_StartInstanz, ud_ObjCount, ud_Increment, rb_objId, rb_objNam, cb_Mask, bu_OK, bu_Cancel
            });
            cb_ObjType.SelectedIndexChanged += cb_ObjType_SelectedIndexChanged;
            rb_objNam.CheckedChanged += rb_CheckedChanged;
            bu_OK.Click += bu_OK_Click;
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New Object";
            Load += frmNewObject_Load;
            LayoutGroups();
        }

        /// <summary>
        /// Fills the types of the device kind (server or client) that its standard supports and
        /// selects the type of the selected object.
        /// </summary>
        private void frmNewObject_Load(object sender, EventArgs e)
        {
            ArrayList defs = bServer ? pcd3Config.DefObjList : pcd3Config.DefClObjList;
            string std = pcdDev != null ? pcdDev.Standard : "";
            foreach (PCD3Object o in defs)
            {
                if (!o.isStdNotSupported(std))
                    cb_ObjType.Items.Add(o);
            }
            if (cb_ObjType.Items.Count == 0)
            {
                MessageBox.Show(this, PcdStrings.ERR_NO_CLIENT_OBJ, PcdStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                DialogResult = DialogResult.Cancel;
                return;
            }
            // name binding is for client objects of standard 2014 and later only
            bByNameAllowed = !bServer && pcd3Config.Standard >= 2014;
            rb_objNam.Visible = rb_objId.Visible = bByNameAllowed;
            int idx = 0;
            if (selectedObj != null)
            {
                idx = cb_ObjType.Items.Cast<PCD3Object>().ToList().FindIndex(o => o.sShortcut == selectedObj.sShortcut);
                if (idx < 0) idx = 0;
            }
            cb_ObjType.SelectedIndex = idx;
            SystemTools.ToFlatStyle(Controls);
        }

        /// <summary>
        /// A new type: its name template, the next free instance of the device, its presets and
        /// its groups.
        /// </summary>
        private void cb_ObjType_SelectedIndexChanged(object sender, EventArgs e)
        {
            PCD3Object def = cb_ObjType.SelectedItem as PCD3Object;
            if (def == null) return;
            tb_Name.Text = def.sType + " {0}";
            int next = 1;
            if (pcdDev != null)
            {
                foreach (PCD3Object o in pcdDev.ObjList)
                {
                    if (o.ObjTypeShortCut == def.ObjTypeShortCut && o.nID >= next)
                        next = o.nID + 1;
                }
            }
            ud_StartInstanz.Value = Math.Min(next, MaxInstance);
            LoadCbMask(def);
            foreach (CheckBox cb in groupBoxes)
                Controls.Remove(cb);
            groupBoxes.Clear();
            foreach (string grp in def.GetGroups())
            {
                CheckBox cb = new CheckBox { Text = grp, Checked = def.IsOfGroup(grp) || def.IsShowGroup(grp), Size = new Size(312, 20) };
                groupBoxes.Add(cb);
                Controls.Add(cb);
            }
            LayoutGroups();
        }

        /// <summary>
        /// Presets of the type: "[S] f.bnv" from the program's folder, "[P] f.bnv" from the
        /// project's; the first entry is "no preset".
        /// </summary>
        private void LoadCbMask(PCD3Object def)
        {
            cb_Mask.Items.Clear();
            string[] paths = { pcd3Config.ServerPresetPath, pcd3Config.ProjectPresetPath };
            string[] prefix = { "[S] ", "[P] " };
            for (int i = 0; i < paths.Length; i++)
            {
                if (paths[i] == "" || !Directory.Exists(paths[i]))
                    continue;
                try
                {
                    foreach (FileInfo f in new DirectoryInfo(paths[i]).GetFiles("*.bnv"))
                    {
                        if (pcd3Config.CheckIfPresetIsType(paths[i], f.Name, def.sType, def.sShortcut))
                            cb_Mask.Items.Add(prefix[i] + f.Name);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(String.Format("LoadCbMask() {0}", paths[i]), ex);
                }
            }
            cb_Mask.Enabled = cb_Mask.Items.Count > 0;
            cb_Mask.SelectedIndex = -1;
        }

        /// <summary>
        /// Group boxes below the preset, the buttons below them.
        /// </summary>
        private void LayoutGroups()
        {
            int y = 208;
            foreach (CheckBox cb in groupBoxes)
            {
                cb.Location = new Point(8, y);
                y += 24;
            }
            bu_OK.Location = new Point(164, y + 8);
            bu_Cancel.Location = new Point(245, y + 8);
            ClientSize = new Size(328, y + 40);
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            ud_StartInstanz.Enabled = ud_ObjCount.Enabled = ud_Increment.Enabled = !rb_objNam.Checked;
        }

        /// <summary>
        /// Several objects need "{0}" in the name template, or all would have the same name.
        /// </summary>
        private void bu_OK_Click(object sender, EventArgs e)
        {
            ObjectName = bByNameAllowed && rb_objNam.Checked ? tb_Name.Text : string.Empty;
            if (ObjectName == string.Empty && ud_ObjCount.Value > 1 && !tb_Name.Text.Contains("{0}"))
            {
                MessageBox.Show(this, String.Format(PcdStrings.ERR_NEW_OBJ_NO_INDEXER, tb_Name.Text), PcdStrings.ERROR_HEAD,
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
