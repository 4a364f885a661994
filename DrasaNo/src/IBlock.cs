/*
 * Holds a property-block comparer that ranks the object identifier and object type properties
 * ahead of all others. It also holds a client-side property block that encodes its value through
 * BacServerPropertyBlock.FormatProperty and writes the same id, type and data payload under its
 * own record type, framed by a header with length and CRC-32.
 */
using System;
using System.Collections.Generic;
using SolviNor;
using DrasaNo.BACEncoder;
using DrasaNo.DataEncoding;

namespace DrasaNo {
    #region BacBasePropertyBlockComparer
    public class BacBasePropertyBlockComparer : IComparer<BacBasePropertyBlock> {
        /// <summary>
        /// The identifier ranks first, the type second, and any two other properties compare equal.
        /// Example: identifier against type returns -1 from the first check; type against any other
        /// property returns -1; two other properties return 0, so their relative order is left to
        /// the sort.
        /// </summary>
        public int Compare(BacBasePropertyBlock x, BacBasePropertyBlock y) {
            if (x.PropertyId == y.PropertyId) {
                return 0;
            }

            if (x.PropertyId == BacnetDefines.PROP_OBJECT_IDENTIFIER) {
                return -1;
            }
            if (y.PropertyId == BacnetDefines.PROP_OBJECT_IDENTIFIER) {
                return 1;
            }
            if (x.PropertyId == BacnetDefines.PROP_OBJECT_TYPE) {
                return -1;
            }
            if (y.PropertyId == BacnetDefines.PROP_OBJECT_TYPE) {
                return 1;
            }

            return 0;
        }
    }
    #endregion


    #region BacSimpleClientPropertyBlock
    public class BacSimpleClientPropertyBlock : BacBasePropertyBlock {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(BacSimpleClientPropertyBlock));

        /// <summary>
        /// Passes 0 as the flags and gives no buffer size, so FormatProperty's default of 0 reaches
        /// the bit-string, octet-string, list and array encoders.
        /// </summary>
        public BacSimpleClientPropertyBlock(IEncoder dataEncoder, uint propertyId, BacDataType datatype, object value, BacDataType listElementDataType) :
                                          base(dataEncoder, propertyId, datatype, 0, listElementDataType) {
            log.DebugFormat("Create: propertyID={0} datatype={1} listDatatype={2} value={3}", propertyId, datatype, listElementDataType, value);
            Data = BacServerPropertyBlock.FormatProperty(value, datatype, listElementDataType, dataEncoder, log);
        }

        /// <summary>
        /// Same payload layout as BacServerPropertyBlock.Write: swapped id, swapped type code, then
        /// Data if present. Only the record type in the header differs.
        /// </summary>
        public override bool Write(System.IO.BinaryWriter fp, ref Exception retException) {
            byte[] data;
            using (var memStream = new System.IO.MemoryStream()) {
                using (var memwriter = new System.IO.BinaryWriter(memStream)) {
                    memwriter.Write(PropertyId.Swap());
                    memwriter.Write(((uint)Datatype).Swap());
                    if (Data != null) {
                        memwriter.Write(Data);
                    }
                    memwriter.Flush();
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            // The CRC covers the payload only, not the header written before it.
            var crc = ElveRo.PG5.LanverexLib.Crc32(data, data.Length);

            var hdr = new Header(RecType.BACNET_CLIENT_PROPERTY_SIMPLE_BLOCK_DESCRIPTOR, Flags, (uint)data.Length, crc);
            var dummy = new Exception();
            if (!hdr.write(fp, ref dummy)) {
                // The header's exception comes back through the local placeholder, since
                // retException is only set through ThrowOrReturn.
                return Utils.ThrowOrReturn(ref retException, dummy, "Write header failed", log);
            }
            try {
                fp.Write(data);
                fp.Flush();
            } catch (System.IO.IOException e) {
                return Utils.ThrowOrReturn(ref retException, e, "Write data failed", log);
            }
            if (log.IsDebugEnabled) {
                log.Debug(hdr.ToString());
                log.Debug(Utils.HexDump(data, 16));
            }
            return true;
        }
    }
    #endregion
}
