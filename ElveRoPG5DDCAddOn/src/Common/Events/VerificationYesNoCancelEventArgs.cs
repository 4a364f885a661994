/*
 * Carries a yes/no/cancel question from a command to the form, whose OnInform shows it in a
 * message box and stores the pressed button.
 */
using System.Windows.Forms;

namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    /// <summary>
    /// A yes/no/cancel question; the handler puts the answer into <see cref="Result"/>.
    /// </summary>
    internal class VerificationYesNoCancelEventArgs : AbstractInformEventArgs
    {
        internal MessageText Headline { get; private set; }
        internal MessageText Question { get; private set; }
        internal MessageBoxIcon Icon { get; private set; }
        internal DialogResult Result { get; set; }

        internal VerificationYesNoCancelEventArgs(MessageText headline, MessageText question, MessageBoxIcon icon)
        {
            Headline = headline;
            Question = question;
            Icon = icon;
            // Result starts as None, so after raising the event a caller can tell that no handler
            // answered.
            Result = DialogResult.None;
        }
    }
}
