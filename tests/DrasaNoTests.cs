/*
 * Tests the encoding library in process. They cover the big-endian encoding of values and arrays,
 * the nesting of device, object and property records, the header text block, the name-carrying
 * flag mapping record, decoder text and reported sizes, and how a failing write is reported.
 * ReadRecord is the shared check: it reads one record at an offset and asserts that the header's
 * length and CRC match the payload.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.BACEncoder;
using DrasaNo.DataEncoding;
using DrasaNo.Mapping;
using ElveRo.PG5;
using SolviNor;
using Xunit;

namespace Tests
{
    public class DrasaNoTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own encoder and
        /// decoder.
        /// </summary>
        private readonly ZalrivoEncoder encoder = new ZalrivoEncoder();
        private readonly ZalrivoDecoder decoder = new ZalrivoDecoder();

        private static string Hex(byte[] bytes)
        {
            // Upper-case hex with no separators: bytes 0x41, 0xAC give "41AC".
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// Reads one record from <paramref name="bytes"/> at <paramref name="offset"/> and checks
        /// its CRC against its payload.
        /// </summary>
        private static Header ReadRecord(byte[] bytes, int offset, out byte[] data)
        {
            // The stream starts at the offset, so nested records can be read straight out of a
            // parent payload.
            var reader = new BinaryReader(new MemoryStream(bytes, offset, bytes.Length - offset));
            Header header;
            var ex = new Exception();
            Assert.True(Header.readAll(reader, out header, out data, ref ex));
            Assert.Equal(header.RecLength, (uint)data.Length);
            Assert.Equal(SaiaLib.Crc32(data, data.Length), header.RecCRC);
            return header;
        }

        [Fact]
        public void ValuesAreEncodedBigEndian()
        {
            // 21.5f has the IEEE bit pattern 0x41AC0000, written most significant byte first.
            Assert.Equal("41AC0000", Hex(encoder.Encode(21.5f)));
            // The string is stored as buffer size 32, length 2 and a zero word, then "Hi" padded
            // to four bytes. The input's surrounding quotes are not stored.
            Assert.Equal("00000020" + "00000002" + "00000000" + "48690000", Hex(encoder.Encode(BacString.Create("ANSI", "\"Hi\"", 32))));
            // Type 2 and instance 5 give (2 << 22) | 5 = 0x00800005.
            Assert.Equal("00800005", Hex(encoder.Encode((ushort)2, 5u)));
        }

        [Fact]
        public void CalendarArrayIsEncodedWithItsElementWord()
        {
            byte[] bytes = BacCalendarEntry.BacEncode(new[] { new BacCalendarEntry(1, 15, 3, 2024, 255, 0, 0, 0, 0, 0) }, 32);

            Assert.Equal("00000020" + "00000001" + ((uint)BacDataType.CalendarEntry).ToString("X8") + "00000000" + "7C030FFF" + "00000000", Hex(bytes));
            // The first 12 bytes (buffer size, count and type word) are skipped before decoding.
            Assert.Equal("([0] (?,15-03-2024))", decoder.Decode_calendarentry(bytes.Skip(12).ToArray()));
        }

        [Fact]
        public void ServerDeviceBlockNestsObjectAndPropertyRecords()
        {
            var obj = new BacServerObjectBlock(encoder, ObjectSrvFlags.OBJ_OPT_COV_REPORTING, 0, 1);
            obj.AddBlock(new BacServerPropertyBlock(encoder, 85, BacDataType.DATA_TYPE_REAL, PropertySrvFlags.PROP_ATTR_PERSISTENT, 21.5f, 0, BacDataType.DATA_TYPE_NULL));
            obj.AddBlock(new BacServerPropertyBlock(encoder, 75, BacDataType.DATA_TYPE_OBJECT_IDENTIFIER, PropertySrvFlags.PROP_ATTR_RD_ONLY, 1u, 0, BacDataType.DATA_TYPE_NULL));
            // The object holds two properties, added with the present-value (85) first.
            byte[] bytes = new BacServerDeviceBlock(encoder, new[] { obj }).ToByteArray();

            Assert.Equal("53414941", Hex(bytes.Take(4).ToArray()));
            byte[] device, objData, prop;
            Assert.Equal(RecType.BACNET_SERVER_DEVICE_BLOCK, ReadRecord(bytes, 0, out device).RecType);
            // The device payload starts with its object count, 1.
            Assert.Equal("00000001", Hex(device.Take(4).ToArray()));
            Assert.Equal(RecType.BACNET_SERVER_OBJECT_BLOCK_DESCRIPTOR, ReadRecord(device, 4, out objData).RecType);
            // The first word, 1, matches type 0 instance 1; the second, 2, equals the number of
            // properties added.
            Assert.Equal("00000001" + "00000002", Hex(objData.Take(8).ToArray()));
            // The object-identifier property is written first, whatever the order of adding.
            Header first = ReadRecord(objData, 8, out prop);
            Assert.Equal((uint)PropertySrvFlags.ReadOnly, first.RecFlags);
            // Property 0x4B (75), then its type word, then the value 1. The flags word is the
            // read-only flag.
            Assert.Equal("0000004B" + "000000C0" + "00000001", Hex(prop));
            // The second property record starts after the 8 leading words, the first record's
            // 20-byte header and its payload.
            Assert.Equal(RecType.BACNET_SERVER_PROPERTY_BLOCK_DESCRIPTOR, ReadRecord(objData, 8 + 20 + prop.Length, out prop).RecType);
            // Property 0x55 (85), with 21.5 encoded as 41AC0000.
            Assert.Equal("00000055" + "00000040" + "41AC0000", Hex(prop));
        }

        [Fact]
        public void HeaderBlockHoldsTheProgramInfoText()
        {
            var info = new PcdProgramInfo { ProgId = "P1", ProgCrc = 0x12345678, BuildDateTime = "2024-01-01", ProjectName = "Proj", DeviceName = "Dev" };
            byte[] bytes = new BacHeaderBlock("1.0", new DateTime(2024, 3, 2, 4, 5, 6), 1, 14, info, 0xABCDEF).ToByteArray();

            byte[] text;
            Assert.Equal(RecType.BACNET_HEADER_BLOCK_DESCRIPTION, ReadRecord(bytes, 0, out text).RecType);
            // The text is zero-padded to a multiple of four bytes; the padding is trimmed before
            // the comparison.
            Assert.Equal(0, text.Length % 4);
            // The date is written day first (2 March gives 02/03/2024). ProgCrc 0x12345678 is
            // written in decimal as 305419896, and BacNetCrc 0xABCDEF as eight hex digits,
            // 00ABCDEF.
            Assert.Equal("[Bacnet]\nFileVersion=1.0\nDateTime=02/03/2024 04:05:06\nLastUpdated=                   \n" +
                "ProtocolVersion=1\nProtocolRevision=14\nProgId=P1\nProgCrc=305419896\nBuildDateTime=2024-01-01\n" +
                "ProjectName=Proj\nDeviceName=Dev\nBacNetCrc=00ABCDEF\n", Encoding.UTF8.GetString(text).TrimEnd('\0'));
        }

        [Fact]
        public void FlagArrayMappingRecordNamesItsObject()
        {
            var info = new MappingObjectInfo(10, 20u, 4, BacString.Create("ANSI", "BO1"), 85);
            byte[] bytes = new FlagArrayPropertyMapping(encoder, info, MappingType.Bit, 1m,
                new[] { PcdDataDirection.INPUT }, new[] { PcdMediaType.FLAG }, new uint[] { 0x123 }).ToByteArray();

            byte[] data;
            Assert.Equal(RecType.BACNET_NAME_PROPERTY_ARRAY_MAPPING, ReadRecord(bytes, 0, out data).RecType);
            // In the payload, 10 appears as 0000000A, 20 as 00000014, the name "BO1" as padded
            // bytes, and 85 as 00000055. Flag address 0x123 is the 24-bit tail after the media
            // byte.
            Assert.Equal("0000000A" + "00000002" + "00000014" + "00000003" + "00000000" + "424F3100" + "00000004" + "00000055" +
                ((byte)MappingType.Bit).ToString("X2") + "01" + "0000" + "01000000" + ((byte)PcdMediaType.FLAG).ToString("X2") + "000123", Hex(data));
        }

        [Fact]
        public void DecodedValuesGiveBntTextAndTheirEncodedSize()
        {
            var timeValue = new BacTimeValue(new BacTime(8, 30, 0, 0), new BacTaggedValue(TagType.TAG_REAL, 21.5f, BacDataType.DATA_TYPE_REAL));
            uint size, bufferSize;

            Assert.Equal("((08:30:00.00),[4] 21.5)", decoder.Decode_timevalue(encoder.Encode(timeValue), out size));
            // This time-value encodes to 12 bytes, and the decoder reports that size.
            Assert.Equal(12u, size);

            byte[] text = encoder.Encode(BacString.Create("ISO", "Hallo", 32));
            Assert.Equal("Hallo", decoder.Decode_characterstring(text, out bufferSize, out size));
            // For strings and octet strings, the reported size is the whole encoded length,
            // padding included.
            Assert.Equal((uint)text.Length, size);
            byte[] octets = encoder.Encode(new byte[] { 1, 2, 3, 4, 5 }, 8);
            Assert.Equal("(1,2,3,4,5)", decoder.Decode_octetstring(octets, out bufferSize, out size));
            Assert.Equal((uint)octets.Length, size);

            byte[] special = BacSpecialEventEntry.BacEncode(new BacSpecialEventEntry(BacSpecialEventEntry.EntryType.ObjectIdentifier, 16, new[] { timeValue }, null, 6, 1));
            decoder.Decode_specialevent(special, out size);
            // Special events also report their full encoded length.
            Assert.Equal((uint)special.Length, size);
            // the size of an event parameter leaves out its choice word
            byte[] failure = BacEventParameterEntry.BacEncode(new EventParameterCommandFailure(5, new BacDevObjPropRefEntry(0, 1, 85, null, null)), encoder);
            decoder.Decode_eventparameter(failure, out size);
            Assert.Equal((uint)failure.Length - 4, size);
        }

        [Fact]
        public void UnknownTagWritesOnlyItsTypeWordAndDecodesToNull()
        {
            byte[] bytes = encoder.Encode(new BacTaggedValue(TagType.TAG_INVALID, null, BacDataType.Invalid));
            // An invalid tag writes only its type word, FFFFFFFF, and no value bytes.
            Assert.Equal("FFFFFFFF", Hex(bytes));

            uint size;
            // The four bytes 8, 0, 0, 0 are prefixed to the invalid tag's bytes. The decoder then
            // returns null instead of text.
            Assert.Null(decoder.Decode_timevalue(new byte[] { 8, 0, 0, 0 }.Concat(bytes).ToArray(), out size));
        }

        /// <summary>
        /// A stream whose writes fail, like a full disk.
        /// </summary>
        private class FailingStream : MemoryStream
        {
            public override void Write(byte[] buffer, int offset, int count)
            {
                // Every write attempt throws, so the first write by the block fails.
                throw new IOException("disk full");
            }
        }

        [Fact]
        public void WriteFailureIsThrownWithoutAnExceptionSlotElseReturned()
        {
            var block = new BacHeaderBlock("1.0", DateTime.Now, 1, 14, new PcdProgramInfo(), 0);
            var writer = new BinaryWriter(new FailingStream());

            Exception slot = null;
            // With a null slot, the failure is raised as a DrasaNoException.
            Assert.Throws<DrasaNoException>(() => block.Write(writer, ref slot));

            slot = new Exception();
            // With a non-null slot, Write returns false and the slot holds the error, whose
            // message is checked next.
            Assert.False(block.Write(writer, ref slot));
            Assert.Equal("Write header failed", slot.Message);
        }
    }
}
