/*
 * Shows the given lines read-only under the caller's title and closes with OK; nothing is returned
 * to the caller, so the form is only for reading.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// Shows a list of lines (the errors of a save) under a title.
    /// </summary>
    public class DisplayListOfString : CallHelpForm
    {
        public DisplayListOfString(string title, string[] lines)
        {
            // With word wrap off and both scroll bars on, each entry stays on one line and a long
            // error text scrolls sideways instead of breaking.
            TextBox tb_Lines = new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
                Location = new Point(8, 8), Size = new Size(544, 280),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Lines = lines
            };
            Button bu_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(477, 296), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { tb_Lines, bu_OK });
            // Because OK is both the accept and the cancel button, Enter and Escape both close the
            // form.
            AcceptButton = bu_OK;
            CancelButton = bu_OK;
            ClientSize = new Size(560, 327);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
            SystemTools.ToFlatStyle(Controls);
        }
    }
}
