/*
 * Turns a B3 date-time expression, a parenthesised date part followed by a time part, into a
 * BACnetDateTime. IsValid checks only the outer shape. Parse re-checks that shape and pulls every
 * field out with one regex. TryParse adds range checks on the parsed fields. A "?" in any numeric
 * field becomes -1, which every range check accepts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    /// <summary>
    /// BntDateTimeParser
    /// from B3 expression to DateTime BACnet structure 
    /// </summary>
    public static class BntDateTimeParser
    {
        /// <summary>
        /// Splits at a comma that directly follows ")", so the commas inside the date part are left
        /// alone; "(Mon,01-Jan-97),12:30:00.00" splits into two parts.
        /// </summary>
        private static readonly Regex splitterEx = new Regex(@"(?<=\)),");
        /// <summary>
        /// The date part is (weekday,day-month-year), where weekday and month may be a number or a
        /// name; the time part h:m:s.c may carry its own parentheses.
        /// </summary>
        private static readonly Regex datetimeEx = new Regex(@"\((?<WD>\?|\d+|[A-Za-z]+),(?<D>\?|\d+)-(?<M>\?|\d+|[A-Z a-z]+)-(?<Y>\?|\d+)\),\(?(?<h>\?|\d+):(?<m>\?|\d+):(?<s>\?|\d+)\.(?<c>\?|\d+)\)\)?");

        public static bool IsValid(string expr)
        {
            // (   (01-Jan-97,*:*:*.*  ),  (*:*:*.*)  ) - Usage: BNT_Parse_DateTime
            expr = SolviNor.Utils.CleanSpaces(expr);
            if (expr.StartsWith("(") && expr.EndsWith(")"))
            {
                // The outer parentheses are stripped first, so only the top-level comma after the
                // date part counts.
                string[] split_strings = splitterEx.Split(expr.Substring(1, expr.Length - 2));
                return split_strings.Length == 2;
            }

            return false;
        }

        public static BACnetDateTime Parse(string expr)
        {
            if (!IsValid(expr))
            {
                return null;
            }

            Match m = datetimeEx.Match(SolviNor.Utils.CleanSpaces(expr));
            if (!m.Success)
            {
                return null;
            }

            // Weekday and month may be names, so they go through ValidNames instead of int.Parse.
            var wd = ValidNames.GetIndex(ValidNames.DayOfWeek, m.Groups["WD"].Value);
            var M = ValidNames.GetIndex(ValidNames.Month, m.Groups["M"].Value);
            // For "((Mon,01-Jan-97),12:30:00.00)" this gives hour 12, minute 30, second 0,
            // hundredth 0, day 1 and year 97; a "?" in a field is passed on as -1.
            return new BACnetDateTime(int.Parse(m.Groups["h"].Value == "?" ? "-1" : m.Groups["h"].Value),
                                      int.Parse(m.Groups["m"].Value == "?" ? "-1" : m.Groups["m"].Value),
                                      int.Parse(m.Groups["s"].Value == "?" ? "-1" : m.Groups["s"].Value),
                                      int.Parse(m.Groups["c"].Value == "?" ? "-1" : m.Groups["c"].Value),
                                      wd,
                                      int.Parse(m.Groups["D"].Value == "?" ? "-1" : m.Groups["D"].Value),
                                      M,
                                      int.Parse(m.Groups["Y"].Value == "?" ? "-1" : m.Groups["Y"].Value));
        }

        public static bool TryParse(string expr, out BACnetDateTime result, out string err)
        {
            err = string.Empty;
            result = Parse(expr);

            if (result == null)
            {
                err = "Date time expression is invalid";
                return false;
            }

            // Each field may be -1 (unspecified) or lie in its range; day runs up to 34 and month
            // up to 14, and the year is not checked.
            bool isValid = ((result.Hour == -1 || (result.Hour >= 0 && result.Hour <= 23))
                         && (result.Minute == -1 || (result.Minute >= 0 && result.Minute <= 59))
                         && (result.Second == -1 || (result.Second >= 0 && result.Second <= 59))
                         && (result.Hundredth == -1 || (result.Hundredth >= 0 && result.Hundredth <= 99))
                         && (result.DayOfWeek == -1 || (result.DayOfWeek >= 1 && result.DayOfWeek <= 7))
                         && (result.Day == -1 || (result.Day >= 1 && result.Day <= 34))
                         && (result.Month == -1 || (result.Month >= 1 && result.Month <= 14)));

            if (!isValid)
            {
                err = "Date time expression is invalid";
            }

            return isValid;
        }
    }
}
