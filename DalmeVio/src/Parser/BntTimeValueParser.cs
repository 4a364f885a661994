/*
 * Parses one "(time, tagged value)" pair into a BacTimeValue, reading the time with BntTimeParser
 * and the value with BntTaggedValueParser.
 */
using System;

using SolviNor;
using DrasaNo;

namespace DalmeVio.Parser {
  public class BntTimeValueParser {

    public static bool TryParse(string expr, out BacTimeValue value, out string err, bool acceptWild) {
      value = null;
      err = string.Empty;

      // The split is on every comma, so a value that contains a comma yields more than two parts
      // and is rejected.
      string[] params_ = SolviNor.Utils.RemoveOuterParenthesis(SolviNor.Utils.CleanSpaces(expr)).Split(',');
      if (params_.Length != 2) {
        err = "Invalid expression";
        return false;
      }

      BacTime time;
      // Whether the time accepts wildcards depends on acceptWild here.
      if (!BntTimeParser.TryParse(params_[0], out time, out err, acceptWild))
        return false;

      BacTaggedValue tag;
      if (!BntTaggedValueParser.TryParse(params_[1], out tag, out err))
        return false;

      value = new BacTimeValue(time, tag);
      return true;
    }
  }
}
