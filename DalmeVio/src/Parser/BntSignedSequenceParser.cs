/*
 * Parses a comma-separated list of signed integers, optionally wrapped in parentheses, such as
 * "(1, -2, 3)", into an int array.
 */
using System;
using System.Text.RegularExpressions;

namespace DalmeVio.Parser {
  public class BntSignedSequenceParser {
    private static readonly Regex splitter = new Regex(@"\s*,\s*");

    public static bool TryParse(string expr, out int[] result, out string err) {
      err = string.Empty;

      string cleanText = SolviNor.Utils.RemoveOuterParenthesis(expr).Trim();
      // Input that is empty or only whitespace after stripping the parentheses counts as a valid
      // empty sequence.
      if (cleanText == string.Empty) {
        result = new int[0];
        return true;
      }

      string[] array = splitter.Split(cleanText);
      result = new int[array.Length];

      for (var i = 0; i < array.Length; i++) {
        int n;
        if (!int.TryParse(array[i].Trim(), out n)) {
          err = "Sequence contains invalid values";
          // Any bad item, as in "1,,2", discards the whole array.
          result = null;
          return false;
        }

        result[i] = n;
      }

      return true;
    }
  }
}
