/*
 * Holds a reference to a setpoint's object, property and optional array index, or marks the slot
 * as empty, and encodes one entry into a fixed binary layout. The IsEmpty flag chooses between an
 * all-zero block and a flag byte followed by the object identifier, the property and the index.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DrasaNo.BACEncoder
{
    public class BacSetpointRefEntry
    {
        public UInt32 ObjId { get; private set; }
        public UInt32 ObjInst { get; private set; }
        public UInt32 PropId { get; private set; }
        public UInt32? PropIdx { get; private set; }
        public Boolean IsEmpty { get; private set; }

        #region Constructor

        public BacSetpointRefEntry(UInt32 objId, UInt32 objInst,
                                   UInt32 propId, UInt32? propIdx, Boolean isEmpty)
        {
            ObjId = objId;
            ObjInst = objInst;
            PropId = propId;
            PropIdx = propIdx;
            IsEmpty = isEmpty;
        }

        #endregion

        #region Encoding

        public static Byte[] BacEncode(BacSetpointRefEntry entry)
        {
            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    // An empty entry is sixteen zero bytes, and its other properties are ignored.
                    if (entry.IsEmpty)
                    {
                        fw.Write(Enumerable.Repeat((Byte)0, 16).ToArray());
                    }
                    else
                    {
                        // The flag is 3 when an index is present and 1 otherwise, so the low bit
                        // is always set for a non-empty entry.
                        fw.Write(entry.PropIdx != null ? (Byte)3 : (Byte)1);
                        Byte[] dummy = new Byte[3];
                        fw.Write(dummy);
                        fw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));
                        fw.Write(Utils.Swap(entry.PropId));
                        if (entry.PropIdx != null)
                            fw.Write(Utils.Swap(entry.PropIdx.Value));
                        else
                            fw.Write(0);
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
