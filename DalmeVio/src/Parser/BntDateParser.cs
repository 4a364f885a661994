/*
 * Parses one date written "(DoW,D-M-Y)" into a BacDate. Each field may be "?", stored as -1 before
 * the byte casts. Range violations are thrown as ArgumentException and turned into the error text
 * by the catch. int.Parse overflow on long digit runs lands in the same catch.
 */
using System.Text.RegularExpressions;

using DrasaNo;
namespace DalmeVio.Parser
{
    using global::System;

    public static class BntDateParser
    {
        /// <summary>
        /// Not anchored, so the first date-shaped text anywhere in expr is used.
        /// </summary>
        private static readonly Regex pattern = new Regex("\\((\\?|\\d+|[A-Za-z]+),(\\?|\\d+)-(\\?|\\d+|[A-Z a-z]+)-(\\?|\\d+)\\)");

        public static bool TryParse(string expr, out BacDate value, out string err)
        {
            value = null;
            err = string.Empty;

            Match m = pattern.Match(expr);
            if (!m.Success && m.Groups.Count != 4)
            {
                err = string.Format("Expression {0} is not a valid date", expr);
                return false;
            }

            try
            {
                string g = m.Groups[1].Value;
                int dayOfWeek = ValidNames.GetIndex(ValidNames.DayOfWeek, g);
                if (dayOfWeek != -1)
                {
                    // Weekday must be 1 to 7 unless it is -1.
                    if (dayOfWeek < 1 || dayOfWeek > 7)
                    {
                        throw new ArgumentException("Day of week must be between 1 and 7 or ?");
                    }
                }

                g = m.Groups[2].Value;
                int day = int.Parse(g == "?" ? "-1" : g);
                if (day != -1)
                {
                    // Day must be 1 to 34 unless it is -1.
                    if (day < 1 || day > 34)
                    {
                        throw new ArgumentException("Day must be between 1 and 34 or ?");
                    }
                }

                g = m.Groups[3].Value;
                int month = ValidNames.GetIndex(ValidNames.Month, g);
                if (month != -1)
                {
                    if (month < 1 || month > 14)
                    {
                        throw new ArgumentException("Month must be between 1 and 14 or ?");
                    }
                }

                g = m.Groups[4].Value;
                int year = int.Parse(g == "?" ? "-1" : g);
                if (year != -1)
                {
                    // The range 1900 to 2154 maps to 0 to 254 after the offset below.
                    if (year < 1900 || year > 2154)
                    {
                        throw new ArgumentException("Year must be between 1900 and 2154 or ?");
                    }
                }

                if (year != -1)
                {
                    // Example: 2024 becomes 124.
                    year -= 1900;
                }

                // A "?" field reaches these casts as -1, which becomes 255 in the default
                // unchecked context.
                value = new BacDate((byte)year, (byte)month, (byte)day, (byte)dayOfWeek);
                return true;
            }
            catch (Exception e)
            {
                err = e.Message;
            }

            return false;
        }
    }
}
