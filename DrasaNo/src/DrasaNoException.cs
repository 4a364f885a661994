using System;

namespace DrasaNo
{
	/// <summary>
	/// block-file exceptions
	/// </summary>
	public class DrasaNoException : Exception
	{
		/// <summary>
		/// construct this exception with a specific message
		/// </summary>
		/// <param name="message">a useful error description</param>
		/// <param name="inner">an inner exception, if relevant</param>
		public DrasaNoException(string message, Exception inner = null) : base(message, inner) {}
	}
}
