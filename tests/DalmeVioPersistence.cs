using System;
using System.IO;
using System.Linq;
using DalmeVio.Decompiler;
using DrasaNo;
using DrasaNo.DataEncoding;
using ElveRo.PG5;

namespace Tests
{
    /// <summary>
    /// Writes controller persistence files as the decompiler reads them: the SRAM file (cookie
    /// 0x22334455, device instance, records of object id + payload, FFFFFFFF) and the parameter
    /// file (block-file records with Property/Command bodies, closed by an Archive header).
    /// </summary>
    internal static class DalmeVioPersistence
    {
        public static readonly ZalrivoEncoder Encoder = new ZalrivoEncoder();

        private static byte[] BE(params uint[] values)
        {
            return values.SelectMany(v => BitConverter.GetBytes(v.Swap())).ToArray();
        }

        public static uint ObjectId(uint type, uint instance)
        {
            return type << 22 | instance;
        }

        /// <summary>
        /// SRAM record payload: the value mask, then the object type's fields.
        /// </summary>
        public static byte[] SramRecord(uint objectId, uint mask, params uint[] fields)
        {
            byte[] payload = BE(mask).Concat(BE(fields)).ToArray();
            return BE(objectId, (uint)payload.Length).Concat(payload).ToArray();
        }

        public static void WriteSram(string path, uint deviceInstance, params byte[][] records)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(0x22334455u);
                writer.Write(BE(0, 0, 0, deviceInstance));
                writer.Write(new byte[12]);
                foreach (byte[] record in records)
                {
                    writer.Write(record);
                }
                writer.Write(0xFFFFFFFFu);
            }
        }

        /// <summary>
        /// Parameter record of one property value (flags: bit 0 persistent, bit 1 read-only).
        /// </summary>
        public static Tuple<RecordType, uint, byte[]> Property(uint device, uint objectId, uint propertyId, BacDataType type, byte[] value, uint flags = 1)
        {
            return Tuple.Create(RecordType.Property, flags, BE(device, objectId, propertyId, (uint)type).Concat(value).ToArray());
        }

        public static Tuple<RecordType, uint, byte[]> Command(uint device, uint objectId)
        {
            return Tuple.Create(RecordType.Command, 0u, BE(device, objectId));
        }

        public static void WriteParameters(string path, params Tuple<RecordType, uint, byte[]>[] records)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                Exception ex = null;
                foreach (var record in records)
                {
                    new Header((RecType)record.Item1, record.Item2, (uint)record.Item3.Length, SaiaLib.Crc32(record.Item3, record.Item3.Length)).write(writer, ref ex);
                    writer.Write(record.Item3);
                }
                new Header((RecType)RecordType.Archive, 0, 0, 0).write(writer, ref ex);
            }
        }

        /// <summary>
        /// The persistence files of examples/device1: SRAM (DE last-restart-reason 3) and
        /// parameters (AV 1 cov-increment 1.5, AI 1 object-name, DE database-revision 7).
        /// </summary>
        public static void WriteExample(string basePath)
        {
            WriteSram(basePath + ".sbfp", 1001,
                SramRecord(ObjectId(8, 1001), 1, 3));
            WriteParameters(basePath + ".sbnp",
                Property(1001, ObjectId(2, 1), 22, BacDataType.Float, Encoder.Encode(1.5f)),
                Property(1001, ObjectId(0, 1), 77, BacDataType.CharacterString, Encoder.Encode(BacString.Create("UTF8", "RoomTemperature"))),
                Property(1001, ObjectId(8, 1001), 155, BacDataType.Unsigned, Encoder.Encode(7u), 3));
        }
    }
}
