/*
 * Turns a tagged literal "[n] value" into a BacTaggedValue, with n limited to the TagType range
 * from TAG_NULL to TAG_OBJECT_ID. The tag decides how the value text is read. Numbers use
 * TryParse, while booleans and bit strings go through the PropertyValue helpers. Dates, times and
 * object identifiers use the sibling Bnt parsers, and character strings use BacString with the
 * static Charset. Each branch also picks the BacDataType stored with the result.
 */
using System;
using System.Text.RegularExpressions;

using SolviNor;
using DrasaNo;

namespace DalmeVio.Parser {
  public static class BntTaggedValueParser {
    private static readonly Regex pattern = new Regex(@"\[\s*(\d+)\s*\]\s*(.+)");
    /// <summary>
    /// Charset is public and static, so changing it affects every later character-string parse in
    /// the process.
    /// </summary>
    public static string Charset = "UTF8";

    public static bool TryParse(string expr, out BacTaggedValue value, out string err)
    {
      value = null;
      err = string.Empty;

      // The regex is unanchored, so text before the bracket is ignored and group 2 takes
      // everything after it.
      Match match = pattern.Match(expr);
      if (!match.Success || !match.Groups[1].Success || !match.Groups[2].Success) {
        err = string.Format("Invalid tagged expression in {0}", expr);
        return false;
      }

      int tag;
      // A tag too long for int becomes -1 and fails the range check below.
      if (!int.TryParse(match.Groups[1].Value, out tag)) {
        tag = -1;
      }
      // The upper bound is the numeric value of TAG_OBJECT_ID in TagType.
      if (tag < 0 || tag > (int)TagType.TAG_OBJECT_ID) {
        err = "Tag must be between 0 and 12";
        return false;
      }

      string val = match.Groups[2].Value;
      if (string.IsNullOrWhiteSpace(val)) {
        err = "Invalid tagged value";
        return false;
      }

      TagType tagType = (TagType)tag;
      object result = null;
      // For TAG_NULL the result stays null and dataType stays DATA_NULL.
      BacDataType dataType = BacDataType.DATA_NULL;

      switch (tagType) {
        case TagType.TAG_NULL:
          // The comparison is case-sensitive, so only "NULL" in capitals is accepted.
          if (val != "NULL") {
            err = "Tagged expression must be NULL";
            return false;
          }
          break;

        case TagType.TAG_BOOLEAN:
          bool? b = DalmeVio.BACnetProperties._utils.PropertyValue.getBool(val);
          if (b == null) {
            err = "Tagged expression is not a valid boolean";
            return false;
          }
          dataType = BacDataType.DATA_BOOL;
          result = b;
          break;

        case TagType.TAG_SIGNED:
          int i;
          if (!int.TryParse(val, out i)) {
            err = "Tagged expression is not a valid signed";
            return false;
          }
          dataType = BacDataType.DATA_INT;
          result = i;
          break;

        case TagType.TAG_UNSIGNED:
          uint u;
          if (!uint.TryParse(val, out u)) {
            err = "Tagged expression is not a valid unsigned";
            return false;
          }
          dataType = BacDataType.DATA_UINT;
          result = u;
          break;

        case TagType.TAG_REAL:
          float f;
          if (!float.TryParse(val, out f)) {
            err = "Tagged expression is not a valid real";
            return false;
          }

          dataType = BacDataType.DATA_FLOAT;
          result = f;
          break;

        case TagType.TAG_DOUBLE:
          double d;
          if (!double.TryParse(val, out d)) {
            err = "Tagged expression is not a valid double";
            return false;
          }

          dataType = BacDataType.DATA_DOUBLE;
          result = d;
          break;

        case TagType.TAG_OCTET_STRING:
          dataType = BacDataType.DATA_OCTETS;
          // Octet strings are not checked here before conversion.
          result = Utils.StringToByteArray(val);
          break;

        case TagType.TAG_CHARACTER_STRING:
          dataType = BacDataType.DATA_STRING;
          result = BacString.Create(BntTaggedValueParser.Charset, val, 0);
          break;

        case TagType.TAG_BIT_STRING:
          bool[] bools = DalmeVio.BACnetProperties._utils.PropertyValue.GetBoolArray(val);
          // A null or empty bit array is rejected, so a bit string needs at least one bit.
          if (bools == null || bools.Length == 0) {
            err = "Tagged expression is not a valid bit string";
            return false;
          }

          dataType = BacDataType.DATA_BITSTRING;
          result = bools;
          break;

        case TagType.TAG_ENUMERATED:
          uint du;
          // Numeric text is taken as it is. Otherwise, case-insensitively, "inactive", "direct"
          // and "normal" map to 0, and "active" and "reverse" map to 1; for example, "Active"
          // gives 1.
          if (!uint.TryParse(val, out du)) {
            switch (val.ToLower()) {
              case "inactive":
              case "direct":
              case "normal":
                du = 0;
                break;
              case "active":
              case "reverse":
                du = 1;
                break;
              default:
                err = "Tagged expression is not a valid enumerated";
                return false;
            }
          }
          dataType = BacDataType.DATA_ENUM;
          result = du;
          break;

        case TagType.TAG_DATE:
          BacDate d1;
          // The sibling parsers set err themselves, so their message is passed straight up.
          if (!BntDateParser.TryParse(val, out d1, out err))
            return false;
          dataType = BacDataType.DATA_DATE;
          result = d1;
          break;

        case TagType.TAG_TIME:
          BacTime t1;
          // Times inside a tagged value always allow "?" wildcards.
          if (!BntTimeParser.TryParse(val, out t1, out err, true))
            return false;
          dataType = BacDataType.DATA_TIME;
          result = t1;
          break;

        case TagType.TAG_OBJECT_ID:
          uint[] oid;
          if (!BntObjectIdentifierParser.TryParse(val, out oid, out err))
            return false;
          dataType = BacDataType.DATA_OID;
          result = oid;
          break;
      }

      value = new BacTaggedValue(tagType, result, dataType);
      return true;
    }
  }
}
