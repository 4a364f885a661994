/*
 * Builds the descriptive header record of the parameter file as a block of key=value text lines
 * and writes it behind a record Header. Write formats the properties as UTF-8 text, ends it with a
 * zero byte and pads it to a multiple of four. It then computes a CRC over the padded bytes and
 * writes the Header, which carries the length and that CRC, followed by the text. ToByteArray runs
 * the same Write into memory. Logging uses the class's static log4net logger.
 */
using log4net;
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace DrasaNo
{
    public class BacHeaderBlock
    {
        public String File_Version { get; set; }
        public DateTime Date_Time { get; set; }
        /// <summary>
        /// Nothing in this class assigns Last_Update, so it keeps DateTime's default value, and
        /// Write never reads it.
        /// </summary>
        public DateTime Last_Update { get; private set; }
        public Byte ProtocolVersion { get; private set; }
        public Byte ProtocolRevision { get; private set; }
        public DalmeVio.Lanverex.PcdProgramInfo ProgramInfo { get; private set; }
        public UInt32 BacCrc { get; set; }

        #region Constructor

        /// <summary>
        /// Creates the Header for the BacNetParameter File, wit all needed infos, Date, Version etc.
        /// </summary>
        public BacHeaderBlock(String version, DateTime dt,
            Byte protocolVersion, Byte protocolRevision, DalmeVio.Lanverex.PcdProgramInfo info,
            UInt32 bacCrc)
        {
            log.DebugFormat("Create: version={0} date={1}", version, dt);
            File_Version = version;
            Date_Time = dt;
            ProtocolVersion = protocolVersion;
            ProtocolRevision = protocolRevision;
            ProgramInfo = info;
            BacCrc = bacCrc;
        }

        #endregion  

        #region Write

        /// <summary>
        /// Returns true on success. When the header or data write fails, Utils.ThrowOrReturn
        /// decides the outcome, using retException.
        /// </summary>
        public Boolean Write(BinaryWriter fp, ref Exception retException)
        {
            Byte[] result;
            Byte[] dummy = new Byte[3];
            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("[Bacnet]\n");
                    sb.AppendFormat("FileVersion={0}\n", this.File_Version);
                    // The backslashes make '/' and ':' literal characters, so culture settings
                    // cannot change the separators.
                    sb.AppendFormat("DateTime={0}\n", this.Date_Time.ToString("dd\\/MM\\/yyyy HH\\:mm\\:ss"));
                    // LastUpdated is written as a fixed run of spaces, not from Last_Update.
                    sb.AppendFormat("LastUpdated={0}\n", "                   ");
                    sb.AppendFormat("ProtocolVersion={0}\n", this.ProtocolVersion);
                    sb.AppendFormat("ProtocolRevision={0}\n", this.ProtocolRevision);
                    sb.AppendFormat("ProgId={0}\n", this.ProgramInfo.ProgId);
                    sb.AppendFormat("ProgCrc={0}\n", this.ProgramInfo.ProgCrc);
                    sb.AppendFormat("BuildDateTime={0}\n", this.ProgramInfo.BuildDateTime);
                    sb.AppendFormat("ProjectName={0}\n", this.ProgramInfo.ProjectName);
                    sb.AppendFormat("DeviceName={0}\n", this.ProgramInfo.DeviceName);
                    // X8 gives eight uppercase hex digits; for example, 0x1A2B becomes 00001A2B.
                    sb.AppendFormat("BacNetCrc={0:X8}\n", this.BacCrc);
                    Byte[] ba1 = Encoding.UTF8.GetBytes(sb.ToString());
                    // Rounds the text plus its zero terminator up to a multiple of four; for
                    // example, 101 bytes plus 1 is 102, (-102) & 3 is 2, and the total becomes
                    // 104.
                    Int32 padding = (-(ba1.Length + 1)) & 3;
                    fw.Write(ba1);
                    fw.Write((Byte)0);
                    if (padding > 0)
                        fw.Write(dummy, 0, padding);
                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            // The checksum covers the terminator and the padding, not only the text.
            UInt32 crc1 = ElveRo.PG5.SaiaLib.Crc32(result, result.Length);

            // The record header carries the byte count of the padded text and its CRC, and it must
            // be written before the data.
            Header block1 = new Header(RecType.BACNET_HEADER_BLOCK_DESCRIPTION,
                0, (UInt32)(result.Length), crc1);
            Exception exception1 = new Exception();
            if (!block1.write(fp, ref exception1))
            {
                return Utils.ThrowOrReturn(ref retException, exception1, "Write header failed", BacHeaderBlock.log);
            }

            // Only IOException is caught here; any other exception from the write passes to the
            // caller.
            try
            {
                fp.Write(result);
                fp.Flush();
            }
            catch (IOException e1)
            {
                return Utils.ThrowOrReturn(ref retException, e1, "Write data failed", BacHeaderBlock.log);
            }

            if (log.IsDebugEnabled)
            {
                log.Debug(block1.ToString());
                log.Debug(Utils.HexDump(result, 16));
            }

            return true;
        }
        #endregion

        #region Read

        public static BacHeaderBlock Read(System.IO.BinaryReader fp, ref Exception retException)
        {
            return null;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns null if Write fails; otherwise returns the record header followed by the text,
        /// exactly as a file stream would receive them.
        /// </summary>
        public Byte[] ToByteArray()
        {
            Byte[] result = null;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    Exception ex = new Exception();
                    if (this.Write(fw, ref ex))
                    {
                        result = fo.GetBuffer();
                        Array.Resize(ref result, (int)fo.Length);
                    }
                }
            }
            return result;
        }

        #endregion

        #region Logger

        /// <summary>
        /// One logger is shared by every instance and by the static Read.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(BacHeaderBlock));

        #endregion

    }
}
