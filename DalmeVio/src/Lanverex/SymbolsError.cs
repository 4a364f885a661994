using System;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// The program's symbol list cannot be read.
    /// </summary>
    public class SymbolsError : Exception
    {
        public SymbolsError(string message)
            : base(message)
        {
        }
    }
}
