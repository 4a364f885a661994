/*
 * Parses a parenthesized list of calendar entries, each written "([op] body)". An op of 0 means a
 * single date, 1 a date range and 2 a month/week/weekday pattern. Parse builds one
 * BACnetCalendarEntry per entry. It turns "?" into -1 for numeric fields and converts weekday and
 * month text with ValidNames.GetIndex. TryParse calls Parse, then range-checks each entry's fields
 * for its type and fails if any entry is out of range.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    using global::System.Collections.Generic;

    using DrasaNo;

    public static class BntCalendarEntryListParser
    {
        /// <summary>
        /// Splits only at a comma between ")" and "([", so commas inside an entry body are kept.
        /// </summary>
        private static readonly Regex splitterEx = new Regex("(?<=\\)),(?=\\(\\[)");
        /// <summary>
        /// Captures the op digit 0 to 2 and the body after it; the second alternative matches a
        /// bare "()", which leaves op empty.
        /// </summary>
        private static readonly Regex cleanEx = new Regex("\\(\\[(?<op>[0-2]{1})\\]\\s*(?<rest>.*)\\)|\\(\\)");
        /// <summary>
        /// Date body "(DoW,D-M-Y)", where each field is "?" or digits, and the weekday and month
        /// may also be words.
        /// </summary>
        private static readonly Regex dateEx = new Regex("\\((?<DoW>\\?|\\d+|[A-Za-z]+),(?<D>\\?|\\d+)-(?<M>\\?|\\d+|[A-Z a-z]+)-(?<Y>\\?|\\d+)\\)");
        /// <summary>
        /// Two date bodies inside one more pair of parentheses: the start and end of the range.
        /// </summary>
        private static readonly Regex rangeEx = new Regex("\\(\\((?<DoW>\\?|\\d+|[A-Za-z]+),(?<D>\\?|\\d+)-(?<M>\\?|\\d+|[A-Z a-z]+)-(?<Y>\\?|\\d+)\\),\\((?<DoW2>\\?|\\d+|[A-Za-z]+),(?<D2>\\?|\\d+)-(?<M2>\\?|\\d+|[A-Z a-z]+)-(?<Y2>\\?|\\d+)\\)\\)");
        /// <summary>
        /// Week-n-day body written month, week of month, then weekday.
        /// </summary>
        private static readonly Regex weekdayEx = new Regex("\\((?<M>\\?|\\d+|[A-Z a-z]+)-(?<WoM>\\?|\\d+)-(?<DoW>\\?|\\d+|[A-Za-z]+)\\)");

        /// <summary>
        /// Returns null when the outer parentheses are missing or an entry does not have the
        /// "([op] body)" form. An entry whose body fails to match ends the parse early and returns
        /// the entries collected so far, so the bad entry is left out without an error.
        /// </summary>
        public static BACnetCalendarEntry[] Parse(string expr)
        {
            List<BACnetCalendarEntry> ret = new List<BACnetCalendarEntry>();

            // Exactly one character is removed from each end below, so both must be parentheses.
            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                return null;
            }

            string end = expr.Substring(1, expr.Length - 2);

            // "()" gives an empty array, not null.
            if (end.Length == 0)
            {
                return ret.ToArray();
            }

            foreach (var m in splitterEx.Split(end).Select(subExpr => cleanEx.Match(subExpr)))
            {
                if (!m.Success)
                {
                    return null;
                }

                // int.TryParse writes 0 when it fails, so an empty op from the "()" alternative is
                // handled as case 0.
                int type = -1;
                int.TryParse(m.Groups["op"].Value, out type);
                string end2 = m.Groups["rest"].Value;
                switch (type)
                {
                    case 0:
                        Match de = dateEx.Match(end2);
                        if (!de.Success && de.Groups.Count != 5)
                        {
                            return ret.ToArray();
                        }

                        // The captured weekday and month may be a number, a word or "?", and
                        // ValidNames.GetIndex converts them.
                        int dow = ValidNames.GetIndex(ValidNames.DayOfWeek, de.Groups["DoW"].Value);
                        int m2 = ValidNames.GetIndex(ValidNames.Month, de.Groups["M"].Value);

                        // Constructor order is day, month, year, weekday, which differs from the
                        // text order.
                        ret.Add(
                            new BACnetCalendarEntry(
                                int.Parse(de.Groups["D"].Value == "?" ? "-1" : de.Groups["D"].Value),
                                m2,
                                int.Parse(de.Groups["Y"].Value == "?" ? "-1" : de.Groups["Y"].Value),
                                dow));

                        break;
                    case 1:
                        Match rangeMatch = rangeEx.Match(end2);
                        if (!rangeMatch.Success && rangeMatch.Groups.Count != 9)
                        {
                            return ret.ToArray();
                        }

                        dow = ValidNames.GetIndex(ValidNames.DayOfWeek, rangeMatch.Groups["DoW"].Value);
                        m2 = ValidNames.GetIndex(ValidNames.Month, rangeMatch.Groups["M"].Value);
                        int dow2 = ValidNames.GetIndex(ValidNames.DayOfWeek, rangeMatch.Groups["DoW2"].Value);
                        int m3 = ValidNames.GetIndex(ValidNames.Month, rangeMatch.Groups["M2"].Value);

                        // Start date then end date, each as day, month, year, weekday.
                        ret.Add(
                            new BACnetCalendarEntry(
                                int.Parse(rangeMatch.Groups["D"].Value == "?" ? "-1" : rangeMatch.Groups["D"].Value),
                                m2,
                                int.Parse(rangeMatch.Groups["Y"].Value == "?" ? "-1" : rangeMatch.Groups["Y"].Value),
                                dow,
                                int.Parse(rangeMatch.Groups["D2"].Value == "?" ? "-1" : rangeMatch.Groups["D2"].Value),
                                m3,
                                int.Parse(rangeMatch.Groups["Y2"].Value == "?" ? "-1" : rangeMatch.Groups["Y2"].Value),
                                dow2));
                        break;
                    case 2:
                        Match wde = weekdayEx.Match(end2);
                        if (!wde.Success && wde.Groups.Count != 4)
                        {
                            return ret.ToArray();
                        }

                        dow = ValidNames.GetIndex(ValidNames.DayOfWeek, wde.Groups["DoW"].Value);
                        m2 = ValidNames.GetIndex(ValidNames.Month, wde.Groups["M"].Value);
                        // Constructor order is week of month, weekday, month, while the text gives
                        // month first.
                        ret.Add(new BACnetCalendarEntry(int.Parse(wde.Groups["WoM"].Value == "?" ? "-1" : wde.Groups["WoM"].Value), dow, m2));
                        break;
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Fails when Parse returns null or when any entry has a field out of range; -1 is accepted
        /// everywhere and means any value.
        /// </summary>
        public static bool TryParse(string expr, out BACnetCalendarEntry[] result, out string err)
        {
            err = string.Empty;
            int count = 0;
            result = Parse(expr);
            if (result == null)
            {
                err = "Date time expression is invalid";
                return false;
            }

            // count holds the number of entries with a field out of range for their type.
            foreach (var r in result)
            {
                switch (r.Entry)
                {
                    case BACnetCalendarEntry.EntryType.none:
                        continue;
                    case BACnetCalendarEntry.EntryType.date:
                        // Accepts weekday 0 to 7, day 0 to 32 and month 0 to 14; the year is not
                        // checked. For example, month 15 counts the entry as invalid.
                        if ((r.DayOfWeek == -1 || (r.DayOfWeek >= 0 && r.DayOfWeek <= 7))
                            && (r.Day == -1 || (r.Day >= 0 && r.Day <= 32))
                            && (r.Month == -1 || (r.Month >= 0 && r.Month <= 14)))
                        {
                            continue;
                        }

                        count++;
                        continue;
                    case BACnetCalendarEntry.EntryType.dateRange:
                        // Both ends of the range are checked against the same bounds, and neither
                        // year is checked.
                        if ((r.DayOfWeek == -1 || (r.DayOfWeek >= 0 && r.DayOfWeek <= 7))
                            && (r.Day == -1 || (r.Day >= 0 && r.Day <= 32))
                            && (r.Month == -1 || (r.Month >= 0 && r.Month <= 14))
                            && (r.DayOfWeek2 == -1 || (r.DayOfWeek2 >= 0 && r.DayOfWeek2 <= 7))
                            && (r.Day2 == -1 || (r.Day2 >= 0 && r.Day2 <= 32))
                            && (r.Month2 == -1 || (r.Month2 >= 0 && r.Month2 <= 14)))
                        {
                            continue;
                        }

                        count++;
                        continue;
                    case BACnetCalendarEntry.EntryType.weekNDay:
                        // Week of month must be 0 to 6 or -1.
                        if ((r.DayOfWeek == -1 || (r.DayOfWeek >= 0 && r.DayOfWeek <= 7))
                            && (r.Month == -1 || (r.Month >= 0 && r.Month <= 14))
                            && (r.WeekOfMonth == -1 || (r.WeekOfMonth >= 0 && r.WeekOfMonth <= 6)))
                        {
                            continue;
                        }

                        count++;
                        continue;
                    // Any other entry type counts as invalid.
                    default:
                        count++;
                        continue;
                }
            }

            if (count != 0)
            {
                err = "Date time expression is invalid";
            }

            // When false, result still holds the parsed entries.
            return count == 0;
        }
    }
}
