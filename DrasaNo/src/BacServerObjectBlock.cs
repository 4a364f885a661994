/*
 * Serializes one BACnet server object as a header-and-data record. The payload starts with the
 * packed object identifier and the count of property blocks, followed by each property block's own
 * record, written into the same in-memory writer. A device block calls Write on each object block
 * in the same way. The header carries the record type, the Flags given at construction, the
 * payload length and its CRC-32.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using SolviNor;
using DrasaNo.DataEncoding;
using ElveRo.PG5;

namespace DrasaNo {
    public class BacServerObjectBlock : BacBaseObjectBlock {
        #region local variables
        private static readonly ILog log = LogManager.GetLogger(typeof (BacServerObjectBlock));
        #endregion

        //############################### Properties ###################################
        #region Properties

        public UInt32 Object_identifier { get; private set; }

        #endregion

        //########################### Constructor ##################################
        #region Constructor
        public BacServerObjectBlock(IEncoder dataEncoder, ObjectSrvFlags flags, UInt32 objectType, UInt32 objectId, IEnumerable<BacServerPropertyBlock> bacPropertyBlocks = null) :
                                    base(dataEncoder, ((UInt32)flags), objectType, bacPropertyBlocks) {
            // The instance number is kept apart from Object_type, and the two are packed together
            // only in Write.
            Object_identifier = objectId;
            log.DebugFormat("Create Server Object: {0}:{1} flags={2}", Object_type, Object_identifier, FlagsExtensions.ToString(flags));
        }

        /// <summary>
        /// Adds the block through the base list, then logs its property id in decimal and hex; for
        /// example, 85 is logged as "85(55)".
        /// </summary>
        public void AddBlock(BacServerPropertyBlock block) {
            base.AddBlock(block);
            log.DebugFormat("addBlock: id={0}({0:X})", block.PropertyId);
        }

        #endregion

        #region Interface Methods

        public override bool Write(BinaryWriter fp, ref Exception retException) {
            var pdmsg = new Exception();

            byte[] data;
            using (var memStream = new MemoryStream()) {
                using (var memwriter = new BinaryWriter(memStream)) {
                    // The type goes in bit 22 and above, and the instance in the lower 22 bits.
                    // Example: type 2, instance 5 gives 0x00800000 | 5 = 0x00800005. The instance
                    // is not masked, so it has to stay below 0x400000 to keep clear of the type
                    // bits.
                    var objectId = (Object_type << 22) | Object_identifier;
                    memwriter.Write(objectId.Swap());
                    memwriter.Write(((uint)PropertyBlocks.Count).Swap());
                    // As in the device block, the loop stops at the first failed property block,
                    // and none of this object's payload reaches fp.
                    if (PropertyBlocks.Any(b => !b.Write(memwriter, ref pdmsg))) {
                        return Utils.ThrowOrReturn(ref retException, pdmsg, "Write Block failed", log);
                    }
                    memwriter.Flush();
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            var crc = LanverexLib.Crc32(data, data.Length);
            // The header flags are the ObjectSrvFlags value that the constructor cast to UInt32.
            var hdr = new Header(RecType.BACNET_SERVER_OBJECT_BLOCK_DESCRIPTOR, Flags, (uint)data.Length, crc);
            if (!hdr.write(fp, ref pdmsg)) {
                return Utils.ThrowOrReturn(ref retException, pdmsg, "Write header failed", log);
            }

            try {
                fp.Write(data);
                fp.Flush();
            } catch (IOException e) {
                return Utils.ThrowOrReturn(ref retException, e, "Write data failed", log);
            }
            if (log.IsDebugEnabled) {
                log.Debug(hdr.ToString());
            }
            return true;
        }

        public static BacBaseObjectBlock Read(BinaryReader fp, ref Exception retException) {
            return null;
        }
        #endregion
    }
}
