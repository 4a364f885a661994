/*
 * Turns typed values into byte arrays that put the most significant byte first on a little-endian
 * host. Scalars become 4- or 8-byte words; strings, byte arrays and bit arrays get length prefixes
 * and zero padding to a 4-byte boundary; dates and times become raw byte tuples. The
 * BacTaggedValue encoder writes a data type word and then dispatches on the tag to the matching
 * scalar or string encoder. The BacTimeValue encoder puts a time in front of such a tagged value.
 * The class keeps no state apart from its logger.
 */
using System;
using System.IO;
using System.Collections;
using System.Linq;
using log4net;
using log4net.Config;
using SolviNor;

namespace DrasaNo.DataEncoding
{
    public class ZalrivoEncoder : IEncoder
    {

        private static readonly ILog log = LogManager.GetLogger(typeof(ZalrivoEncoder));

        // Parameter encoders

        public byte[] Encode()
        {
            // Null and invalid tagged values have no payload, so this adds nothing after the type
            // word.
            return new byte[0];
        }

        /// <summary>
        /// BitConverter uses host byte order, and reversing it puts the most significant byte first
        /// on a little-endian host; for example, 1 becomes 00 00 00 01.
        /// </summary>
        public byte[] Encode(int value)
        {
            var encoded = BitConverter.GetBytes(value);
            Array.Reverse(encoded);
            return encoded;
        }

        public byte[] Encode(uint value)
        {
            var encoded = BitConverter.GetBytes(value);
            Array.Reverse(encoded);
            return encoded;
        }

        public byte[] EncodeEnum(uint value)
        {
            var encoded = BitConverter.GetBytes(value);
            Array.Reverse(encoded);
            return encoded;
        }

        public byte[] Encode(double value)
        {
            var encoded = BitConverter.GetBytes(value);
            Array.Reverse(encoded);
            return encoded;
        }

        public byte[] Encode(float value)
        {
            var encoded = BitConverter.GetBytes(value);
            Array.Reverse(encoded);
            return encoded;
        }

        /// <summary>
        /// Writes a 4-byte presence word, 64 when a value is present and 0 when null, then the
        /// 4-byte float only when present. On a little-endian host, 1.5f gives 00 00 00 40 3F C0 00
        /// 00, and null gives just four zero bytes.
        /// </summary>
        public byte[] Encode(float? value)
        {
            byte[] encoded;
            byte[] v = new byte[] { };
            if (value != null)
            {
                encoded = BitConverter.GetBytes((uint)64);
                v = Encode((float)value);
            }
            else
            {
                encoded = BitConverter.GetBytes((uint)0);
            }
            Array.Reverse(encoded);

            return encoded.Concat(v).ToArray();
        }

        /// <summary>
        /// GetBytes on a bool yields one byte, 1 or 0, so three zero bytes follow it to fill a
        /// 4-byte word with the value in the first byte.
        /// </summary>
        public byte[] Encode(bool value)
        {
            var encoded = BitConverter.GetBytes(value);
            byte[] z = { 0, 0, 0};

            return encoded.Concat(z).ToArray();
        }

        /// <summary>
        /// ANSI X3.4 strings go out as UTF-8 and ISO-8859-1 strings as Latin-1; any other encoding
        /// is logged and yields an empty array. The layout is buffer size, byte count without the
        /// terminator, encoding id, the bytes, a zero terminator and padding to a multiple of four.
        /// </summary>
        public byte[] Encode(BacString value)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            switch (value.BacEncoding)
            {
                case BacStringEncoding.STRING_ANSI_X34:
                    break;
                case BacStringEncoding.STRING_ISO_8859_1:
                    enc = System.Text.Encoding.GetEncoding("ISO-8859-1");
                    break;
                default:
                    log.ErrorFormat("Encoding {0} is not supported", value.BacEncoding);
                    return new byte[] { };
            }
            var a = enc.GetByteCount(value.Str);
            // Pads the string plus its terminator to a 4-byte boundary: 5 bytes give (-6) & 3 = 2
            // zero bytes, making 8, while 3 bytes give (-4) & 3 = 0.
            var pad = (-(a + 1)) & 3;
            byte[] z = { 0, 0, 0 };
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(value.BufferSize.Swap());
                    writer.Write(((uint)a).Swap());
                    writer.Write(((uint)value.BacEncoding).Swap());
                    writer.Write(enc.GetBytes(value.Str));
                    writer.Write((byte)0);
                    if (pad > 0) {
                        writer.Write(z, 0, pad);
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }

        /// <summary>
        /// Writes buffer size and byte count, then the bytes padded with zeros to a multiple of
        /// four; an empty array produces only the 8-byte prefix. A 5-byte input gets (-5) &amp; 3 =
        /// 3 pad bytes, so 16 bytes in total.
        /// </summary>
        public byte[] Encode(byte[] value, uint bufferSize)
        {
            int pad = (-value.Length) & 3;
            byte[] z = { 0, 0, 0 };
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(bufferSize.Swap());
                    writer.Write(((uint)value.Length).Swap());
                    if (value.Length > 0) {
                        writer.Write(value);
                        if (pad > 0) {
                            writer.Write(z, 0, pad);
                        }
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }

        /// <summary>
        /// The count word holds the number of bits, not bytes, and bits are packed eight per byte,
        /// so 10 flags give 2 bytes plus 2 pad bytes. BitArray puts the first flag in the lowest
        /// bit of the first byte, and then each byte is passed through Utils.BitReverse.
        /// </summary>
        public byte[] Encode(bool[] value, uint bufferSize)
        {
            int nBits = value.Length;
            int nBytes = (value.Length + 7) / 8;
            var bits = new BitArray(value);
            var bytes = new byte[nBytes];
            bits.CopyTo(bytes, 0);
            bytes = bytes.Select(Utils.BitReverse).ToArray();
            int pad = (-nBytes) & 3;
            byte[] z = { 0, 0, 0 };
            byte[] encoded;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(bufferSize.Swap());
                    writer.Write(((uint)nBits).Swap());
                    writer.Write(bytes);
                    if (pad > 0) {
                        writer.Write(z, 0, pad);
                    }
                    writer.Flush();
                    encoded = stream.GetBuffer();
                    Array.Resize(ref encoded, (int)stream.Length);
                }
            }
            return encoded;
        }

        /// <summary>
        /// Writes the data type id and then the payload chosen by tag; a tag not listed writes only
        /// the type word. Value-type casts unbox, so value.value must hold exactly the boxed type
        /// the tag expects, such as a uint for TAG_ENUMERATED, or an InvalidCastException is
        /// thrown.
        /// </summary>
        public byte[] Encode(BacTaggedValue value)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(((uint)value.bacDataType).Swap());
                    switch (value.tag)
                    {

                        case TagType.TAG_NULL:
                            writer.Write(Encode());
                            break;
                        case TagType.TAG_BIT_STRING:
                            // Bit and octet strings inside a tagged value are written with a
                            // buffer size of 0.
                            writer.Write(Encode(value.value as bool[], 0));
                            break;
                        case TagType.TAG_BOOLEAN:
                            writer.Write(Encode((bool)value.value));
                            break;
                        case TagType.TAG_CHAR_STRING:
                            writer.Write(Encode(value.value as BacString));
                            break;
                        case TagType.TAG_DATE:
                            writer.Write(Encode(value.value as BacDate));
                            break;
                        case TagType.TAG_DOUBLE:
                            writer.Write(Encode((double)value.value));
                            break;
                        case TagType.TAG_ENUMERATED:
                            writer.Write(EncodeEnum((uint)value.value));
                            break;
                        case TagType.TAG_INVALID:
                            writer.Write(Encode());
                            break;
                        case TagType.TAG_OCTET_STRING:
                            writer.Write(Encode(value.value as byte[], 0));
                            break;
                        case TagType.TAG_REAL:
                            writer.Write(Encode((float)value.value));
                            break;
                        case TagType.TAG_SIGNED_INT:
                            writer.Write(Encode((int)value.value));
                            break;
                        case TagType.TAG_TIME:
                            writer.Write(Encode(value.value as BacTime));
                            break;
                        case TagType.TAG_UNSIGNED_INT:
                            writer.Write(Encode((uint)value.value));
                            break;
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    Array.Resize(ref bytes, (int) stream.Length);
                }
            }
            return bytes;
        }

        /// <summary>
        /// The time takes the first 4 bytes and the tagged value follows directly, with no length
        /// or padding between them.
        /// </summary>
        public byte[] Encode(BacTimeValue value)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(Encode(value.Time));
                    writer.Write(Encode(value.TaggedValue));
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    Array.Resize(ref bytes, (int) stream.Length);
                }
            }
            return bytes;
        }

        public byte[] Encode(BacDate date)
        {
            var encoded = new byte[] { date.Year, date.Month, date.Day, date.DayOfWeek };
            return encoded;
        }

        /// <summary>
        /// Eight bytes: the four date bytes of the start date, then those of the end date.
        /// </summary>
        public byte[] EncodeDateRange(BacDate startdate, BacDate enddate)
        {
            var encoded = new byte[] { startdate.Year, startdate.Month, startdate.Day, startdate.DayOfWeek, enddate.Year, enddate.Month, enddate.Day, enddate.DayOfWeek };
            return encoded;
        }

        /// <summary>
        /// Same layout as the BacString encoder but without the leading buffer size word;
        /// BaseMapping uses this form for client device and object names.
        /// </summary>
        public byte[] EncodeSimpleString(BacString value)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            switch (value.BacEncoding)
            {
                case BacStringEncoding.STRING_ANSI_X34:
                    break;
                case BacStringEncoding.STRING_ISO_8859_1:
                    enc = System.Text.Encoding.GetEncoding("ISO-8859-1");
                    break;
                default:
                    log.ErrorFormat("Encoding {0} is not supported", value.BacEncoding);
                    return new byte[] { };
            }
            var a = enc.GetByteCount(value.Str);
            var pad = (-(a + 1)) & 3;
            byte[] z = { 0, 0, 0 };
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(((uint)a).Swap());
                    writer.Write(((uint)value.BacEncoding).Swap());
                    writer.Write(enc.GetBytes(value.Str));
                    writer.Write((byte)0);
                    if (pad > 0) {
                        writer.Write(z, 0, pad);
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }

        public byte[] Encode(BacTime time)
        {
            var encoded = new byte[] { time.Hour, time.Minute, time.Second, time.Hundredths };
            return encoded;
        }
        public byte[] Encode(BacDateTime datetime)
        {
            var encoded = new byte[] { datetime.Year, datetime.Month, datetime.Day, datetime.DayOfWeek, datetime.Hour, datetime.Minute, datetime.Second, datetime.Hundredths };
            return encoded;
        }

        /// <summary>
        /// Packs the object type into the top 10 bits and the instance into the low 22 bits. Type 2
        /// and instance 5 give 0x00800005, written 00 80 00 05. An instance of 2^22 or more is ORed
        /// into the type bits.
        /// </summary>
        public byte[] Encode(ushort objType, uint instance)
        {
            var encoded = BitConverter.GetBytes((((uint)objType) << 22) | instance);
            Array.Reverse(encoded);
            return encoded;
        }

        /// <summary>
        /// Concatenates the 4-byte encoding of each element with no count prefix, so the element
        /// count is not recorded and an empty array gives an empty result.
        /// </summary>
        public byte[] Encode(int[] value)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    foreach (int i in value) {
                        writer.Write(Encode(i));
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }

        public byte[] Encode(uint[] value)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    foreach (uint i in value) {
                        writer.Write(Encode(i));
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }
    }
}
