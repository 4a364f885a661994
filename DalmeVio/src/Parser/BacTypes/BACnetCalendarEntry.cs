namespace DalmeVio.Parser.BacTypes
{
    /// <summary>
    /// Calendar entry holding one of three choices, tagged by Entry: a date, a date range or a
    /// week-and-day; -1 stands for "any". Fields outside the chosen choice stay zero.
    /// </summary>
    public class BACnetCalendarEntry
    {
        public enum EntryType
        {
            none,
            date,
            dateRange,
            weekNDay
        }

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

        /// <summary>
        /// Date choice.
        /// </summary>
        public BACnetCalendarEntry(int day, int month, int year, int dayOfWeek)
        {
            Entry = EntryType.date;
            Day = day;
            Month = month;
            Year = year;
            DayOfWeek = dayOfWeek;
        }

        /// <summary>
        /// Date-range choice: from the first date to the second.
        /// </summary>
        public BACnetCalendarEntry(int day, int month, int year, int dayOfWeek, int day2, int month2, int year2, int dayOfWeek2)
            : this(day, month, year, dayOfWeek)
        {
            Entry = EntryType.dateRange;
            Day2 = day2;
            Month2 = month2;
            Year2 = year2;
            DayOfWeek2 = dayOfWeek2;
        }

        /// <summary>
        /// Week-and-day choice: week of month, day of week and month.
        /// </summary>
        public BACnetCalendarEntry(int weekOfMonth, int dayOfWeek, int month)
        {
            Entry = EntryType.weekNDay;
            WeekOfMonth = weekOfMonth;
            DayOfWeek = dayOfWeek;
            Month = month;
        }
    }
}
