using System;

namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    /// <summary>
    /// A part that sends messages and questions to the user interface.
    /// </summary>
    internal interface IInform
    {
        event EventHandler<AbstractInformEventArgs> Inform;
    }
}
