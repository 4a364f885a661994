/*
 * Encodes calendar entries (a single date, a date range, or a month/week/weekday pattern) as fixed
 * 12-byte records. The array overload writes a 12-byte header of buffer size, count and the fixed
 * value 0x108, then each entry's record in order. Two entries therefore give 12 + 24 = 36 bytes.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacCalendarEntry
    {
        public enum EntryType
        {
            none = 0,
            date = 1,
            dateRange = 2,
            weekNDay = 3, 
        }

		#region Public Properties

        public EntryType Entry { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }
        public int Year { get; private set; }
        public int DayOfWeek { get; private set; }
        public int Day2 { get; private set; }
        public int Month2 { get; private set; }
        public int Year2 { get; private set; }
        public int DayOfWeek2 { get; private set; }
        public int WeekOfMonth { get; private set; }

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// E is cast to EntryType without a range check. Fields the chosen kind does not use, such
		/// as the second date of a single date, are stored but ignored by the encoder.
		/// </summary>
		public BacCalendarEntry(int E, int D, int M, int Y, int DoW, int D2, int M2, int Y2, int DoW2, int weekofmonth)
        {
            this.Entry = (EntryType)E;
            this.Day = D;
            this.Month = M;
            this.Year = Y;
            this.DayOfWeek = DoW;

            this.Day2 = D2;
            this.Month2 = M2;
            this.Year2 = Y2;
            this.DayOfWeek2 = DoW2;

            this.WeekOfMonth = weekofmonth;
        }
		#endregion Constructors

		#region Public Methods

		public static byte[] BacEncode(BacCalendarEntry[] entries, uint bufferByteSize)
        {
            byte[] retArray;
            using (var retStream = new MemoryStream())
            using (var retStreamWriter = new BinaryWriter(retStream))
            {
                retStreamWriter.Write(Utils.Swap(bufferByteSize));
                retStreamWriter.Write(Utils.Swap((uint)entries.Length));

                retStreamWriter.Write(Utils.Swap(0x108u));
                foreach (var entry in entries)
                {
                    retStreamWriter.Write(BacEncode(entry));
                }

                retStreamWriter.Flush();
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int)retStream.Length);
            }
            return retArray;
        }

        /// <summary>
        /// Each record is 12 bytes: a 1-byte tag, 3 pad bytes and 8 data bytes. For none, the
        /// 8 data bytes are all zero.
        /// </summary>
        public static byte[] BacEncode(BacCalendarEntry entry)
        {
            byte[] retArray;
            // One zero array supplies the 3, 4 and 5 bytes of padding by writing slices of it.
            byte[] filler = new byte[5];
            using (var retStream = new MemoryStream())
            using (var retStreamWriter = new BinaryWriter(retStream))
            {
                // The tag is the kind minus one: date gives 0, dateRange 1 and weekNDay 2. For
                // none it gives -1, which the byte cast turns into 0xFF in the default unchecked
                // context.
                retStreamWriter.Write((byte)(entry.Entry - 1));
                retStreamWriter.Write(filler, 0, 3);

                // An Entry value outside the four named kinds matches no case, so only the 4-byte
                // tag and padding are written.
                switch (entry.Entry)
                {
                    case EntryType.date:
                        // A year of -1 is written as 0xFF; otherwise the year is stored as an
                        // offset from 1900, so 2024 becomes 124. The byte cast keeps only the low
                        // eight bits of that offset.
                        retStreamWriter.Write(entry.Year == -1 ? (byte)0xFF : (byte)(entry.Year - 1900));
                        retStreamWriter.Write((byte) entry.Month);
                        retStreamWriter.Write((byte) entry.Day);
                        retStreamWriter.Write((byte) entry.DayOfWeek);
                        // Four data bytes plus four padding bytes keep the data area at eight
                        // bytes.
                        retStreamWriter.Write(filler, 0, 4);
                        break;

                    case EntryType.dateRange:
                        retStreamWriter.Write(entry.Year == -1 ? (byte)0xFF : (byte)(entry.Year - 1900));
                        retStreamWriter.Write((byte)entry.Month);                 
                        retStreamWriter.Write((byte)entry.Day);                   
                        retStreamWriter.Write((byte)entry.DayOfWeek);             
                        retStreamWriter.Write(entry.Year2 == -1 ? (byte)0xFF : (byte)(entry.Year2 - 1900));
                        retStreamWriter.Write((byte)entry.Month2);
                        retStreamWriter.Write((byte)entry.Day2);
                        retStreamWriter.Write((byte)entry.DayOfWeek2);
                        break;

                    case EntryType.none:
                        retStreamWriter.Write(new byte[8]);
                        break;

                    // This kind has no year: month, week of month and weekday take three bytes,
                    // and five padding bytes fill the data area to eight.
                    case EntryType.weekNDay:
                        retStreamWriter.Write((byte) entry.Month);
                        retStreamWriter.Write((byte) entry.WeekOfMonth);
                        retStreamWriter.Write((byte) entry.DayOfWeek);
                        retStreamWriter.Write(filler, 0, 5);
                        break;
                }

                retStreamWriter.Flush();
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int)retStream.Length);
            }
            return retArray;
        }

		#endregion Public Methods
	}
}
