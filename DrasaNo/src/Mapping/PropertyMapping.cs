using System;
using System.IO;
using log4net;
using DrasaNo.DataEncoding;

namespace DrasaNo.Mapping
{
    /// <summary>
    /// A mapping record that links one property to one controller media. After the common
    /// reference of BaseMapping: direction byte, 2 zero bytes, the media type byte followed by the
    /// low 3 bytes of the big-endian address, then the scale factor as a big-endian float.
    /// </summary>
    public class PropertyMapping : BaseMapping
    {

        public PcdDataDirection m_PcdDataDirection { get; set; }
        public decimal m_ScaleFactor { get; set; }
        public PcdMediaType m_PcdMediaType { get; set; }
        public uint m_PcdMediaAddress { get; set; }

        protected readonly IEncoder m_encoder;

        public PropertyMapping(IEncoder dataEncoder, MappingObjectInfo objectInfo, MappingType mappingType, PcdDataDirection pcdDataDirection, decimal scaleFactor, PcdMediaType pcdMediaType, uint pcdMediaAddress)
            : base(dataEncoder, objectInfo, mappingType)
        {
            log.DebugFormat("Create: {0} scaleFactor={1} {2}={3}", FlagsExtensions.ToString(pcdDataDirection), scaleFactor, pcdMediaType, pcdMediaAddress);
            m_encoder = dataEncoder;
            m_PcdDataDirection = pcdDataDirection;
            m_ScaleFactor = scaleFactor;
            m_PcdMediaType = pcdMediaType;
            m_PcdMediaAddress = pcdMediaAddress;
        }

        /// <summary>
        /// The media type in the first byte, then the low 3 bytes of the big-endian address.
        /// </summary>
        protected static byte[] MediaWord(PcdMediaType mediaType, uint address)
        {
            byte[] v = BitConverter.GetBytes(address.Swap());
            v[0] = (byte)mediaType;
            return v;
        }

        /// <summary>
        /// The fields this record adds after the common reference.
        /// </summary>
        protected virtual void WriteMedia(BinaryWriter writer)
        {
            writer.Write((byte)m_PcdDataDirection);
            writer.Write(new byte[] { 0, 0 });
            writer.Write(MediaWord(m_PcdMediaType, m_PcdMediaAddress));
            writer.Write(m_encoder.Encode((float)m_ScaleFactor));
        }

        /// <summary>
        /// The record type, with its name variant when the client or the object is named.
        /// </summary>
        protected virtual RecType GetRecType(bool byName)
        {
            return byName ? RecType.BACNET_NAME_PROPERTY_MAPPING : RecType.BACNET_PROPERTY_MAPPING;
        }

        public override bool Write(BinaryWriter fp, ref Exception retException)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    base.Write(writer, ref retException);
                    WriteMedia(writer);
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            BlockCrc = ElveRo.PG5.SaiaLib.Crc32(bytes, bytes.Length);

            var recType = GetRecType(ObjectInfo.ClientDeviceInstanceName != null || ObjectInfo.ObjectInstanceName != null);
            var header = new Header(recType, 0, (uint)bytes.Length, BlockCrc);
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
