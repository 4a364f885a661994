/*
 * Describes who receives something, either by device object identifier or by network and MAC
 * address, and encodes that into binary. Each encoded entry starts with the recipient type as a
 * byte plus three zero bytes, followed by a body that depends on the type. The array overload puts
 * a three-word header in front of the concatenated entries.
 */
using System;
using System.Text;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacRecipientEntry
    {
        public enum RecipientTypeEnum
        {
            devobjectId = 0,
            address = 1,
            none = 2
        }

        public RecipientTypeEnum RecipientTyp { get; set; }
        public UInt32 ObjId { get; private set; }
        public UInt32 ObjInst { get; private set; }
        public UInt16 Network { get; private set; }
        public Byte[] Mac { get; private set; }
        public Boolean IsLocal { get; private set; }

        #region Constructor

        /// <summary>
        /// C'tor for  a recipient entry
        /// </summary>
        /// <param name="recipientTyp"> 0 = devobjectId, 1= address, 2 = none</param>
        /// <param name="objId"></param>
        /// <param name="objInst"></param>
        /// <param name="network"></param>
        /// <param name="mac"></param>
        /// <param name="isLocal"></param>
        public BacRecipientEntry ( int recipientTyp, UInt32 objId,
                                  UInt32 objInst, UInt16 network, Byte[] mac,
                                  Boolean isLocal)
        {
            // The int is cast without a range check; a value outside 0 to 2 becomes an unnamed
            // enum value, for which BacEncode writes only the type byte and padding.
            RecipientTyp = (RecipientTypeEnum)recipientTyp;
            ObjId = objId;
            ObjInst = objInst;
            Network = network;
            // The caller's array is kept by reference, so later changes to it appear in the
            // encoding.
            Mac = mac;
            IsLocal = isLocal;
        }

        #endregion

        #region Encoding

        public static Byte[] BacEncode(BacRecipientEntry entry)
        {
            // One eight-byte zero array supplies both the three-byte padding after the type and
            // the eight-byte fill after an object identifier.
            Byte[] dummy = new Byte[8];
            Byte[] result = null;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write((byte)entry.RecipientTyp);
                    fw.Write(dummy, 0, 3);
                    // The none type, and any unnamed type, writes nothing after the four-byte
                    // prefix.
                    switch ( entry.RecipientTyp)
                    {

                        case RecipientTypeEnum.devobjectId:
                            fw.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));
                            // Eight zero bytes pad the object-identifier body. In the address
                            // case, BacAddressEntry's encoding alone sets the body length.
                            fw.Write(dummy, 0, 8);
                            break;

                        case RecipientTypeEnum.address:
                            BacAddressEntry AccessEntry = new BacAddressEntry(entry.Network, entry.Mac);
                            fw.Write(BacAddressEntry.BacEncode(AccessEntry));
                            break;

                    }
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;
        }

        public static Byte[] BacEncode(BacRecipientEntry[] entries, UInt32 bufferByteSize)
        {

            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    // The header is the buffer size, the count and the constant 268.
                    fw.Write(Utils.Swap((UInt32)268));

                    foreach (BacRecipientEntry entry in entries)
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
