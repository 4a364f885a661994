/*
 * Parses a B3 list of exactly three time stamps into a three-element BACnetTimeStamp array. Each
 * entry is either "()" for an empty stamp or "([k]...)", where k is 0 for a time, 1 for a sequence
 * number and 2 for a date-time. IsValid only counts the top-level entries. Parse splits and
 * converts each entry, returning null on a shape it does not recognise, and TryParse then
 * range-checks every stamp by its Entry kind. A "?" in a time or date field becomes -1, meaning
 * unspecified.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    /// <summary>
    /// BntTimeStampArrayParser
    /// from B3 expression to Time Stamps array BACnet structure 
    /// </summary>
    public static class BntTimeStampArrayParser
    {
        /// <summary>
        /// Splits only at a comma lying between ")" and an entry start "([" or "()", so commas
        /// inside a date-time entry are kept; "([0]12:30:00.00),([1]5),()" gives three parts.
        /// </summary>
        private static readonly Regex splitterEx = new Regex(@"(?<=\)),(?=\((?:\[|\)))");
        /// <summary>
        /// The operator is one digit from 0 to 2, and rest is everything up to the entry's closing
        /// parenthesis.
        /// </summary>
        private static readonly Regex cleanEx = new Regex(@"\(\[(?<op>[0-2]{1})\]\s*(?<rest>.*)\)|\(\)");
        private static readonly Regex timeEx = new Regex(@"(?<h>\?|\d+):(?<m>\?|\d+):(?<s>\?|\d+)\.(?<c>\?|\d+)");
        private static readonly Regex seqEx = new Regex(@"(?<seq>\d+)");
        private static readonly Regex datetimeEx = new Regex(@"\((?<WD>\?|\d+|[A-Za-z]+),(?<D>\?|\d+)-(?<M>\?|\d+|[A-Z a-z]+)-(?<Y>\?|\d+)\),\(?(?<h>\?|\d+):(?<m>\?|\d+):(?<s>\?|\d+)\.(?<c>\?|\d+)\)\)?");

        public static bool IsValid(string expr)
        {
            // seguinc_cleaning_example=([0],   444  ), ( [1], 2), (   [2] (01-Jan-97,*:*:*.*))
            // seguinc_cleaning_example=((01-Jan-97,*:*:*.*),*:*:*.*),((01-Jan-97,*:*:*.*),*:*:*.*),((01-Jan-97,*:*:*.*),*:*:*.*)
            expr = SolviNor.Utils.CleanSpaces(expr);

            if (expr.StartsWith("(") && expr.EndsWith(")"))
            {
                // The outer parentheses are removed first, so only the commas that separate
                // entries are seen.
                string[] split_strings = splitterEx.Split(expr.Substring(1, expr.Length - 2));
                return split_strings.Length == 3;
            }

            return false;
        }

        public static BACnetTimeStamp[] Parse(string expr)
        {
            string[] split_strings = new string[] { };
            expr = SolviNor.Utils.CleanSpaces(expr);
            // When the outer parentheses are missing, nothing is split and the loop below is
            // skipped. An array of three nulls comes back, which TryParse then rejects.
            if (expr.StartsWith("(") && expr.EndsWith(")"))
            {
                split_strings = splitterEx.Split(expr.Substring(1, expr.Length - 2));
                if (split_strings.Length != 3)
                {
                    return null;
                }
            }

            var result = new BACnetTimeStamp[] { null, null, null };
            for (int j = 0; j < split_strings.Length; j++)
            {
                var fe = split_strings[j];
                Match m = cleanEx.Match(fe);
                if (!m.Success)
                {
                    return null;
                }

                // "()" fills the slot with an empty stamp, so the array keeps all three positions.
                if (m.Value == "()")
                {
                    result[j] = new BACnetTimeStamp(); //  Empty date time :in practice the control ignores it but by structure we need it
                }
                else
                {
                    int op = -1;
                    int.TryParse(m.Groups["op"].Value, out op);
                    string v = m.Groups["rest"].Value;
                    // For "([0]12:30:00.00)" op is 0 and v is "12:30:00.00", which gives hour 12,
                    // minute 30, second 0 and hundredth 0.
                    switch (op)
                    {
                        case 0: //time
                            m = timeEx.Match(v);
                            if (!m.Success && m.Groups.Count != 5)
                            {
                                return null;
                            }
                            result[j] = new BACnetTimeStamp
                                (int.Parse(m.Groups["h"].Value == "?" ? "-1" : m.Groups["h"].Value),
                                int.Parse(m.Groups["m"].Value == "?" ? "-1" : m.Groups["m"].Value),
                                int.Parse(m.Groups["s"].Value == "?" ? "-1" : m.Groups["s"].Value),
                                int.Parse(m.Groups["c"].Value == "?" ? "-1" : m.Groups["c"].Value));
                            break;
                        case 1: //sequence
                            m = seqEx.Match(v);
                            if (!m.Success && m.Groups.Count != 2)
                            {
                                return null;
                            }
                            // For "([1]5)" the first run of digits in the rest, 5, becomes the
                            // sequence number.
                            result[j] = new BACnetTimeStamp(int.Parse(m.Groups["seq"].Value));
                            break;
                        case 2: // datetime
                            // The date-time inside an entry takes the same form as in
                            // BntDateTimeParser: (weekday,day-month-year) followed by the time.
                            m = datetimeEx.Match(v);
                            if (!m.Success && m.Groups.Count != 9)
                            {
                                return null;
                            }

                            var wd = ValidNames.GetIndex(ValidNames.DayOfWeek, m.Groups["WD"].Value);
                            var M = ValidNames.GetIndex(ValidNames.Month, m.Groups["M"].Value);
                            result[j] = new BACnetTimeStamp(int.Parse(m.Groups["h"].Value == "?" ? "-1" : m.Groups["h"].Value),
                                int.Parse(m.Groups["m"].Value == "?" ? "-1" : m.Groups["m"].Value),
                                int.Parse(m.Groups["s"].Value == "?" ? "-1" : m.Groups["s"].Value),
                                int.Parse(m.Groups["c"].Value == "?" ? "-1" : m.Groups["c"].Value),
                                wd,
                                int.Parse(m.Groups["D"].Value == "?" ? "-1" : m.Groups["D"].Value),
                                M,
                                int.Parse(m.Groups["Y"].Value == "?" ? "-1" : m.Groups["Y"].Value));
                            break;
                        default:
                            return null;
                    }

                    if (!m.Success)
                    {
                        return null;
                    }
                }
            }

            return result;
        }

        public static bool TryParse(string expr, out BACnetTimeStamp[] result, out string err)
        {
            err = string.Empty;
            result = Parse(expr);

            // Parse may return null or, for input without outer parentheses, three nulls; both end
            // as invalid, the latter through the null count below.
            if ((result == null) || (result.Length != 3))
            {
                err = "Date time expression is invalid";
                return false;
            }

            //check the values
            int cnt = 0;
            foreach (var r in result)
            {
                // Every null slot counts as an error.
                if (r == null)
                {
                    cnt++;
                    continue;
                }

                switch (r.Entry)
                {
                    // An empty "()" stamp is never range-checked.
                    case BACnetTimeStamp.EntryType.none:
                        continue;
                    case BACnetTimeStamp.EntryType.sequence:
                        // Sequence numbers are allowed from 0 up to 65536 inclusive.
                        if (r.Sequence < 0 || r.Sequence > 65536)
                        {
                            cnt++;
                        }

                        continue;
                    case BACnetTimeStamp.EntryType.time:
                        if ((r.Hour != -1 && (r.Hour < 0 || r.Hour > 23))
                             || (r.Minute != -1 && (r.Minute < 0 || r.Minute > 59))
                             || (r.Second != -1 && (r.Second < 0 || r.Second > 59))
                             || (r.Hundredth != -1 && (r.Hundredth < 0 || r.Hundredth > 99)))
                        {
                            cnt++;
                        }

                        continue;
                    case BACnetTimeStamp.EntryType.dateTime:
                        // Only date-time stamps break out of the switch and reach the combined
                        // date and time checks below.
                        break;
                    default:
                        continue;
                }

                // These are the same limits as in BntDateTimeParser.TryParse: -1 for unspecified,
                // weekday 1-7, day 1-34, month 1-14 and time fields within a day; the year is not
                // checked.
                if ((r.Hour != -1 && (r.Hour < 0 || r.Hour > 23))
                     || (r.Minute != -1 && (r.Minute < 0 || r.Minute > 59))
                     || (r.Second != -1 && (r.Second < 0 || r.Second > 59))
                     || (r.Hundredth != -1 && (r.Hundredth < 0 || r.Hundredth > 99))
                     || (r.DayOfWeek != -1 && (r.DayOfWeek < 1 || r.DayOfWeek > 7))
                     || (r.Day != -1 && (r.Day < 1 || r.Day > 34))
                     || (r.Month != -1 && (r.Month < 1 || r.Month > 14)) 
                   )
                {
                    cnt++;
                }
            }

            if (cnt != 0)
            {
                err = "Date time expression is invalid";
            }

            // The list is valid only when no slot was null or out of range; otherwise err has been
            // set.
            return cnt == 0;
        }
    }
}
