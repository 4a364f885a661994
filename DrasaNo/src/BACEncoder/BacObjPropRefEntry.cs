/*
 * Encodes an object/property reference as a fixed 16-byte record: a presence flag for the array
 * index, three reserved bytes, the packed object identifier, the property id and the index slot.
 * It follows the same MemoryStream/BinaryWriter pattern and backing-array trim as the other
 * encoders in this namespace.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace DrasaNo.BACEncoder
{
    public class BacObjPropRefEntry
    {

        public uint ObjId { get; private set; }
        public uint ObjInst { get; private set; }
        public uint PropId { get; private set; }
        /// <summary>
        /// Null means no array index; the flag byte is then 0 and the index slot is four zero
        /// bytes.
        /// </summary>
        public uint? PropIdx { get; private set; }

        public BacObjPropRefEntry(uint objId, uint objInst, uint propId, uint? propIdx)
        {
            ObjId = objId;
            ObjInst = objInst;
            PropId = propId;
            PropIdx = propIdx;
        }

        public static byte[] BacEncode(BacObjPropRefEntry entry)
        {
            byte[] buffer;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Exists
                    bw.Write((byte)(entry.PropIdx.HasValue ? 1 : 0));

                    //Reserved
                    bw.Write(new Byte[3]);

                    //OBJ ID + OBJ Inst.
                    bw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));

                    //Prop ID 
                    bw.Write(Utils.Swap(entry.PropId));

                    //Proper Index.
                    if (entry.PropIdx.HasValue)
                    {
                        bw.Write(Utils.Swap(entry.PropIdx.Value));
                    }
                    else
                    {
                        // The int literal 0 writes four zero bytes, so the record stays 16 bytes
                        // whether or not an index exists.
                        bw.Write(0);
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
