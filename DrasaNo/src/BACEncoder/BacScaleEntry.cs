/*
 * Serializes a scale entry, which holds either a float or an integer picked by its choice tag,
 * into a byte array.
 */
using DrasaNo.DataEncoding;
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacScaleEntry
    {

        /// <summary>
        /// Each alias shares the value of REAL or INTEGER, so both names pick the same branch in
        /// BacEncode.
        /// </summary>
        public enum choice : UInt32
        {
            REAL = 0,
            INTEGER = 1,
            c_real_value = REAL,
            c_int_value = INTEGER
        }
        public float FloatValue { get; set; }
        public int IntValue { get; set; }
        public choice Choice { get; set; }


        /// <summary>
        /// Writes the byte-swapped choice first, then the value it selects. The value's width and
        /// byte order come from the data encoder.
        /// </summary>
        public static Byte[] BacEncode(BacScaleEntry entry, IEncoder dataEncoder)
        {
            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap((UInt32)entry.Choice));

                    // Only REAL encodes FloatValue; INTEGER and any other cast value encode
                    // IntValue.
                    fw.Write(
                        entry.Choice == choice.REAL ? dataEncoder.Encode(entry.FloatValue) : dataEncoder.Encode(entry.IntValue));

                    fw.Flush();

                    result = fo.GetBuffer();
                    // GetBuffer returns the whole internal buffer, which can be longer than the
                    // bytes written, so the result is trimmed to the stream length.
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;
        }
    }
}
