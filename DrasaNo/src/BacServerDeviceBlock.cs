/*
 * Serializes a BACnet server device as one record. It first builds a payload in memory: the count
 * of object blocks, then each object block's own header-and-data record, written into that same
 * payload. It then writes a header carrying the record type, payload length and CRC-32, followed
 * by the payload itself. Object blocks nest their property blocks the same way, so the output
 * holds records inside records.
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
    public class BacServerDeviceBlock : BacBaseDeviceBlock {
        #region local variables
        protected readonly ILog Log = LogManager.GetLogger(typeof(BacServerDeviceBlock));
        #endregion

        //########################### Constructor ##################################
        #region Constructor
        public BacServerDeviceBlock(IEncoder dataEncoder, IEnumerable<BacServerObjectBlock> bacServerObjects = null) :
                                    base(dataEncoder, bacServerObjects) {
        }
        #endregion

        //############################## Interface ##############################
        #region Interface Methods

        /// <summary>
        /// Write BACnet device block to file.
        /// </summary>
        /// <param name="fp">open writer</param>
        /// <param name="retException">Exception</param>
        /// <returns>true on success otherwise false</returns>
        public override bool Write(BinaryWriter fp, ref Exception retException) {
            // Placeholder passed by ref so that a failing block write or header write can hand
            // back its exception.
            var pdmsg = new Exception();

            byte[] data;
            using (var memStream = new MemoryStream()) {
                using (var memwriter = new BinaryWriter(memStream)) {
                    // The count comes first so that a reader knows how many nested object records
                    // follow.
                    memwriter.Write(((uint) ObjectBlocks.Count).Swap());
                    // Any stops at the first block whose Write returns false. Earlier blocks have
                    // already written into memwriter, but that partial payload is discarded with
                    // the stream and nothing reaches fp.
                    if (ObjectBlocks.Any(b => !b.Write(memwriter, ref pdmsg))) {
                        return Utils.ThrowOrReturn(ref retException, pdmsg, "Write Block failed", Log);
                    }
                    memwriter.Flush();
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            // The CRC covers only the payload, not the header. It is stored in BlockCrc, so it
            // remains readable after Write returns.
            BlockCrc = LanverexLib.Crc32(data, data.Length);
            // The device record header always carries flags 0, unlike object and property records,
            // which pass their Flags.
            var hdr = new Header(RecType.BACNET_SERVER_DEVICE_BLOCK, 0, (uint)data.Length, BlockCrc);
            if (!hdr.write(fp, ref pdmsg)) {
                return Utils.ThrowOrReturn(ref retException, pdmsg, "Write header failed", Log);
            }

            // Only IOException is caught here. The header is already in fp at this point, so a
            // failure leaves a header without its payload.
            try {
                fp.Write(data);
                fp.Flush();
            } catch (IOException e) {
                return Utils.ThrowOrReturn(ref retException, e, "Write data failed", Log);
            }
            if (Log.IsDebugEnabled) {
                Log.Debug(hdr.ToString());
            }
            return true;
        }

        public static BacBaseDeviceBlock Read(BinaryReader fp, ref Exception retException) {
            return null;
        }
        #endregion

    }
}
