/*
 * Holds a BACnet date and time as eight separate integer fields that are set once by the
 * constructor and can only be read afterwards. isSame compares two instances field by field.
 */
namespace DalmeVio.Parser.BacTypes
{
    public class BACnetDateTime
    {
        #region Properties

        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public int Hundredth { get; private set; }
        public int DayOfWeek { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }
        public int Year { get; private set; }



        #endregion

        public BACnetDateTime(int h, int m, int s, int hu, int DoW, int D, int M, int Y)
        {
            Hour = h;
            Minute = m;
            Second = s;
            Hundredth = hu;
            DayOfWeek = DoW;
            Day = D;
            Month = M;
            Year = Y;
        }

        /// <summary>
        /// Returns false for null; otherwise true only when all eight fields match, including
        /// DayOfWeek and Hundredth.
        /// </summary>
        public bool isSame(BACnetDateTime other)
        {
            return other != null
                           && other.Hour == Hour
                           && other.Minute == Minute
                           && other.Second == Second
                           && other.Hundredth == Hundredth
                           && other.DayOfWeek == DayOfWeek
                           && other.Day == Day
                           && other.Month == Month
                           && other.Year == Year;

        }

    }
}
