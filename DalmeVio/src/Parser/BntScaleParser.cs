/*
 * Parses a scale value, written either as a bare number or as a tagged value like "[4] 1.5", into
 * a BacScaleEntry that holds either an integer or a real. A plain integer is tried first and then
 * a float; only when both fail is the tagged form matched, where tags 0 and 4 give a real and tags
 * 1 and 3 give an integer.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using DrasaNo.BACEncoder;

namespace DalmeVio.Parser {
  public class BntScaleParser {
    private static readonly Regex pattern = new Regex(@"\[\s*(\d+)\s*\]\s*(.+)");

    public static bool TryParse(string expr, out BacScaleEntry result, out string err)
    {
      result = new BacScaleEntry();
      err = string.Empty;

      float f;
      int i;
      bool Success = false;
      // Choice starts as integer and switches to real once int parsing fails, so a bare "2.5" ends
      // up with c_real_value.
      result.Choice = BacScaleEntry.choice.c_int_value;

      if (int.TryParse(expr, out i)) {
        result.IntValue = i;
        Success = true;
      } else {
        result.Choice = BacScaleEntry.choice.c_real_value;
        if (float.TryParse(expr, out f)) {
          result.FloatValue = f;
          Success = true;
        }
      }

      if (Success) {
        return true;
      }

      // The regex is unanchored, so text before the bracket is ignored; "x [1] 7" still matches
      // with tag 1 and value "7".
      Match match = pattern.Match(expr);
      if (!match.Success || !match.Groups[1].Success || !match.Groups[2].Success) {
        err = string.Format("Invalid tagged expression in {0}", expr);
        return false;
      }

      int tag;
      if (!int.TryParse(match.Groups[1].Value, out tag)) {
        // A tag too large for int becomes -1, and the set check below then rejects it.
        tag = -1;
      }
      if (!(new int[] { 0, 1, 3, 4 }).Contains(tag)) {
        err = "Tag must be one of 0, 1, 3 or 4";
        return false;
      }

      string val = match.Groups[2].Value;
      if (string.IsNullOrWhiteSpace(val)) {
        err = "Invalid tagged value";
        return false;
      }

      switch (tag) {
        case 0:
        case 4:
          result.Choice = BacScaleEntry.choice.c_real_value;
          if (float.TryParse(val, out f)) {
            result.FloatValue = f;
            Success = true;
          }
          break;
        case 1:
        case 3:
          result.Choice = BacScaleEntry.choice.c_int_value;
          if (int.TryParse(val, out i)) {
            result.IntValue = i;
            Success = true;
          }
          break;
      }
      // A tag of 1 with the value "2.5" fails int parsing, so the method returns false with err
      // left empty.
      return Success;
    }
  }
}
