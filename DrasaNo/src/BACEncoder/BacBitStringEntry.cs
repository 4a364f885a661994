/*
 * Turns byte or bool sequences into a bool array, reading any nonzero byte as true. It hands that
 * array to the supplied IEncoder with a second argument of 0u.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DrasaNo.DataEncoding;

namespace DrasaNo.BACEncoder
{
	public class BacBitStringEntry
	{
		#region Private Properties

		private readonly Boolean[] m_boolarray;

		#endregion Private Properties

		#region Constructors

		public BacBitStringEntry(bool[] value)
		{
			m_boolarray = value;
		}

		public BacBitStringEntry(IEnumerable<Byte> value)
		{
			// ToArray copies the mapped values now, so later changes to the source sequence do not
			// alter the stored bits.
			m_boolarray = value.Select(v => v != 0 ? true : false).ToArray();
		}

		#endregion Constructors

		#region Public Methods

		public byte[] BacEncode(IEncoder encoder)
		{
			return BacBitStringEntry.BacEncode(m_boolarray, encoder);
		}

		public static byte[] BacEncode(byte[] value, IEncoder encoder)
		{
			return BacEncode(value.Select(v => v != 0 ? true : false).ToArray(), encoder);
		}

		public static byte[] BacEncode(bool[] value, IEncoder encoder)
		{
			return encoder.Encode(value, 0u);
		}

		#endregion Public Methods
	}
}
