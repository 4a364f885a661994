/*
 * Converts a day-of-week or month text into a number, accepting "?", a plain integer or one of the
 * listed names.
 */
using System;

namespace DalmeVio.Parser {
    static class ValidNames {
        /// <summary>
        /// Example with Month: "?" gives -1 and "7" gives 7 with no range check. "march" gives 3
        /// and "Even Month" gives 14 through a 1-based, case-insensitive match under the current
        /// culture. An unknown name gives 0, because FindIndex returns -1.
        /// </summary>
        public static int GetIndex(string[] permittedValues, string strValue) {
            int value = 0;

            if(strValue == "?") value = -1;
            else if(!int.TryParse(strValue, out value)) value = Array.FindIndex<string>(permittedValues, x => string.Equals(x, strValue, StringComparison.CurrentCultureIgnoreCase)) + 1;

            return value;
        }

        // do not remove any entry otherwise problems with data migration!
        public static string[] DayOfWeek = new string[] {
									"Monday",
									"Tuesday",
									"Wednesday",
									"Thursday",
									"Friday",
									"Saturday",
									"Sunday"
								};

		/// <summary>
		/// Positions give the numbers GetIndex returns: January is 1, December 12, Odd Month 13 and
		/// Even Month 14, so reordering changes these values.
		/// </summary>
		public static string[] Month = new string[] {"January",
									"February",
									"March",
									"April",
									"May",
									"June",
									"July",
									"August",
									"September",
									"October",
									"November",
									"December",
									"Odd Month",
									"Even Month"
								};
    }
}
