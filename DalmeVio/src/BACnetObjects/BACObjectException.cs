using System;

namespace DalmeVio.BACnetObjects
{
    /// <summary>
    /// Custom exception for the BACObjects classes.
    /// </summary>
    [Serializable]
    public class BACObjectException : Exception
    {

        /// <summary>
        /// Create an exception with just a message
        /// </summary>
        /// <param name="message"></param>
        public BACObjectException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Create an exception with an existing format string and args
        /// </summary>
        /// <param name="fmt"></param>
        /// <param name="args"></param>
        public BACObjectException(string fmt, params object[] args)
            : base(string.Format(fmt, args))
        {

        }
    }
}
