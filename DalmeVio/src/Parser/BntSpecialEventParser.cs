/*
 * Parses special-event lists into BacSpecialEventEntry objects. The array overload strips the
 * outer parentheses, splits between entries that begin with "([0]" or "([1]", and passes each to
 * the single-entry overload. Each entry reads "[tag] event, priority". With tag 0 the event's
 * first part is a calendar entry parsed by BntCalendarEntryListParser; with tag 1 it is a calendar
 * object reference parsed by BntObjectIdentifierParser. In both cases a time-value list parsed by
 * BntTimeValueListParser follows.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using DrasaNo;
using DrasaNo.BACEncoder;

using SolviNor;

using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser {
  public class BntSpecialEventParser {

    /// <summary>
    /// Splits only at a comma that follows ")" and comes before "([0]" or "([1]", so commas inside
    /// an entry are kept.
    /// </summary>
    private static readonly Regex splitter1 = new Regex(@"(?<=\))\s*,\s*(?=\(\[[0-1]{1}\])");
    /// <summary>
    /// Separates the period from the time-value list at a comma that is followed by "(((".
    /// </summary>
    private static readonly Regex splitter2 = new Regex(@"(?<=\))\s*,\s*(?=\(\(\()");
    /// <summary>
    /// Group 1 is the tag digit, group 2 the event text and group 3 the priority; because the
    /// middle group is greedy, the last comma is where the priority is split off.
    /// </summary>
    private static readonly Regex pattern = new Regex(@"^\[([0-1]{1})\]\s*(.*),\s*(\d+)$");

    public static bool TryParse(string expr, out BacSpecialEventEntry[] result, out string err, bool acceptWild)
    {
      err = string.Empty;
      result = new BacSpecialEventEntry[0];

      string cleanText = SolviNor.Utils.RemoveOuterParenthesis(expr).Trim();
      if (cleanText == string.Empty) {
        return true;
      }
      string[] e_SE = splitter1.Split(cleanText);

      int index = 0;
      BacSpecialEventEntry[] temp = new BacSpecialEventEntry[e_SE.Length];

      foreach (string item in e_SE) {
        // On the first failing entry the method returns with result still the empty array, not a
        // partial list.
        if (!BntSpecialEventParser.TryParse(item, out temp[index++], out err, acceptWild))
          return false;
      }
      result = temp;
      return true;
    }

    public static bool TryParse(string expr, out BacSpecialEventEntry result, out string err, bool acceptWild)
    {
      err = string.Empty;
      result = null;

      //Parse tag and predictive values
      string cleanText = SolviNor.Utils.RemoveOuterParenthesis(expr).Trim();
      if (cleanText == string.Empty) {
        err = "expression cannot be empty";
        return false;
      }

      Match match = pattern.Match(cleanText);
      if (!match.Success) {
        err = "invalid expression";
        return false;
      }

      BacSpecialEventEntry.EntryType type = BacSpecialEventEntry.EntryType.ET_calendar;
      int priority;

      try {
        if (int.Parse(match.Groups[1].Value) == 1)
          type = BacSpecialEventEntry.EntryType.ET_schedule;

        // Groups.Count - 1 is group 3, the priority; int.Parse throws on overflow, and the catch
        // below handles it.
        priority = int.Parse(match.Groups[match.Groups.Count - 1].Value);
      }
      catch (Exception) {
        err = "invalid values in expression";
        return false;
      }

      //Parse entry
      string event_text = match.Groups[2].Value;

      // Every "()" becomes "((()))", so that an empty time-value list still begins with the "((("
      // that splitter2 looks for.
      event_text = event_text.Replace("()", "((()))");

      string[] eventValue_Period = splitter2.Split(event_text);
      BacTimeValue[] list_time = new BacTimeValue[0];
      BacCalendarEntry pDateRangeCalendarEntry = null;
      // For calendar-type entries refObj stays {0, 0}, so the result gets a zero object type and a
      // zero instance.
      uint[] refObj = new uint[2];

      // Fewer than two parts means no list was found, and the method falls through to return false
      // with err empty.
      if (eventValue_Period.Length >= 2) {
        // prevents the stupid splitter from freaking out
        string cleanList = SolviNor.Utils.ReduceParenthesis(eventValue_Period[1]);
        // An empty reduced list is allowed and leaves list_time empty.
        if (cleanList.Length > 0 && !BntTimeValueListParser.TryParse(cleanList, out list_time, out err, acceptWild))
          return false;

        switch (type) {
        case BacSpecialEventEntry.EntryType.ET_calendar:
          // Wraps the period in parentheses again so it reads as a one-item calendar entry list;
          // only entries[0] is used.
          String cEntry = string.Format("({0})", eventValue_Period[0]);
          BACnetCalendarEntry[] entries;

          // If the calendar entry does not parse, the special event fails to parse.
          if (BntCalendarEntryListParser.TryParse(cEntry, out entries, out err))
            pDateRangeCalendarEntry = new BacCalendarEntry((int)entries[0].Entry, entries[0].Day, entries[0].Month, 
              entries[0].Year, entries[0].DayOfWeek, entries[0].Day2, entries[0].Month2, entries[0].Year2, 
              entries[0].DayOfWeek2, entries[0].WeekOfMonth);
          else
            return false;
          break;

        case BacSpecialEventEntry.EntryType.ET_schedule:
          if (!BntObjectIdentifierParser.TryParse(eventValue_Period[0], out refObj, out err))
            return false;

          // Tag 1 entries must reference a calendar object.
          if (refObj[0] != (uint)BacnetObjTypes.OT_CALENDAR) {
            err = "object must be a calendar reference";
            return false;
          }
          break;

        default:
          err = "invalid entry type";
          return false;
        }

        result = new BacSpecialEventEntry(type, priority, list_time, pDateRangeCalendarEntry, refObj[0], refObj[1]);
        return true;
      }

      return false;
    }
  }
}
