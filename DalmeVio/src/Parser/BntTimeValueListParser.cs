/*
 * Splits a list of parenthesised (time, value) pairs at commas that fall between ")" and "(", and
 * parses each pair with BntTimeValueParser.
 */
using System;
using System.Text.RegularExpressions;

using SolviNor;
using DrasaNo;

namespace DalmeVio.Parser {
  public class BntTimeValueListParser {
    private static readonly Regex splitter = new Regex(@"(?<=\))\s*,\s*(?=\()");

    public static bool TryParse(string expr, out BacTimeValue[] value, out string err, bool acceptWild) {
      value = new BacTimeValue[0];
      err = string.Empty;

      string[] TV_Array = splitter.Split(expr);

      if (TV_Array.Length == 0) {
        return false;
      }

      // A lone "()" means an empty list and succeeds.
      if (TV_Array.Length == 1 && TV_Array[0] == "()") {
        return true;
      }

      BacTimeValue[] temp = new BacTimeValue[TV_Array.Length];
      int index = 0;

      foreach (string item in TV_Array) {
        // When a pair fails, the method returns with value still the empty array.
        if (!BntTimeValueParser.TryParse(item, out temp[index++], out err, acceptWild))
          return false;
      }

      value = temp;
      return true;
    }
  }
}
