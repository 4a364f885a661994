/*
 * Serializes device/object references into fixed 12-byte records and packs an array of them behind
 * a 12-byte list header. The list overload calls the single-entry overload once per element in
 * array order, so the output keeps the input order. Both overloads write through a BinaryWriter
 * over a MemoryStream and then trim the stream's backing array to the written length.
 */
using DrasaNo.DataEncoding;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

namespace DrasaNo.BACEncoder
{
    public class BacDevObjRefEntry
    {
        public uint ObjId { get; private set; }
        public uint ObjInst { get; private set; }
        /// <summary>
        /// Null means no device; the record then carries a zero flag byte and four zero bytes in
        /// the device slot.
        /// </summary>
        public uint? DeviceId { get; private set; }

        public BacDevObjRefEntry(uint objId, uint objInst, uint? deviceId)
        {
            ObjId = objId;
            ObjInst = objInst;
            DeviceId = deviceId;
        }

        public static byte[] BacEncode(BacDevObjRefEntry entry)
        {
            byte[] buffer;
            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Exists
                    bw.Write((byte)(entry.DeviceId.HasValue ? 1 : 0));

                    //Reserved
                    bw.Write(new Byte[3]);

                    //Device Instance (Copy PLC app value)
                    {
                        if (entry.DeviceId.HasValue)
                        {
                            bw.Write(BacObjectIndentifierEnty.BacEncode(0x08, entry.DeviceId.Value));
                        }
                        else
                        {
                            // The int literal 0 writes four zero bytes, the same width as an
                            // encoded identifier, so the object identifier always starts at offset
                            // 8 of the record.
                            bw.Write(0);
                        }
                    }

                    //OBJ ID + OBJ Inst.
                    {
                        bw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));
                    }

                    bw.Flush();

                    // GetBuffer returns the whole backing array, which can be longer than what was
                    // written, so it is cut to s.Length; the Flush above makes sure every written
                    // byte is in the stream first.
                    buffer = s.GetBuffer();
                    Array.Resize(ref buffer, (int)s.Length);
                }
            }

            return buffer;

        }

        /// <summary>
        /// Output is 12 header bytes plus 12 per entry; e.g. three entries give 12 + 36 = 48 bytes.
        /// bufferSize is copied into the header as given and is not checked against the entries,
        /// and a null array throws on entries.Length.
        /// </summary>
        public static byte[] BacEncode(BacDevObjRefEntry[] entries, uint bufferSize)
        {
            byte[] buffer;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Write Free Buffer Size
                    bw.Write(Utils.Swap(bufferSize));
                    //Current List Size
                    bw.Write(Utils.Swap((UInt32)entries.Length));
                    //Firmware Requires this to point to the first entry past the internal header
                    bw.Write(Utils.Swap(0x120u));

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
