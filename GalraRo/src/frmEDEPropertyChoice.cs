/*
 * Collects the options of an EDE import: a character set from the CharacterSet value list of the
 * XML configuration, and six check boxes, each tied through its Tag to one CliEdeImportOptionsTag
 * flag. The OK handler ORs together the flags of the checked boxes, pairs them with the chosen
 * character set's write value and stores both in Result before closing with OK. Cancel leaves
 * Result unset.
 */
using System.Drawing;
using System.Windows.Forms;
using GalraRo.FileHandler;

namespace GalraRo
{
    /// <summary>
    /// Options of the EDE import: the character set of the client devices, which properties of
    /// each object get a client symbol, and whether devices and objects are bound by name.
    /// </summary>
    public class frmEDEPropertyChoice : CallHelpForm
    {
        private readonly ComboBox cb_CharSet;
        /// <summary>
        /// Kept as a field so the OK handler can walk the boxes and read each box's Tag.
        /// </summary>
        private readonly CheckBox[] cbOptions;

        /// <summary>
        /// The choice made, set when the dialog closes with OK.
        /// </summary>
        public EdeImportOptions Result { get; private set; }

        public frmEDEPropertyChoice(PCD3Config pcd3Config)
        {
            cb_CharSet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 8), Size = new Size(200, 21) };
            // Each entry is added as a ChoiceValueType, so the OK handler can cast SelectedItem
            // back and read its sWriteVal.
            foreach (PCD3Config.ChoiceValueType cv in pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "", "CharacterSet"))
                cb_CharSet.Items.Add(cv);
            // With an empty list nothing is selected, and OK then falls back to "ANSI".
            if (cb_CharSet.Items.Count > 0) cb_CharSet.SelectedIndex = 0;
            Controls.Add(new Label { Text = "Character set:", Location = new Point(8, 8), Size = new Size(110, 21) });
            Controls.Add(cb_CharSet);

            // texts and tags are parallel arrays: index i labels box i and gives its flag, so both
            // must keep the same order and length.
            string[] texts = { "present-value", "status-flags", "event-state", "out-of-service", "Bind devices by name", "Bind objects by name" };
            FileHandler.EDEFile.CliEdeImportOptionsTag[] tags =
            {
                FileHandler.EDEFile.CliEdeImportOptionsTag.present_value, FileHandler.EDEFile.CliEdeImportOptionsTag.status_flags,
                FileHandler.EDEFile.CliEdeImportOptionsTag.event_state, FileHandler.EDEFile.CliEdeImportOptionsTag.out_of_service,
                FileHandler.EDEFile.CliEdeImportOptionsTag.named_device, FileHandler.EDEFile.CliEdeImportOptionsTag.named_object
            };
            cbOptions = new CheckBox[tags.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                // Only the first box, present-value, starts checked. The boxes stack 24 pixels
                // apart from y 40, so the sixth sits at 40 + 24 × 5 = 160, above the buttons at
                // 192.
                cbOptions[i] = new CheckBox { Text = texts[i], Tag = tags[i], Checked = i == 0, Location = new Point(8, 40 + 24 * i), Size = new Size(312, 20) };
                Controls.Add(cbOptions[i]);
            }

            // OK has no DialogResult of its own, so the form stays open until the click handler
            // has built Result.
            Button bu_OK = new Button { Text = "OK", Location = new Point(164, 192), Size = new Size(75, 23) };
            Button bu_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 192), Size = new Size(75, 23) };
            bu_OK.Click += bu_OK_Click;
            Controls.Add(bu_OK);
            Controls.Add(bu_Cancel);
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            ClientSize = new Size(328, 223);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import EDE";
            SystemTools.ToFlatStyle(Controls);
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // Example: with present-value and "Bind objects by name" checked, flags becomes
            // present_value | named_object.
            FileHandler.EDEFile.CliEdeImportOptionsTag flags = FileHandler.EDEFile.CliEdeImportOptionsTag.none;
            foreach (CheckBox cb in cbOptions)
            {
                if (cb.Checked)
                    flags |= (FileHandler.EDEFile.CliEdeImportOptionsTag)cb.Tag;
            }
            PCD3Config.ChoiceValueType cs = cb_CharSet.SelectedItem as PCD3Config.ChoiceValueType;
            Result = new EdeImportOptions(cs != null ? cs.sWriteVal : "ANSI", flags);
            DialogResult = DialogResult.OK;
        }
    }
}
