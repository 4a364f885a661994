using System;
using System.IO;
using log4net;
using DrasaNo.DataEncoding;

namespace DrasaNo.Mapping
{
    /// <summary>
    /// A mapping record for one slot of a priority array: a process media and a feedback media.
    /// After the common reference of BaseMapping: direction byte, priority byte, one zero byte,
    /// the media word (type byte and 3-byte big-endian address), the feedback address as a
    /// big-endian word, then the scale factor as a big-endian float.
    /// </summary>
    public class PrioArrayPropertyMapping : PropertyMapping
    {

        public uint m_PcdFeedbackMediaAddress { get; set; }
        public byte m_Priority { get; set; }

        public PrioArrayPropertyMapping(IEncoder dataEncoder, MappingObjectInfo objectInfo, MappingType mappingType, PcdDataDirection pcdDataDirection, decimal scaleFactor, PcdMediaType pcdMediaType, uint pcdMediaAddress, uint pcdFeedbackMediaAddress, byte priority)
            : base(dataEncoder, objectInfo, mappingType, pcdDataDirection, scaleFactor, pcdMediaType, pcdMediaAddress)
        {
            log.DebugFormat("Create: feedback={0} priority={1}", pcdFeedbackMediaAddress, priority);
            m_PcdFeedbackMediaAddress = pcdFeedbackMediaAddress;
            m_Priority = priority;
        }

        protected override void WriteMedia(BinaryWriter writer)
        {
            writer.Write((byte)m_PcdDataDirection);
            writer.Write(m_Priority);
            writer.Write((byte)0);
            writer.Write(MediaWord(m_PcdMediaType, m_PcdMediaAddress));
            writer.Write(m_PcdFeedbackMediaAddress.Swap());
            writer.Write(m_encoder.Encode((float)m_ScaleFactor));
        }

        protected override RecType GetRecType(bool byName)
        {
            return byName ? RecType.BACNET_NAME_PRIO_ARRAY_PROPERTY_MAPPING : RecType.BACNET_PRIO_ARRAY_PROPERTY_MAPPING;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(PrioArrayPropertyMapping));

    }
}
