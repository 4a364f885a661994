using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using log4net;
using SolviNor;
using DrasaNo;
using System.Text;
using System.Linq;
using DalmeVio;

namespace DalmeVio.Decompiler {
    public class SramDecompiler  {
        private Options options;
        private readonly BACnetUserLogger userLogger;
        /// <summary>
        /// Null until Process runs, after which it holds exactly one device key. The inner key is
        /// the raw object identifier of each record, and only records that yield at least one
        /// property are added.
        /// </summary>
        public Dictionary<uint, Dictionary<uint, List<PropSram>>> DeviceMap;

        private static readonly ILog Log = LogManager.GetLogger(typeof(SramDecompiler));

        public SramDecompiler(Options options, BACnetUserLogger userLog = null)
        {
            this.options = options;
            userLogger = userLog;
        }

        /// <summary>
        /// Check if inputbase is valid filename and return "inputBase". Check if inputbase+".sbfp" is valid filenname and return this.
        /// Otherwise return empty string. 
        /// </summary>
        /// <returns></returns>
        public string GetValidFileName(string inputBase)
        {
            // An existing exact path is the only candidate; otherwise only the base name plus
            // ".sbfp" is tried.
            var itemsToCheck = File.Exists(inputBase)
                                   ? new string[] { inputBase }
                                   : new string[] { inputBase + ".sbfp", };

            foreach (string fileName in itemsToCheck)
            {
                try
                {
                    FileStream fp = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (IsValid(fp)) {
                        return fileName;
                    }
                }
                catch (Exception e)
                {
                    // A candidate that cannot be opened, or is shorter than four bytes, lands
                    // here; both this error and the one below are logged.
                    Log.ErrorFormat("Cannot read {0}, {1}", fileName, e.Message);
                }
                Log.ErrorFormat("{0} is not a valid persistence file", fileName);
            }
            // An empty string, not null, signals that no candidate passed.
            return string.Empty;
        }

        /// <summary>
        /// Reads four bytes from the stream's current position, so the stream must be at its start.
        /// BinaryReader reads them little-endian, without the Utils.Swap used for the fields in
        /// Process. A stream under four bytes throws EndOfStreamException, which GetValidFileName
        /// catches.
        /// </summary>
        public bool IsValid(Stream fp){
            var br = new BinaryReader(fp);
            uint trailerCookie = br.ReadUInt32();
            if (trailerCookie != 0x22334455) {
                return false;
            }
            return true;
        }

        public int Process(string iFile)
        {
            if (userLogger != null) { userLogger.Write(Log, "Decompiling {0}", iFile); }
            FileStream fp = new FileStream(iFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader br = new BinaryReader(fp);
            // The first word is the cookie IsValid checks. The next three words are read and
            // discarded, the fifth is the device instance, and 12 more bytes are skipped, so
            // records start at byte 32.
            br.ReadUInt32();
            DrasaNo.Utils.Swap(br.ReadUInt32());
            DrasaNo.Utils.Swap(br.ReadUInt32());
            DrasaNo.Utils.Swap(br.ReadUInt32());
            uint deviceInstance = DrasaNo.Utils.Swap(br.ReadUInt32());
            br.ReadBytes(12);

            // Created only here, so a second Process call replaces the previous map.
            DeviceMap = new Dictionary<uint, Dictionary<uint, List<PropSram>>>
                {
                    { deviceInstance, new Dictionary<uint, List<PropSram>>() }
                };

            while (br.BaseStream.Position < br.BaseStream.Length) {
                // An identifier of 0xffffffff ends the scan before any size is read; otherwise the
                // loop runs until the end of the stream.
                uint fileidentifier = DrasaNo.Utils.Swap(br.ReadUInt32());
                if (fileidentifier == 0xffffffff) {
                    break;
                }
                // The size is cast to int; a value above int.MaxValue becomes negative and
                // ReadBytes throws. Near the end of the stream ReadBytes returns fewer bytes than
                // asked for.
                var payloadSize = DrasaNo.Utils.Swap(br.ReadUInt32());

                var objType = Pblock.GetType(fileidentifier);
                var objInst = Pblock.GetInstance(fileidentifier);

                byte[] data = br.ReadBytes((int)payloadSize);

                // Expand combinations into separate properties
                var listOfProp = Decompile(objType, objInst, data);
                // Null results (zero mask or unhandled type) and empty lists are skipped. Add
                // throws ArgumentException on an object identifier already seen.
                if (listOfProp != null && listOfProp.Count > 0) {
                    DeviceMap[deviceInstance].Add(fileidentifier, listOfProp);
                }
            }

            // Always 0; the stream is not reused after this.
            return 0;
        }

        /// <summary>
        /// The payload must hold at least the four mask bytes, or ToUInt32 throws. Returns null for
        /// a zero mask or an unhandled type.
        /// </summary>
        private static List<PropSram> Decompile(uint objType, uint objId, byte[] data) {
            List<PropSram> result = null;

            // Read value mask
            uint valueMask = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
            if (valueMask == 0) {
                // No data, skip!
                return null;
            }

            // BitArray built from an int stores the least significant bit as index 0. Example:
            // valueMask 0x00000005 sets mask[0] and mask[2].
            BitArray mask = new BitArray(new int[]{(int)valueMask});
            Log.DebugFormat("Process {0} {1} mask={2:X08}", BACnetObjectMap.GetShortNamefromId(objType), objId, valueMask);

            // Skip value mask
            data = data.Skip(4).ToArray();

            // Different datastructures
            switch (objType) {
                /* "analog-input",           */      case 0:
                /* "analog-output",          */      case 1:
                /* "analog-value",           */      case 2:
                /* "event-enrollment",       */      case 9:
                /* "loop",                   */      case 12:
                /* "multi-state-input",      */      case 13:
                /* "multi-state-output",     */      case 14:
                /* "program",                */      case 16:
                /* "schedule",               */      case 17:
                /* "multi-state-value",      */      case 19:
                    // After the four mask bytes are dropped, offsets in every CreateResult method
                    // count from the first byte after the mask. These ten types share the shortest
                    // layout: acknowledgement bits followed by three timestamps.
                    result = CreateResult_AI(mask, data);
                    break;

                /* "binary-input",           */      case 3:
                /* "binary-output"           */      case 4:
                /* "binary-value",           */      case 5:
                    // Binary objects add time and count fields before their acknowledgement bits
                    // and stamps.
                    result = CreateResult_BI(mask, data);
                    break;

                /* "device",                 */      case 8:
                    // Device payloads yield at most one property.
                    result = CreateResult_DE(mask, data);
                    break;

                /* "trend-log",              */      case 20:
                /* "event-log",              */      case 25:
                /* "trend-log-multiple"      */      case 27:
                    // The three log types share one layout with two counters first.
                    result = CreateResult_EL(mask, data);
                    break;

                /* "pulse-converter",        */      case 24:
                    result = CreateResult_PC(mask, data);
                    break;

                /* "accumulator",            */      case 23:
                    result = CreateResult_AC(mask, data);
                    break;
            }
            // Types without a case leave result null, like a zero mask.
            return result;
        }

        /// <summary>
        /// Handle trend-log, event-log and trend-log-multiple
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static List<PropSram> CreateResult_EL(BitArray mask, byte[] data) {
            // Fields sit at fixed offsets whether or not their bit is set: words at 0 and 4, bits
            // at 8, and three 4-byte stamps from 12 under mask bits 3 to 5. With bit 5 set the
            // payload must reach 24 bytes.
            List<PropSram> result = new List<PropSram>();
            if (mask[0]) { // records-since-notification
                uint startdate = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
                result.Add(new PropSram(140, startdate.ToString()));
            }
            if (mask[1]) { // last-notify-record
                uint stopdate = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 4));
                result.Add(new PropSram(173, stopdate.ToString()));
            }
            if (mask[2]) { // acked-transitions
                result.Add(new PropSram(0, FormatBitArray(data, 8, 3))); // Read three bits from 9 byte
            }

            if (mask[3] || mask[4] || mask[5]) { // event-time-stamps
                // Any one of the three stamp bits emits the whole three-element list; unset slots
                // print the empty stamp form.
                result.Add(new PropSram(130, FormatTimeStampArray(data, 12, mask, 3)));
            }
            return result;
        }

        /// <summary>
        /// Handle pulse-converter objects
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static List<PropSram> CreateResult_PC(BitArray mask, byte[] data) {
            // Layout: a float at 0, words at 4 to 16, bits at 20, and stamps from 24 under mask
            // bits 6 to 8, so up to 36 bytes are needed.
            List<PropSram> result = new List<PropSram>();
            if (mask[0]) { // present-value
                // Array.Reverse flips the four bytes in place before ToSingle. The float prints
                // with the current culture, so 12.5 may appear as "12,5" under a comma-decimal
                // culture.
                Array.Reverse(data, 0, 4);
                result.Add(new PropSram(85,
                                         string.Format("{0}", BitConverter.ToSingle(data, 0))));
            }
            if (mask[1]) { // count
                uint resonforhalt = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 4));
                result.Add(new PropSram(177, resonforhalt.ToString()));
            }
            if (mask[2]) { // update-time
                // Time fields are seconds counts that FormatDateTimeStamp renders as a date and
                // time, while count fields print as plain unsigned numbers.
                uint timestamp = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 8));
                result.Add(new PropSram(189,
                                         string.Format("{0}", FormatDateTimeStamp(timestamp))));
            }
            if (mask[3]) { // count-change-time
                uint instConnect = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 12));
                result.Add(new PropSram(179, 
                                         string.Format("{0}", FormatDateTimeStamp(instConnect))));
            }
            if (mask[4]) { // count-before-change
                uint instaceno = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 16));
                result.Add(new PropSram(178, instaceno.ToString()));
            }
            if (mask[5]) { // acked-transitions
                result.Add(new PropSram(0, FormatBitArray(data, 20, 3)));
            }
            if (mask[6] || mask[7] || mask[8]) { // event-time-stamps
                result.Add(new PropSram(130, FormatTimeStampArray(data, 24, mask, 6)));
            }
            return result;
        }

        /// <summary>
        /// Only mask bit 0 is read, so a device payload yields at most one property, and it is
        /// printed as a plain number.
        /// </summary>
        private static List<PropSram> CreateResult_DE(BitArray mask, byte[] data) {
            List<PropSram> result = new List<PropSram>();
            if (mask[0]) {
                uint length = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
                result.Add(new PropSram(196, length.ToString()));
            }
            return result;
        }

        /// <summary>
        /// Layout matches the pulse converter's: five words at 0 to 16, bits at 20, and stamps from
        /// 24 under mask bits 6 to 8. Fields 0, 8 and 16 are printed as timestamps, while fields 4
        /// and 12 are printed as plain numbers.
        /// </summary>
        private static List<PropSram> CreateResult_BI(BitArray mask, byte[] data) {
            List<PropSram> result = new List<PropSram>();
            if (mask[0]) { // change-of-state-time
                uint changeOfStateTime = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
                result.Add(new PropSram(16, 
                                         string.Format("{0}", FormatDateTimeStamp(changeOfStateTime)))); 
            }
            if (mask[1]) { // change-of-state-count
                uint changeOfStateCount = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 4));
                result.Add(new PropSram(15, 
                                         string.Format("{0}", changeOfStateCount))); 
            }
            if (mask[2]) { // time-of-state-count-reset
                uint elapsedActive = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 8));
                result.Add(new PropSram(115, 
                                         string.Format("{0}", FormatDateTimeStamp(elapsedActive))));
            }
            if (mask[3]) { // elapsed-active-time
                uint timerStateValue = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 12));
                result.Add(new PropSram(33, 
                                         string.Format("{0}", timerStateValue))); 
            }
            if (mask[4]) { // time-of-active-time-reset
                var timerReset = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 16));
                result.Add(new PropSram(114, 
                                         string.Format("{0}", FormatDateTimeStamp(timerReset)))); 
            }
            if (mask[5]) { // acked-transitions
                result.Add(new PropSram(0, 
                                         FormatBitArray(data, 20, 3))); // Read three bits from 21 byte
            }
            if (mask[6] || mask[7] || mask[8]) { // event-time-stamps
                result.Add(new PropSram(130, 
                                        FormatTimeStampArray(data, 24, mask, 6))); 
            }
            return result;
        }

        /// <summary>
        /// Four words at 0 to 12, bits at 16, and stamps from 20 under mask bits 5 to 7, so up to
        /// 32 bytes are needed.
        /// </summary>
        private static List<PropSram> CreateResult_AC(BitArray mask, byte[] data) {
            List<PropSram> result = new List<PropSram>();
            if (mask[0]) { // present-value
                uint accumValue = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
                // Printed as an unsigned integer, unlike the pulse converter's float at the same
                // offset.
                result.Add(new PropSram(85, string.Format("{0}", accumValue))); 
            }
            if (mask[1]) { // value-change-time
                uint accumulatorSatus = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 4));
                result.Add(new PropSram(192, FormatDateTimeStamp(accumulatorSatus))); 
            }
            if (mask[2]) { // value-before-change
                uint accumFault = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 8));
                result.Add(new PropSram(190, string.Format("{0}", accumFault))); 
            }
            if (mask[3]) { // value-set
                uint accumExceeding = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 12));
                result.Add(new PropSram(191, string.Format("{0}", accumExceeding)));
            }
            if (mask[4]) { // acked-transitions
                result.Add(new PropSram(0, FormatBitArray(data, 16, 3))); // Read three bits from 17 byte
            }
            if (mask[5] || mask[6] || mask[7]) { // event-time-stamps
                result.Add(new PropSram(130, FormatTimeStampArray(data, 20, mask, 5)));
            }
            return result;
        }

        /// <summary>
        /// Bits at 0 and stamps from 4 under mask bits 1 to 3; with bit 3 set the payload must
        /// reach 16 bytes.
        /// </summary>
        private static List<PropSram> CreateResult_AI(BitArray mask, byte[] data) {
            List<PropSram> result = new List<PropSram>();

            // Read acked-transitions -- 3 bits only
            if (mask[0]) {
                result.Add(new PropSram(0, FormatBitArray(data, 0, 3)));
                
            }

            // Read and generate time stamps
            if (mask[1] || mask[2] || mask[3]) {
                result.Add(new PropSram(130, FormatTimeStampArray(data, 4, mask, 1)));
            }
            return result;
        }

        /// <summary>
        /// Takes up to four bytes from offset and passes each through BitReverse; BitArray then
        /// lists each byte's bits from least significant upward. Only the first numberOfBits are
        /// printed, e.g. true, false, true gives "(1,0,1)". Fewer bytes left after offset yield
        /// fewer digits, down to "()".
        /// </summary>
        private static string FormatBitArray(byte[] data, int offset, int numberOfBits) {
            var reversed = data.Skip(offset).Take(4).Select(DrasaNo.Utils.BitReverse).ToArray();
            var bitArray = new BitArray(reversed);
            var bools = new bool[reversed.Length*8];
            bitArray.CopyTo(bools, 0);

            return "(" + string.Join(",",bools.Take(numberOfBits).Select(x => x?"1":"0"))+")";
        }

        /// <summary>
        /// Always prints three "([2] ...)" elements. The stamps at offset, offset+4 and offset+8
        /// are read only when the matching mask bit from bitOffset is set. Example: an AI payload
        /// with mask bits 1 and 3 set prints real stamps in slots one and three and the all-"?"
        /// form in slot two.
        /// </summary>
        private static string FormatTimeStampArray(byte[] data, int offset, BitArray mask, int bitOffset)
        {
            StringBuilder sb = new StringBuilder("(");
            sb.AppendFormat("([2] {0}),", mask[bitOffset] ? FormatDateTimeStamp(DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, offset))) : FormatEmpyDateTimeStamp());
            sb.AppendFormat("([2] {0}),", mask[bitOffset + 1] ? FormatDateTimeStamp(DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, offset + 4))) : FormatEmpyDateTimeStamp());
            sb.AppendFormat("([2] {0})", mask[bitOffset + 2] ? FormatDateTimeStamp(DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, offset + 8))) : FormatEmpyDateTimeStamp());
            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        /// Treats the value as Unix-epoch seconds and converts the result to the machine's local
        /// time zone, so one file can print differently on machines in different zones. A zero
        /// value prints the empty form. The ".f" tenths digit is always 0 because only whole
        /// seconds are added.
        /// </summary>
        private static string FormatDateTimeStamp(uint v1){
            if (v1 == 0) {
                return FormatEmpyDateTimeStamp();
            }
            DateTime timeSinceEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            timeSinceEpoch = timeSinceEpoch.AddSeconds(v1).ToLocalTime();
            // .NET numbers Sunday as 0, so it is remapped to 7; the other days keep their values 1
            // to 6.
            var weekdayNumber = timeSinceEpoch.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)timeSinceEpoch.DayOfWeek;
            // The ")," inside the pattern closes the date group; "HH" is a 24-hour clock, so
            // 13:05 prints as 13:05.
            var dateAndTimeAsString = timeSinceEpoch.ToString("dd-MM-yyyy),HH:mm:ss.f");

            // BACnet counts Monday as 1 through Sunday as 7, so a Monday stamp starts "((1,".
            return string.Format("(({0},{1})", weekdayNumber, dateAndTimeAsString);
        }

        /// <summary>
        /// Same bracket shape as a real stamp with every field as "?", used for zero values and for
        /// unset mask bits.
        /// </summary>
        private static string FormatEmpyDateTimeStamp(){
            return "((?,?-?-?),?:?:?.?)";
        }
    }
}
