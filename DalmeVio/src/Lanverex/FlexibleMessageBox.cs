/*
 * Shows text in a modal dialog built in code. A read-only, unwrapped, scrollable text box fills
 * the form above a right-to-left row of buttons. The client size follows the measured text, up to
 * nine tenths of the primary screen's working area. ButtonsOf gives one DialogResult per button,
 * and Show returns the result of the button that was clicked. FONT is static and is read both for
 * display and for measuring, so setting it affects every later call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// A message box that sizes itself to its text (up to the screen's working area), in the font
    /// set in <see cref="FONT"/>.
    /// </summary>
    public static class FlexibleMessageBox
    {
        /// <summary>
        /// Font of the message text.
        /// </summary>
        public static Font FONT = SystemFonts.MessageBoxFont;

        /// <summary>
        /// Shows <paramref name="text"/> and waits until the box is closed.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.Sizable;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = true;

                TextBox message = new TextBox();
                message.Multiline = true;
                message.ReadOnly = true;
                message.BorderStyle = BorderStyle.None;
                message.BackColor = form.BackColor;
                message.Font = FONT;
                // CRLF becomes LF first so that the second replace does not turn it into CR CR LF:
                // "a\r\nb\nc" becomes "a\nb\nc", then each LF becomes Environment.NewLine.
                message.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                message.Dock = DockStyle.Fill;
                message.ScrollBars = ScrollBars.Both;
                message.WordWrap = false;
                message.TabStop = false;

                FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
                buttonPanel.Dock = DockStyle.Bottom;
                buttonPanel.FlowDirection = FlowDirection.RightToLeft;
                buttonPanel.Height = 36;
                // Right-to-left flow puts the first array entry rightmost: YesNo gives {No, Yes},
                // so No sits on the right and Yes to its left. Only that first button becomes
                // AcceptButton, so Enter picks No.
                foreach (DialogResult result in ButtonsOf(buttons))
                {
                    Button button = new Button();
                    button.Text = result.ToString();
                    button.DialogResult = result;
                    buttonPanel.Controls.Add(button);
                    if (form.AcceptButton == null)
                    {
                        form.AcceptButton = button;
                    }
                }

                Size textSize = TextRenderer.MeasureText(message.Text, FONT);
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                // For example, text measured at 500×200 on a 1920×1040 working area gives width
                // min(540, 1728) = 540 and height min(200 + 30 + 36, 936) = 266. Larger text is
                // capped and reached through the scroll bars.
                form.ClientSize = new Size(
                    Math.Min(textSize.Width + 40, screen.Width * 9 / 10),
                    Math.Min(textSize.Height + 30 + buttonPanel.Height, screen.Height * 9 / 10));
                // Adding the Fill box before the Bottom panel makes WinForms dock the panel first,
                // so the text stays above the buttons instead of running under them.
                form.Controls.Add(message);
                form.Controls.Add(buttonPanel);
                return form.ShowDialog();
            }
        }

        private static DialogResult[] ButtonsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.Cancel, DialogResult.OK };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Cancel, DialogResult.Retry };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
                default:
                    return new[] { DialogResult.OK };
            }
        }
    }
}
