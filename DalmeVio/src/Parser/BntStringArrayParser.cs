/*
 * Parses a parenthesised, comma-separated list of double-quoted strings into a string array by
 * passing the text to a CSV reader. ParseEx does the work, while Parse, IsValid and TryParse wrap
 * it. A count of -1 accepts any length; any other count requires exactly that many items.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

using ElveRo.PG5.CSV;

namespace DalmeVio.Parser {
  public static class BntStringArrayParser {
    private static Regex splitterEx = new Regex("(?<=\")\\s*,\\s*(?=\")");

    public static bool IsValid(string expr, int count, bool notEmpty) {
      string[] result = ParseEx(expr, count, notEmpty);
      return count == -1 || result.Length == count;
    }

    public static string[] Parse(string expr, int count, bool notEmpty) {
      return ParseEx(expr, count, notEmpty);
    }

    public static bool TryParse(string expr, out string[] result, int count, out string err, bool notEmpty) {
      err = string.Empty;
      result = BntStringArrayParser.Parse(expr, count, notEmpty);
      if (count == -1 || result.Length == count) {
        return true;
      }
      err = string.Format("Expresssion {0} is not a valid list of {1} string", expr, count);
      return false;
    }

    public static string[] ParseEx(string expr, int count, bool notEmpty) {
      // Trim removes every leading and trailing parenthesis, not just one pair, so nested outer
      // parentheses are stripped as well.
      string cleanText = expr.Trim(new char[] { '(', ')' });

      //To avoid issues with whitespace between outer parenthesis.
      string cleanText2 = cleanText.Trim(new char[] { ' ', '\t' });

      if (cleanText2 == string.Empty) {
        // With count 3 and notEmpty false, "()" yields three empty strings; in every other case it
        // yields an empty array.
        if (count > 0 && !notEmpty)
          return Enumerable.Repeat<string>(string.Empty, count).ToArray();

        return new string[0];
      }

      using (MemoryStream mem = new MemoryStream()) {
        // The text goes through a MemoryStream so that CSVReader can read it as a stream; Position
        // is reset so reading starts at the beginning.
        StreamWriter writer = new StreamWriter(mem);
        writer.Write(cleanText2);
        writer.Flush();
        mem.Position = 0;

        using (StreamReader reader = new StreamReader(mem)) {
          CSVReader csvReader = new CSVReader(reader, ',', '"', false);
          // Get an array of quoted strings with all whitespace trimmed
          string[] result = csvReader.NextLine().Select(x => x.Trim(new char[] { ' ', '\t' })).ToArray();
          
          if (count == -1)
            return result;

          // No match, return empty
          else if (result.Length != count)
            return new string[0];
          
          return result;
        }
      }
    }
  }
}
