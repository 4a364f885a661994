/*
 * A small fixed dialog that collects the network number, remote number and password of one remote
 * network. The caller fills the three public controls before showing the dialog and reads them
 * back after an OK result; no value is checked here.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// One remote network of the PTP data link: the network number, the number to dial and its
    /// password.
    /// </summary>
    public class frmRemoteOut : CallHelpForm
    {
        public NumericUpDown ud_NetNo;
        public TextBox tb_RemoteNo;
        public TextBox tb_Pwd;

        public frmRemoteOut()
        {
            // The up/down box limits the network number to 0–65535, so out-of-range numbers cannot
            // be entered.
            ud_NetNo = new NumericUpDown { Location = new Point(120, 8), Size = new Size(152, 20), Minimum = 0, Maximum = 65535 };
            tb_RemoteNo = new TextBox { Location = new Point(120, 36), Size = new Size(152, 20) };
            tb_Pwd = new TextBox { Location = new Point(120, 64), Size = new Size(152, 20) };
            // Because the button carries DialogResult.OK, clicking it closes the modal dialog
            // directly, with no validation step.
            Button bu_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 100), Size = new Size(75, 23) };
            Button bu_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 100), Size = new Size(75, 23) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Network number:", Location = new Point(8, 8), Size = new Size(110, 20) },
                new Label { Text = "Remote number:", Location = new Point(8, 36), Size = new Size(110, 20) },
                new Label { Text = "Password:", Location = new Point(8, 64), Size = new Size(110, 20) },
                ud_NetNo, tb_RemoteNo, tb_Pwd, bu_OK, bu_Cancel
            });
            // These two assignments let Enter and Escape trigger OK and Cancel.
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            ClientSize = new Size(280, 131);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Remote network";
            SystemTools.ToFlatStyle(Controls);
        }
    }
}
