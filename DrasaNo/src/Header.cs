/*
 * Reads and writes the fixed 20-byte header that comes before each record. It holds a magic id
 * built from the text "AIAS", a record type, flags, payload length and CRC, each a 4-byte uint
 * passed through Swap. readAll reads a header, rejects it when the magic does not match, and then
 * reads RecLength payload bytes. write remembers the stream position where the header began.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Config;
using DrasaNo;
using DrasaNo.DataEncoding;

namespace DrasaNo
{
    public class Header
    {

        public uint RecID { get; private set; }
        public RecType RecType { get; set; }
        public uint RecFlags { get; set; }
        public uint RecLength { get; set; }
        public uint RecCRC { get; set; }

        public long StreamPos { get; private set; }

        public static readonly uint Size = 20;

        public Header(RecType recType, uint recFlags, uint recLength, uint recCRC)
        {
            log.DebugFormat("Create: Type={0:d} Flags={1} Length={2} CRC={3:X}", recType, recFlags, recLength, recCRC);
            // check compares against the same conversion, so a newly built header passes. A header
            // that has been read passes only when its first word matches.
            RecID = BitConverter.ToUInt32(Utils.StringToBytes("AIAS", null), 0);
            RecType = recType;
            RecFlags = recFlags;
            RecLength = recLength;
            RecCRC = recCRC;
            // Stays -1 until write records where the header starts in the output stream.
            StreamPos = -1;
        }

        public Header() : this(0, 0, 0, 0)
        {
        }

        public bool write(BinaryWriter fp, ref Exception exp)
        {
            try
            {
                StreamPos = fp.Seek(0, SeekOrigin.Current);
                fp.Write(RecID.Swap());
                fp.Write(((uint)RecType).Swap());
                fp.Write(RecFlags.Swap());
                fp.Write(RecLength.Swap());
                fp.Write(RecCRC.Swap());
                fp.Flush();
            }
            catch (IOException e)
            {
                return Utils.ThrowOrReturn(ref exp, e, "Write header failed", log);
            }
            return true;
        }

        public bool read(BinaryReader fp, ref Exception exp)
        {
            try
            {
                // BinaryReader throws EndOfStreamException, a subclass of IOException, on short
                // input, so a truncated header reaches the handler below.
                RecID = fp.ReadUInt32().Swap();
                RecType = (RecType)fp.ReadUInt32().Swap();
                RecFlags = fp.ReadUInt32().Swap();
                RecLength = fp.ReadUInt32().Swap();
                RecCRC = fp.ReadUInt32().Swap();
            }
            catch (IOException e)
            {
                return Utils.ThrowOrReturn(ref exp, e, "Read header failed", log);
            }
            // A handled read failure returns above; callers still rely on check() to
            // reject bad headers.
            return true;
        }

        public static bool readAll(BinaryReader fp, out Header header, out byte[] data, ref Exception exp)
        {
            data = null;
            header = new Header();
            Exception retException = null;
            try
            {
                header.read(fp, ref retException);
                if (!header.check())
                {
                    return false;
                }
                // ReadBytes returns fewer bytes than RecLength if the stream ends early, so data
                // can be shorter than the header claims. Any exception, including the negative
                // length from a RecLength over int.MaxValue, makes readAll return false.
                data = header.RecLength > 0 ? fp.ReadBytes((int) header.RecLength) : new byte[] {};
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool check()
        {
            return RecID == BitConverter.ToUInt32(Utils.StringToBytes("AIAS", null), 0);
        }

        public void dump(TextWriter fp)
        {
            try
            {
                fp.WriteLine("HDR {0:X} Typ={1:X} Flg={2:X} len={3:X} crc={4:X}", RecID, RecType, RecFlags, RecLength, RecCRC);
                fp.Flush();
            }
            catch (IOException)
            {
            }
        }

        public override string ToString()
        {
            // Uses BitConverter without Swap, so the bytes appear as they are held in memory
            // rather than as write puts them in the stream.
            var bytes = BitConverter.GetBytes(RecID)
                .Concat(BitConverter.GetBytes((uint)RecType))
                .Concat(BitConverter.GetBytes(RecFlags))
                .Concat(BitConverter.GetBytes(RecLength))
                .Concat(BitConverter.GetBytes(RecCRC)).ToArray();
            return string.Format("HDR: {0}", Utils.HexDump(bytes, 32));
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(Header));

    }
}
