/*
 * Stores one device-object-property reference and encodes it into binary, either alone or as an
 * array behind a three-word header. Its values are fixed at construction. The single-entry
 * BacEncode builds a flag byte from the optional parts that are present and writes zeros in place
 * of those that are absent. The array overload writes its header and then joins the single-entry
 * encodings.
 */
using System;
using System.Text;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacDevObjPropRefEntry
    {
        public UInt32 ObjId { get; private set; }
        public UInt32 ObjInst { get; private set; }
        public UInt32 PropId { get; private set; }
        public UInt32? PropIdx { get; private set; }
        public UInt32? DeviceId { get; private set; }

        #region Constructor

        public BacDevObjPropRefEntry(UInt32 objId, UInt32 objInst,
                                  UInt32 propId, UInt32? propIdx, UInt32? deviceId)
        {
            ObjId = objId;
            ObjInst = objInst;
            PropId = propId;
            PropIdx = propIdx;
            DeviceId = deviceId;
        }

        #endregion

        #region Encoding

        public static Byte[] BacEncode(BacDevObjPropRefEntry entry)
        {
            Byte[] result;
            Byte[] dummy = new Byte[3];

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    // Bit 1 marks a property index and bit 2 a device id; for example, an index
                    // without a device gives 1, and both together give 3.
                    Byte options = (Byte)((entry.PropIdx != null ? 1 : 0) +
                                          (entry.DeviceId != null ? 2 : 0));
                    fw.Write(options);
                    // Three zero bytes follow the flag byte, so the object identifier starts four
                    // bytes in.
                    fw.Write(dummy);
                    fw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));
                    fw.Write(Utils.Swap(entry.PropId));
                    if (entry.PropIdx != null)
                        fw.Write(Utils.Swap(entry.PropIdx.Value));
                    else
                        fw.Write(0);

                    if (entry.DeviceId != null)
                        fw.Write(BacObjectIndentifierEnty.BacEncode((UInt32)8, entry.DeviceId.Value));
                    else
                        fw.Write(0);
                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;
        }

        /// <summary>
        /// The header is bufferSize, the count and the constant 275, followed by each entry's
        /// encoding in order.
        /// </summary>
        public static Byte[] BacEncode(BacDevObjPropRefEntry[] entries, UInt32 bufferSize)
        {
           Byte[] result;
           using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)275));

                    foreach (var entry in entries)
                    {
                        fw.Write(BacEncode(entry));
                    }
                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;
        }
        #endregion
    }
}
