/*
 * Message text tagged with a severity level that picks its display color. Shorter constructors
 * chain to the full one, using null arguments and DefaulLevel when these are omitted.
 */
using System.Drawing;

namespace ElveRo.PG5.DDC_Add_On.Common.Events {
    internal class ClassifiedMessageText : AbstractMessageText {
        internal enum Level {
            Normal, Error, Success, Warning, Info
        }
        internal const Level DefaulLevel = Level.Normal;
        private readonly Level _msgLevel;

        internal ClassifiedMessageText(string msgId, object[] msgArgs, Level level) : base(msgId, msgArgs) {
            this._msgLevel = level;
        }

        internal ClassifiedMessageText(string msgId, object[] msgArgs) : this(msgId, msgArgs, DefaulLevel) {}

        /// <summary>
        /// Null arguments make GetMessage return the looked-up text unformatted.
        /// </summary>
        internal ClassifiedMessageText(string msgId, Level level) : this(msgId, null, level) {}

        internal ClassifiedMessageText(string msgId) : this(msgId, null, DefaulLevel) {}

        /// <summary>
        /// For example Warning gives Goldenrod, while Normal, like any level not listed, falls
        /// through to black.
        /// </summary>
        internal override Color GetMsgColor() {
            switch(_msgLevel) {
                case Level.Error:   return Color.Red;
                case Level.Success: return Color.Green;
                case Level.Warning: return Color.Goldenrod;
                case Level.Info:    return Color.Gray;
                default: return Color.Black;
            }
        }
    }
}
