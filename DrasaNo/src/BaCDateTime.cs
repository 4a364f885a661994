/*
 * Three value holders for a combined date-time, a date and a time, each kept as single bytes and
 * compared field by field with IsSame. Every field, day of week and hundredths included, must
 * match for IsSame to return true, and passing null throws NullReferenceException.
 */
using System;
using System.IO.Ports;

namespace DrasaNo
{
    public class BacDateTime
    {
        public byte Day { get; private set; }
        public byte Month { get; private set; }
        public byte Year { get; private set; }
        public byte DayOfWeek { get; private set; }
        public byte Hour { get; private set; }
        public byte Minute { get; private set; }
        public byte Second { get; private set; }
        public byte Hundredths { get; private set; }

        /// <summary>
        /// Parameters come time first (hour, minute, second, hundredths) and then date (year,
        /// month, day, weekday), unlike the property order.
        /// </summary>
        public BacDateTime(byte h, byte m, byte s, byte hs, byte y, byte mon, byte d, byte wd)
        {
            Year = y;
            Month = mon;
            Day = d;
            DayOfWeek = wd;

            Hour = h;
            Minute = m;
            Second = s;
            Hundredths = hs;
        }

        public bool IsSame(BacDateTime other)
        {
            return (Day == other.Day && 
                Month == other.Month && 
                Year == other.Year &&
                DayOfWeek == other.DayOfWeek &&
                Hour == other.Hour &&
                Minute == other.Minute &&
                Second == other.Second &&
                Hundredths == other.Hundredths);
        }
    }

    public class BacDate
    {
        public byte Day { get; private set; }
        public byte Month { get; private set; }
        public byte Year { get; private set; }
        public byte DayOfWeek { get; private set; }

        /// <summary>
        /// Year is stored as given. A constant from 0 to 255 binds to this overload rather than the
        /// uint one, so 124 stays 124.
        /// </summary>
        public BacDate(byte y, byte m, byte d, byte wd)
        {
            Year = y;
            Month = m;
            Day = d;
            DayOfWeek = wd;
        }

        public BacDate(uint y, byte m, byte d, byte wd)
        {
            // Year is stored as an offset from 1900, e.g. 2024 becomes 124. The cast keeps only
            // the low byte, so in an unchecked context 2156 becomes 0 and 1899 becomes 255.
            Year = (byte)(y - 1900);
            Month = m;
            Day = d;
            DayOfWeek = wd;
        }

      public bool IsSame(BacDate other)
        {
            return (Day == other.Day &&
                Month == other.Month &&
                Year == other.Year &&
                DayOfWeek == other.DayOfWeek);
        }
    }

    public class BacTime
    {
        public byte Hour { get; private set; }
        public byte Minute { get; private set; }
        public byte Second { get; private set; }
        public byte Hundredths { get; private set; }

        public BacTime(byte h, byte m, byte s, byte hs)
        {
            Hour = h;
            Minute = m;
            Second = s;
            Hundredths = hs;
        }

        public bool IsSame(BacTime other)
        {
            return (Hour == other.Hour &&
                Minute == other.Minute &&
                Second == other.Second &&
                Hundredths == other.Hundredths);
        }
    }
}
