using System;

namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    /// <summary>
    /// Base of everything sent through <see cref="IInform.Inform"/>: messages and questions.
    /// </summary>
    internal abstract class AbstractInformEventArgs : EventArgs
    {
    }
}
