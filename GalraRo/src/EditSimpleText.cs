/*
 * Shows one text box filled with the caller's text, with OK and Cancel buttons. NewText returns
 * the box's current text whichever button closed the dialog, so the caller must check for
 * DialogResult.OK before using it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// Edits one line of text (the description of a client device).
    /// </summary>
    public class EditSimpleText : CallHelpForm
    {
        private readonly TextBox tb_Text;

        public EditSimpleText(string title, string text)
        {
            // A null text gives an empty box, since TextBox.Text turns null into an empty string.
            tb_Text = new TextBox { Text = text, Location = new Point(8, 8), Size = new Size(344, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            Button bu_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(196, 40), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button bu_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(277, 40), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { tb_Text, bu_OK, bu_Cancel });
            // Enter confirms with OK and Escape cancels, even while the focus is in the text box.
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            ClientSize = new Size(360, 71);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
            SystemTools.ToFlatStyle(Controls);
        }

        /// <summary>
        /// The text as edited.
        /// </summary>
        public string NewText
        {
            get { return tb_Text.Text; }
        }
    }
}
