/*
 * Serialises an array of strings as a header of buffer size, count and the constant 112, followed
 * by each string as produced by the supplied encoder, with nothing written between strings.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacCharStringArray
    {
        public static Byte[] BacEncode(BacString[] entries, UInt32 bufferByteSize, DrasaNo.DataEncoding.IEncoder encoder)
        {
            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)112));

                    foreach (BacString bval in entries)
                    {
                        fw.Write(encoder.Encode(bval));
                    }
                    fw.Flush();
                    // The buffer is trimmed to the stream length so that only the bytes written
                    // are returned.
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;

        }
    }
}
