/*
 * Serializes the addressing part that mapping records share: the server device number, then the
 * client device and object identification, the property id and a one-byte mapping type. The client
 * and object part takes one of four layouts, depending on which of them are given as names.
 * Derived mappings call Write into their own buffer and append their data. ToByteArray runs Write
 * against a MemoryStream and returns the trimmed bytes.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;
using DrasaNo.DataEncoding;

namespace DrasaNo.Mapping
{
    public class BaseMapping
    {

        public MappingObjectInfo ObjectInfo { get; protected set; }
        public MappingType m_MappingType { get; protected set; }
        public uint BlockCrc { get; protected set; }

        protected Header m_header;

        IEncoder m_dataEncoder { get; set; }

        public BaseMapping(IEncoder dataEncoder, MappingObjectInfo objectInfo, MappingType mappingType, BacString clientDeviceName = null, BacString objectName = null)
        {
            log.DebugFormat("Create: {0} mappingType={1}", objectInfo, mappingType);
            ObjectInfo = objectInfo;
            m_MappingType = mappingType;
            m_dataEncoder = dataEncoder;
            m_header = null;
        }

        /// <summary>
        /// After the server number: with only an object name, word 2, client number, object name,
        /// object type. With only a client name, word 1, client name, packed type and instance.
        /// With both names, word 3, both names, object type. With neither, client number and packed
        /// type and instance, with no selector word.
        /// </summary>
        public virtual bool Write(BinaryWriter writer, ref Exception retException)
        {
            try
            {
                writer.Write(ObjectInfo.ServerDeviceInstanceNumber.Swap());
                if (ObjectInfo.ClientDeviceInstanceName == null && ObjectInfo.ObjectInstanceName != null)
                {
                    writer.Write(2u.Swap());
                    writer.Write(ObjectInfo.ClientDeviceInstanceNumber.Swap());
                    writer.Write(m_dataEncoder.EncodeSimpleString(ObjectInfo.ObjectInstanceName));
                    writer.Write(ObjectInfo.ObjectType.Swap());
                }
                else if (ObjectInfo.ClientDeviceInstanceName != null && ObjectInfo.ObjectInstanceName == null)
                {
                    writer.Write(1u.Swap());
                    writer.Write(m_dataEncoder.EncodeSimpleString(ObjectInfo.ClientDeviceInstanceName));
                    // Type goes in the top 10 bits and instance in the low 22, so type 2 with
                    // instance 5 gives 0x00800005.
                    writer.Write((ObjectInfo.ObjectType << 22 | ObjectInfo.ObjectInstanceNumber).Swap());
                }
                else if (ObjectInfo.ClientDeviceInstanceName != null && ObjectInfo.ObjectInstanceName != null)
                {
                    writer.Write(3u.Swap());
                    writer.Write(m_dataEncoder.EncodeSimpleString(ObjectInfo.ClientDeviceInstanceName));
                    writer.Write(m_dataEncoder.EncodeSimpleString(ObjectInfo.ObjectInstanceName));
                    writer.Write(ObjectInfo.ObjectType.Swap());
                }
                else
                {
                    writer.Write(ObjectInfo.ClientDeviceInstanceNumber.Swap());
                    writer.Write((ObjectInfo.ObjectType << 22 | ObjectInfo.ObjectInstanceNumber).Swap());
                }

                writer.Write(ObjectInfo.PropertyId.Swap());
                // Only the low 8 bits of the mapping type value are kept.
                writer.Write((byte)m_MappingType);
                writer.Flush();
            }
            catch (IOException e)
            {
                // If Utils.ThrowOrReturn returns rather than throws, the failure is reported as
                // false.
                Utils.ThrowOrReturn(ref retException, e, "Write failed", log);
                return false;
            }
            // Reached only when every field was written without an IOException.
            return true;
        }

        public virtual void Dump(TextWriter fp)
        {
            try
            {
                m_header.dump(fp);
                fp.WriteLine("{0} MappingType={1}", ObjectInfo, m_MappingType);
                fp.Flush();
            }
            catch (IOException)
            {
            }
        }

        public virtual byte[] ToByteArray()
        {
            byte[] bytes = null;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    var retException = new Exception();
                    // When Write reports false the result stays null, so callers must handle a
                    // null array.
                    if (Write(writer, ref retException))
                    {
                        bytes = stream.GetBuffer();
                        System.Array.Resize(ref bytes, (int)stream.Length);
                    }
                }
            }
            return bytes;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(BaseMapping));

    }
}
