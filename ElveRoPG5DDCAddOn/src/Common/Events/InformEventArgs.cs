namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    /// <summary>
    /// One message for the message view.
    /// </summary>
    internal class InformEventArgs : AbstractInformEventArgs
    {
        internal AbstractMessageText Message { get; private set; }

        internal InformEventArgs(AbstractMessageText message)
        {
            Message = message;
        }
    }
}
