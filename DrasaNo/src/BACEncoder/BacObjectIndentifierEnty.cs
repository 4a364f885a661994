/*
 * Packs an object type and instance number into one 32-bit identifier and writes it as four bytes,
 * most significant first on a little-endian host. The public two-argument overload builds a
 * temporary instance and passes it to the protected per-entry overload. The array overload writes
 * a 12-byte list header and then each entry's four bytes in array order.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace DrasaNo.BACEncoder
{
    public class BacObjectIndentifierEnty
    {
        public UInt32 ObjectIndentifier { get; set; }

        public BacObjectIndentifierEnty(UInt32 objectType, UInt32 objectId)
        {
            // Nothing is masked: type 8 with instance 5 gives 0x02000005, but an instance of 2^22
            // or more sets bits in the type field, and type bits above the low ten are shifted
            // out.
            ObjectIndentifier = (objectType << 22 | objectId);
        }

        protected static byte[] BacEncode(BacObjectIndentifierEnty entry)
        {
            //turn Indentifier into uint with objectType shifted up by 22 bits. (objectType is 10 bits wide)

            byte[] buffer = BitConverter.GetBytes(entry.ObjectIndentifier);
            Array.Reverse(buffer);

            return buffer;
        }

        public static byte[] BacEncode(uint objectType, uint objectId)
        {
            var identifier = new BacObjectIndentifierEnty(objectType, objectId);
            return BacEncode(identifier);
        }

        /// <summary>
        /// Output is 12 header bytes plus 4 per entry, e.g. 20 bytes for two identifiers;
        /// bufferByteSize is copied into the header without a check.
        /// </summary>
        public static byte[] BacEncode(BacObjectIndentifierEnty[] entries, uint bufferByteSize)
        {
            byte[] buffer;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Write Free Buffer Size
                    bw.Write(Utils.Swap(bufferByteSize));
                    //Current List Size
                    bw.Write(Utils.Swap((UInt32)entries.Length));
                    //Firmware Requires this to point to the first entry past the internal header
                    bw.Write(Utils.Swap(0xC0u));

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
