/*
 * A modal dialog that asks for a preset file name and a target folder, then hands both, with
 * objToSave, to PCD3Config.SavePresetFile when OK is pressed. The caller must set objToSave before
 * showing the dialog. The dialog closes with OK only when the save call reports success; otherwise
 * it stays open so the name or folder can be changed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// Saves the selected device or object as a preset (.bnv) in the program's preset folder or in
    /// the project's.
    /// </summary>
    public class frmSaveTemplate : CallHelpForm
    {
        /// <summary>
        /// Supplied by the constructor and used only to perform the save in bu_OK_Click.
        /// </summary>
        private readonly PCD3Config pcd3Config;
        public TextBox tb_Name;
        /// <summary>
        /// 0: the program's preset folder (server presets), 1: the project's preset folder.
        /// </summary>
        public ComboBox cb_Type;
        /// <summary>
        /// The PCD3Device or PCD3Object to save.
        /// </summary>
        public object objToSave;

        public frmSaveTemplate(PCD3Config config)
        {
            pcd3Config = config;
            tb_Name = new TextBox { Location = new Point(96, 8), Size = new Size(256, 20) };
            cb_Type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(96, 36), Size = new Size(256, 21) };
            cb_Type.Items.AddRange(new object[] { "Program presets", "Project presets" });
            cb_Type.SelectedIndex = 0;
            // Unlike Cancel, OK carries no DialogResult, so pressing it does not close the dialog
            // by itself; bu_OK_Click decides.
            Button bu_OK = new Button { Text = "OK", Location = new Point(196, 72), Size = new Size(75, 23) };
            Button bu_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(277, 72), Size = new Size(75, 23) };
            bu_OK.Click += bu_OK_Click;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "File name:", Location = new Point(8, 8), Size = new Size(86, 20) },
                new Label { Text = "Save in:", Location = new Point(8, 36), Size = new Size(86, 20) },
                tb_Name, cb_Type, bu_OK, bu_Cancel
            });
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            ClientSize = new Size(360, 103);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save Preset";
            SystemTools.ToFlatStyle(Controls);
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // A blank or whitespace-only name is ignored silently, and the dialog stays open.
            if (tb_Name.Text.Trim() == "")
                return;
            // The name is passed trimmed, and the folder choice becomes a bool: index 0 (program
            // presets) gives true, index 1 gives false.
            if (pcd3Config.SavePresetFile(this, objToSave, tb_Name.Text.Trim(), cb_Type.SelectedIndex == 0))
                DialogResult = DialogResult.OK;
        }
    }
}
