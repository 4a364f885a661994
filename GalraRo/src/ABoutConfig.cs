/*
 * Builds, all in its constructor, a fixed-size dialog that lists four version values from sVerInfo
 * in a two-column list view and closes through one OK button. The values are read once, when the
 * form is constructed, so a later change to sVerInfo shows only in a new instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// "More Info" of the About box: the profile format this program reads and the format,
    /// subversion and user version of the loaded profile.
    /// </summary>
    public class ABoutConfig : CallHelpForm
    {
        public ABoutConfig()
        {
            ListView lv_Info = new ListView
            {
                View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Location = new Point(8, 8), Size = new Size(384, 120),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            lv_Info.Columns.Add("Item", 180);
            lv_Info.Columns.Add("Value", 180);
            // Each row pairs a label with a sVerInfo value; the first two rows put the program's
            // format next to the format found in the profile so they can be compared.
            lv_Info.Items.Add(new ListViewItem(new[] { "Config format (program)", sVerInfo.cConfigFormat }));
            lv_Info.Items.Add(new ListViewItem(new[] { "Config format (profile)", sVerInfo.cConfigFormatFound }));
            lv_Info.Items.Add(new ListViewItem(new[] { "Config subversion", sVerInfo.cConfigSubersion }));
            lv_Info.Items.Add(new ListViewItem(new[] { "User version", sVerInfo.cUserVersion }));
            Button bu_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(317, 136), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { lv_Info, bu_OK });
            // OK is both the accept and the cancel button, so Enter and Escape both close the
            // dialog with DialogResult.OK.
            AcceptButton = bu_OK;
            CancelButton = bu_OK;
            ClientSize = new Size(400, 167);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configuration";
        }
    }
}
