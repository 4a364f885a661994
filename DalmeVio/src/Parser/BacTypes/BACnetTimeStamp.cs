/*
 * Represents a BACnet timestamp whose Entry tag says which of the time, sequence-number or
 * date-time forms is held. Each constructor sets the tag together with the fields of its form, and
 * any field it does not set stays 0. Readers should check Entry before trusting a field.
 */
namespace DalmeVio.Parser.BacTypes
{
    public class BACnetTimeStamp
    {
        public enum EntryType
        {
            none,
            time,
            sequence,
            dateTime
        }

        #region Properties

        /// <summary>
        /// Tells which of the properties below carry data; none comes from the parameterless
        /// constructor, which sets no other field.
        /// </summary>
        public EntryType Entry { get; private set; }
        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public int Hundredth { get; private set; }
        public int DayOfWeek { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }
        public int Year { get; private set; }
        public int Sequence { get; private set; }

        #endregion

        public BACnetTimeStamp()
        {
            Entry = EntryType.none;
        }

        /// <summary>
        /// Only Sequence is set; all time and date fields stay 0.
        /// </summary>
        public BACnetTimeStamp(int seq)
        {
            Entry = EntryType.sequence;
            Sequence = seq;
        }

        /// <summary>
        /// Date fields stay 0 and Sequence stays 0.
        /// </summary>
        public BACnetTimeStamp(int h, int m, int s, int hu)
        {
            Entry = EntryType.time;
            Hour = h;
            Minute = m;
            Second = s;
            Hundredth = hu;
        }

        public BACnetTimeStamp(int h, int m, int s, int hu, int DoW, int D, int M, int Y)
        {
            Entry = EntryType.dateTime;
            Hour = h;
            Minute = m;
            Second = s;
            Hundredth = hu;
            DayOfWeek = DoW;
            Day = D;
            Month = M;
            Year = Y;
        }





    }
}
