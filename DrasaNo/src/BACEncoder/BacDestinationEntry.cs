/*
 * Packs BACnet destination entries into a byte block. The per-entry BacEncode writes one entry as
 * fixed fields around its variable-length times and recipient. The array overload writes a short
 * header and then concatenates the encoded entries. BacServerPropertyBlock.FormatProperty calls
 * the array overload both for destination properties and for lists of destinations, and passes
 * along the caller's buffer size and encoder.
 */
using System;
using System.IO;
using ElveRo.PG5;
using SolviNor;
using DrasaNo.DataEncoding;

namespace DrasaNo.BACEncoder {
    /// <summary>
    /// Holds the raw fields of one destination. The byte arrays are stored as references and read
    /// again only when BacEncode runs.
    /// </summary>
    public class BacDestinationEntry {
        public enum RecipientTypeEnum {
            device = 0,
            address = 1,
            none = 2
        }

        public byte[] ValidDays { get; set; }
        public byte[] FromTime { get; set; }
        public byte[] ToTime { get; set; }
        public RecipientTypeEnum RecipientTyp { get; set; }
        public UInt16 ObjId { get; set; }
        public UInt32 ObjInst { get; set; }
        public UInt16 Network { get; set; }
        public byte[] Mac { get; set; }
        public bool IsLocal { get; set; }
        public UInt32  ProcessId { get; set; }
        public bool IssueConfNotification { get; set; }
        public byte[] Transitions { get; set; }

        /// <summary>
        /// Shorter form for entries without a process identifier: it forwards every argument and
        /// sets ProcessId to 0.
        /// </summary>
        public BacDestinationEntry(byte[] validDays, byte[] fromTime, byte[] toTime, int recipientTyp, UInt16 objId, UInt32 objInst, UInt16 network,
                                   byte[] mac, bool isLocal, bool issueConfNotification, byte[] transitions)
            : this(validDays, fromTime, toTime, recipientTyp, objId, objInst, network, mac, isLocal, 0, issueConfNotification, transitions) {
        }

        public BacDestinationEntry(byte[] validDays, byte[] fromTime, byte[] toTime, int recipientTyp, UInt16 objId, UInt32 objInst, UInt16 network,
                                   byte[] mac, bool isLocal, UInt32 processId, bool issueConfNotification, byte[] transitions) {
            ValidDays = validDays;
            FromTime = fromTime;
            ToTime = toTime;
            // The int is cast with no range check, so a value other than 0, 1 or 2 is kept as an
            // unnamed enum value and is handed to BacRecipientEntry as that number.
            RecipientTyp = (RecipientTypeEnum)recipientTyp;
            ObjId = objId;
            ObjInst = objInst;
            Network = network;
            Mac = mac;
            IsLocal = isLocal;
            ProcessId = processId;
            IssueConfNotification = issueConfNotification;
            Transitions = transitions;
        }

        static public byte[] BacEncode(BacDestinationEntry entry, IEncoder encoder) {
            // The recipient part is built as a BacRecipientEntry so that its encoding can be
            // reused as it stands.
            var recipient = new BacRecipientEntry((int)entry.RecipientTyp, entry.ObjId, entry.ObjInst, 
                entry.Network, entry.Mac, entry.IsLocal);

            byte[] data = null;

            // Zero bytes used only as padding after each one-byte bit string: three after
            // ValidDays and two after Transitions.
            var unused = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

            using (var memStream = new MemoryStream()) {
                using (var memWriter = new BinaryWriter(memStream)) {
                    var bitStr = new BacBitStringEntry(entry.ValidDays);
                    // Only the single byte at offset 8 of the encoded bit string is written. The
                    // encoded form must be at least 9 bytes long, or BinaryWriter.Write throws
                    // ArgumentException.
                    memWriter.Write(bitStr.BacEncode(encoder), 8, 1);
                    memWriter.Write(unused, 0, 3);
                    // FromTime and ToTime are copied verbatim with no length check, so the size of
                    // the entry depends on what the caller supplied.
                    memWriter.Write(entry.FromTime);
                    memWriter.Write(entry.ToTime);
                    memWriter.Write(BacRecipientEntry.BacEncode(recipient));
                    memWriter.Write(entry.ProcessId.Swap());
                    // BitConverter.GetBytes on a bool yields exactly one byte: 1 for true, 0 for
                    // false.
                    memWriter.Write(BitConverter.GetBytes(Convert.ToBoolean(entry.IssueConfNotification)));
                    bitStr = new BacBitStringEntry(entry.Transitions);
                    memWriter.Write(bitStr.BacEncode(encoder), 8, 1);
                    memWriter.Write(unused, 0 , 2);
                    memWriter.Flush();
                    // GetBuffer returns the stream's whole internal buffer, which is usually
                    // longer than what was written. The resize trims it to Length so that no
                    // trailing bytes end up in the entry.
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            return data;
        }

        /// <summary>
        /// Writes three swapped values (bufferByteSize, the entry count and the
        /// DATA_TYPE_DESTINATION code), then the entries back to back. For two entries, the count
        /// field holds 2. An empty array gives the header alone. A null array throws
        /// NullReferenceException at entries.Length, which FormatProperty's catch logs.
        /// </summary>
        static public byte[] BacEncode(BacDestinationEntry[] entries, UInt32 bufferByteSize, IEncoder encoder) {
            byte[] data = null;
            using (var memStream = new MemoryStream()) {
                using (var memWriter = new BinaryWriter(memStream)) {
                    memWriter.Write(bufferByteSize.Swap());
                    memWriter.Write(((UInt32)entries.Length).Swap());
                    memWriter.Write(((UInt32)BacDataType.DATA_TYPE_DESTINATION).Swap());
                    foreach (var entry in entries) {
                        // Each entry is encoded on its own, so the block length is the header plus
                        // the sum of the entry lengths.
                        memWriter.Write(BacEncode(entry, encoder));
                    }
                    memWriter.Flush();
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            return data;
        }
    }
}
