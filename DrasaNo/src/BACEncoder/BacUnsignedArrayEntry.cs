/*
 * Encodes an array of unsigned integers as a header of buffer size, count and the constant 32,
 * followed by every value passed through Utils.Swap. The class has default internal access, so it
 * can be used only inside this assembly.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    class BacUnsignedArrayEntry
    {
        public static Byte[] BacEncode(UInt32[] entries, UInt32 bufferByteSize)
        {
            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)32));

                    foreach (uint uintEntry in entries)
                    {
                        fw.Write(Utils.Swap(uintEntry));
                    }
                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;

        }
    }
}
