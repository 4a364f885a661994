/*
 * A message text without a classification level that passes its id and arguments to
 * AbstractMessageText and always uses black.
 */
namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    using System.Drawing;

    /// <summary>
    /// Unclassified message text.
    /// </summary>
    internal class MessageText : AbstractMessageText
    {
        internal MessageText(string msgId, params object[] msgArgs)
            : base(msgId, msgArgs) {}

        /// <summary>
        /// This constructor passes null as the argument array.
        /// </summary>
        internal MessageText(string msgId) : this(msgId, null) {}

        internal override Color GetMsgColor()
        {
            return Color.Black;
        }
    }
}
