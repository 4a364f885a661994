/*
 * Serializes read access requests: each request becomes an object identifier, a property count and
 * one eight-byte property id/index pair per property. The list overload writes a 12-byte header
 * and then the requests in array order.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    class BacReadAccessListEntry
    {

        /// <summary>
        /// Properties must be assigned first, because BacReadAccessRef leaves it null and reading
        /// Length then throws NullReferenceException. An empty array writes a count of 0 and no
        /// pairs.
        /// </summary>
        public static byte[] BacEncode(BacReadAccessRef entry)
        {
            byte[] buffer = null;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Encode Object Header 
                    bw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjectType, entry.ObjectId));

                    //Entries
                    bw.Write(Utils.Swap((UInt32)entry.Properties.Length));
                    foreach (var propEntry in entry.Properties)
                    {
                        bw.Write(Utils.Swap(propEntry.PropertyId));
                        // In the default unchecked context the signed index is reinterpreted, so
                        // -1 becomes 0xFFFFFFFF.
                        bw.Write(Utils.Swap((UInt32)propEntry.PropertyIndex));
                    }

                    bw.Flush();

                    buffer = s.GetBuffer();
                    Array.Resize(ref buffer, (int)s.Length);
                }
            }

            return buffer;
        }

        /// <summary>
        /// Requests vary in size, 8 + 8 per property each; e.g. one request with two properties
        /// gives 12 + 24 = 36 bytes in all.
        /// </summary>
        public static byte[] BacEncode(BacReadAccessRef[] entries, uint bufferByteSize)
        {
            byte[] buffer = null;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Write Free Buffer Size
                    bw.Write(Utils.Swap(bufferByteSize));

                    //Current List Size
                    bw.Write(Utils.Swap((UInt32)entries.Length));
                    bw.Write(Utils.Swap(0x11Cu));

                    foreach (var entry in entries)
                    {
                        bw.Write(BacEncode(entry));
                    }

                    bw.Flush();

                    buffer = s.GetBuffer();
                    Array.Resize(ref buffer, (int)s.Length);
                }
            }

            return buffer;
        }
    }
}
