/*
 * Holds a message id and optional format arguments. GetMessage looks up the localized text through
 * a LanguageManager and, when arguments exist, fills them in with string.Format. Subclasses decide
 * the display color.
 */
using System.Drawing;
using ElveRo.PG5.LanguageManagement;

namespace ElveRo.PG5.DDC_Add_On.Common.Events {
    internal abstract class AbstractMessageText {
        internal string MsgId { get; private set; }
        internal object[] MsgArgs { get; private set; }

        protected AbstractMessageText(string msgId, object[] msgArgs) {
            this.MsgId = msgId;
            this.MsgArgs = msgArgs;
        }

        internal string GetMessage(LanguageManager lanMgr) {
            string baseMsg = lanMgr.GetMessage(this.MsgId);

            if(!this.HasArgs()) {
                return baseMsg;
            }

            // Placeholders such as {0} in the looked-up text take MsgArgs in order.
            return string.Format(baseMsg, this.MsgArgs);
        }

        internal abstract Color GetMsgColor();

        protected bool HasArgs() {
            return (this.MsgArgs != null) && !(this.MsgArgs.Length < 0);
        }
    }
}
