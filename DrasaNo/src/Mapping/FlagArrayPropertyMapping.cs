/*
 * Builds a complete property array mapping record, framed by a Header that carries the payload
 * length and a CRC32 of the payload. The payload is the base addressing bytes, a one-byte entry
 * count, two zero bytes and one 8-byte entry per media address. Write fills the entry table first
 * and assembles the payload in memory to compute its CRC. It then writes the header and the
 * payload to the target stream.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Config;
using SolviNor;
using DrasaNo.DataEncoding;

namespace DrasaNo.Mapping
{
    public class FlagArrayPropertyMapping : BaseMapping
    {

        public decimal m_ScaleFactor { get; set; }
        public PcdDataDirection[] m_PcdDataDirectionArray { get; set; }
        public PcdMediaType[] m_PcdMediaTypeArray { get; set; }
        public uint[] m_PcdMediaAddressArray { get; set; }

        public FlagArrayPropertyMapping(IEncoder dataEncoder, MappingObjectInfo objectInfo, MappingType mappingType, decimal scaleFactor, PcdDataDirection[] pcdDataDirection, PcdMediaType[] pcdMediaType, uint[] pcdMediaAddress)
            : base(dataEncoder, objectInfo, mappingType)
        {
            if (log.IsDebugEnabled) {
                // Indexes the direction and address arrays by media type position. So when debug
                // logging is on, all three arrays must be at least as long as the media type
                // array.
                var info = pcdMediaType.Select((x, i) => string.Format("index={0} {1} {2}={3}",
                                                                       i, FlagsExtensions.ToString(pcdDataDirection[i]), pcdMediaType[i],
                                                                       pcdMediaAddress[i])).ToList();
                log.DebugFormat("Create: scaleFactor={0} info={1}", scaleFactor, string.Join(",", info));
            }
            m_ScaleFactor = scaleFactor;
            m_PcdDataDirectionArray = pcdDataDirection;
            m_PcdMediaTypeArray = pcdMediaType;
            m_PcdMediaAddressArray = pcdMediaAddress;
        }

        public override bool Write(BinaryWriter fp, ref Exception retException)
        {
            // Each entry is 8 bytes: a direction byte, three zero bytes, then four address bytes
            // whose first byte is replaced by the media type; 2 addresses give a 16-byte table.
            // The direction and media type arrays must be at least as long as the address array.
            var recData = new byte[8 * m_PcdMediaAddressArray.Length];
            int a = 0;
            int b = 0;

            while (a < m_PcdMediaAddressArray.Length)
            {
                recData[b++] = (byte)m_PcdDataDirectionArray[a];
                recData[b++] = 0;
                recData[b++] = 0;
                recData[b++] = 0;
                byte[] v = BitConverter.GetBytes(Convert.ToUInt32(m_PcdMediaAddressArray[a].Swap()));
                v[0] = (byte)m_PcdMediaTypeArray[a];

                Array.Copy(v, 0, recData, b, 4);
                b += 4;
                a++;
            }

            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    base.Write(writer, ref retException);
                    // The count is cast to a byte, so only lengths up to 255 are kept intact.
                    writer.Write((byte)m_PcdMediaAddressArray.Length);
                    writer.Write(new byte[] { 0, 0 });
                    writer.Write(recData);
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            // The CRC covers the whole payload, including the base addressing bytes, and is stored
            // in BlockCrc as well as in the header.
            BlockCrc = ElveRo.PG5.SaiaLib.Crc32(bytes, bytes.Length);


            RecType recType = RecType.BACNET_PROPERTY_ARRAY_MAPPING;
            // A name for either the client device or the object selects the name variant of the
            // record type.
            if (ObjectInfo.ClientDeviceInstanceName != null || ObjectInfo.ObjectInstanceName != null)
            {
                recType = RecType.BACNET_NAME_PROPERTY_ARRAY_MAPPING;
            }
            var header = new Header(recType, 0, (uint) bytes.Length, BlockCrc);
            var retHdrException = new Exception();
            if (!header.write(fp, ref retHdrException))
            {
                return Utils.ThrowOrReturn(ref retException, retHdrException, "Write header failed", log);
            }
            try
            {
                fp.Write(bytes);
                fp.Flush();
            }
            catch (IOException io)
            {
                return Utils.ThrowOrReturn(ref retException, io, "Write data failed", log);
            }
            if (log.IsDebugEnabled)
            {
                log.Debug(header.ToString());
                log.Debug(Utils.HexDump(bytes, 16));
            }

            return true;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(PropertyMapping));

    }
}
