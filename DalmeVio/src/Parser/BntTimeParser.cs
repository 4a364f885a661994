/*
 * Parses a time written "h:m:s.hh" into a BacTime, where any field may be "?" when acceptWild is
 * true. Spaces are removed first, and then each field is range-checked. An out-of-range value
 * throws an ArgumentException that the catch turns into err, so the method returns false instead
 * of throwing.
 */
using System;
using System.Text.RegularExpressions;

using SolviNor;
using DrasaNo;

namespace DalmeVio.Parser {
  public static class BntTimeParser {
    /// <summary>
    /// Unanchored and with no limit on digit count, so "25:00:00.00" matches and is rejected only
    /// by the range checks.
    /// </summary>
    private static readonly Regex pattern = new Regex(@"(\?|\d+):(\?|\d+):(\?|\d+)\.(\?|\d+)");

    public static bool TryParse(string expr, out BacTime value, out string err, bool acceptWild)
    {
      value = null;
      err = string.Empty;

      Match match = pattern.Match(SolviNor.Utils.CleanSpaces(expr));
      if (match.Success) {
        try {
          string s;

          s = match.Groups[1].Value;
          // A "?" becomes -1, which passes only when wildcards are accepted; the byte cast then
          // stores it as 255, so "?:30:00.0" gives hour 255.
          int iHour = Int32.Parse(s != "?" ? s : "-1");
          if (iHour != -1 || !acceptWild) {
            if (iHour < 0 || iHour > 23) {
              throw new ArgumentException(
              string.Format("Hours must be between 0 and 24{0}", acceptWild ? " or ?" : ""));
            }
          }
    
          s = match.Groups[2].Value;
          int iMinute = Int32.Parse(s != "?" ? s : "-1");
          if (iMinute != -1 || !acceptWild) {
            if (iMinute < 0 || iMinute > 59) {
              throw new ArgumentException(
                   string.Format("Minutes must be between 0 and 59{0}", acceptWild ? " or ?" : ""));
            }
          }

          s = match.Groups[3].Value;
          int iSecond = Int32.Parse(s != "?" ? s : "-1");
          if (iSecond != -1 || !acceptWild) {
            if (iSecond < 0 || iSecond > 59) {
              throw new ArgumentException(
                  string.Format("Seconds must be between 0 and 59{0}", acceptWild ? " or ?" : ""));
            }
          }

          s = match.Groups[4].Value;
          int iHundreth = Int32.Parse(s != "?" ? s : "-1");
          if (iHundreth != -1 || !acceptWild) {
            if (iHundreth < 0 || iHundreth > 99) {
              throw new ArgumentException(
                   string.Format("Hundreths must be between 0 and 99{0}", acceptWild ? " or ?" : ""));
            }
          }

          value = new BacTime((byte)iHour, (byte)iMinute, (byte)iSecond, (byte)iHundreth);
          return true;
        }
        catch (Exception x) {
          err = x.Message;
        }
      } else {
        err = string.Format("Expression {0} is not a valid time", expr);
      }

      return false;
    }
  }
}
