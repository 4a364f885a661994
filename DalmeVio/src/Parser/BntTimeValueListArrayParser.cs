/*
 * Parses an array of time-value lists into a jagged BacTimeValue array, passing each list to
 * BntTimeValueListParser.
 */
using System;
using System.Text.RegularExpressions;

using SolviNor;
using DrasaNo;

namespace DalmeVio.Parser {
  public class BntTimeValueListArrayParser {

    private static readonly Regex splitter = new Regex(@"(?<=\)\))\s*,\s*(?=\(\()");
    private static readonly Regex clean = new Regex(@"\(\s*\)");

    public static bool TryParse(string expr, out BacTimeValue[][] value, out string err, bool acceptWild) {
      err = string.Empty;
      
      // Empty "()" lists, including ones with spaces inside, become "(())" so they still start
      // with "((" and end with "))", as the splitter expects.
      string s1 = clean.Replace(expr, "(())");
      string[] SPV_Array = splitter.Split(SolviNor.Utils.RemoveOuterParenthesis(s1));
      value = new BacTimeValue[SPV_Array.Length][];

      int index = 0;
      BacTimeValue[] result;

      foreach (string item in SPV_Array) {
        if (!BntTimeValueListParser.TryParse(SolviNor.Utils.RemoveOuterParenthesis(item),
            out result, out err, acceptWild)) {
          
          // Any failing list discards all earlier results.
          value = new BacTimeValue[0][];
          return false;
        }
        value[index++] = result;
      }
      return true;
    }
  }
}
