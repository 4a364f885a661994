/*
 * Encodes schedule time values at three levels: a weekly block of days, one day's list of values,
 * and a single value. There are two families. The _old pair writes the constant 301 in the weekly
 * header and the constant 265 before a non-empty day's values. The current pair writes 271 in the
 * weekly header and adds no per-day constant. Both day encoders pass each value through the
 * single-value BacEncode, so a value's bytes are the same in either family.
 */
using DrasaNo.DataEncoding;
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public static class BacTimeValueEntry
    {
        /// <summary>
        /// Writes the buffer size, the day count and 301, then each day through the _old day
        /// encoder.
        /// </summary>
        public static byte[] BacEncode_old(BacTimeValue[][] entries, UInt32 bufferByteSize)
        {
            Byte[] result;
            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    // weekly schedule
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)301));

                    foreach (BacTimeValue[] weekday in entries)
                    {
                        fw.Write(BacEncode_old(weekday));
                    }

                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        public static byte[] BacEncode_old(BacTimeValue[] entries)
        {
            Byte[] result;

            // beware of zero length TimeValues
            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap((uint)entries.Length));

                    // An empty day writes only its count of 0 and never the 265 marker.
                    if (entries.Length > 0)
                    {

                        fw.Write(Utils.Swap((UInt32)265));

                        foreach (BacTimeValue scheduleVal in entries)
                        {
                            fw.Write(BacEncode(scheduleVal));
                        }
                    }
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the buffer size, the day count and 271, then each day back to back; each day
        /// carries its own count.
        /// </summary>
        public static Byte[] BacEncode(BacTimeValue[][] entries, UInt32 bufferByteSize)
        {
            Byte[] result;
            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    // weekly schedule
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)271));

                    foreach (BacTimeValue[] weekday in entries)
                    {
                        fw.Write(BacEncode(weekday));
                    }

                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the count, then each value; for example, two values give a count of 2 followed by
        /// their two encodings, and no values give the count 0 alone.
        /// </summary>
        public static byte[] BacEncode(BacTimeValue[] entries)
        {
            Byte[] result;

            // beware of zero length TimeValues
            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap((uint)entries.Length));

                    if (entries.Length > 0)
                    {

                        foreach (BacTimeValue scheduleVal in entries)
                        {
                            fw.Write(BacEncode(scheduleVal));
                        }
                    }
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }


        /// <summary>
        /// A new ZalrivoEncoder is created on every call, so the byte layout of a time value is always
        /// the ZALRIVO encoding and never a caller-chosen encoder.
        /// </summary>
        public static byte[] BacEncode(BacTimeValue entry)
        {
            ZalrivoEncoder zalrivoEncoder = new ZalrivoEncoder();
            byte[] returnValue = null;

            using (MemoryStream memStream = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(memStream))
                {
                    // The returned array holds exactly the bytes the encoder produced, trimmed
                    // from the stream buffer.
                    fw.Write(zalrivoEncoder.Encode(entry));
                    fw.Flush();
                    returnValue = memStream.GetBuffer();
                    Array.Resize(ref returnValue, (int)memStream.Length);
                }
            }

            return returnValue;
        }

    }



}
