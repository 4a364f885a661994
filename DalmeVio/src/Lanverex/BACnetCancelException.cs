using System;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Thrown when the project manager cancels the build.
    /// </summary>
    public class BACnetCancelException : Exception
    {
        public BACnetCancelException()
            : base("Cancelled by SPM")
        {
        }
    }
}
