/*
 * Exception for BACnet property errors, carrying either a ready message or one built from a format
 * string.
 */
using System;

namespace DalmeVio.BACnetProperties._utils
{
    [Serializable]
    public class BaCnetPropertyException : Exception
    {
        public BaCnetPropertyException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// String.Format runs before the base constructor, so an invalid fmt throws FormatException
        /// instead.
        /// </summary>
        public BaCnetPropertyException(String fmt, params object[] args)
            : base(String.Format(fmt, args))
        {
        }
    }
}
