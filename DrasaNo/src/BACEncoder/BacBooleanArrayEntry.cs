/*
 * Writes a bool array as a 12-byte header, followed by four bytes per element. The header holds
 * the buffer size, the count and the fixed value 16, each swapped.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacBooleanArrayEntry
    {
		#region Public Methods

        public static byte[] BacEncode(bool[] entries, uint bufferByteSize)
        {
            byte[] filler = new byte[3];
            byte[] retArray;
            using (MemoryStream retStream = new MemoryStream())
            using (BinaryWriter retStreamWriter = new BinaryWriter(retStream))
            {
                retStreamWriter.Write(Utils.Swap(bufferByteSize));
                retStreamWriter.Write(Utils.Swap((uint) entries.Length));

                retStreamWriter.Write(Utils.Swap(16u));
                foreach (var boolEntry in entries)
                {
	                // Each element is one byte, 1 or 0, plus three zero filler bytes, so {true,
	                // false} gives 12 + 8 = 20 bytes.
	                retStreamWriter.Write((byte)(boolEntry ? 1 : 0));
                    retStreamWriter.Write(filler);
                }

                retStreamWriter.Flush();
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int)retStream.Length);
            }
            return retArray;
        }

		#endregion Public Methods
	}
}
