/*
 * Parses a section header that names an object, such as "12.AI 3" or "\"Dev\".AI \"Name\"", into a
 * BntObjectInfo. TryParse picks one of four regexes by whether the text starts or ends with a
 * double quote. Each regex fills a device number or name, an uppercased short type name, and an
 * object number or name. IsValid records success, and Parse returns null on failure. When the
 * device part is left out, IsServer is true.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using log4net;

namespace DalmeVio.Parser {
  /// <summary>
  /// Holds the result of a section parse; strings start empty and numbers start null, so a missing
  /// device part leaves both unset.
  /// </summary>
  public class BntObjectInfo {
    public BntObjectInfo() {
      this.IsValid = false;
      this.ObjInstanceName = string.Empty;
      this.DevInstanceName = string.Empty;
      this.ShortName = string.Empty;
    }

    public uint? DevInstanceNumber { get; set; }
    public string ShortName { get; set; }
    public uint? ObjInstanceNumber { get; set; }
    public string DevInstanceName { get; set; }
    public string ObjInstanceName { get; set; }
    public bool IsValid { get; set; }

    /// <summary>
    /// True when neither a device number nor a device name was given; for example, "AI 3" parses
    /// with no device.
    /// </summary>
    public bool IsServer { get { return this.DevInstanceNumber == null && string.IsNullOrEmpty(this.DevInstanceName); } }

    /// <summary>
    /// Renders "[12.AI 3]" for the numeric forms and "[Dev.AI Name]" for the named ones, leaving
    /// out the device prefix when it is absent; the quotes are not put back.
    /// </summary>
    public override string ToString() {
      StringBuilder sb = new StringBuilder();
      sb.Append('[');
      if (this.DevInstanceNumber != null) {
        sb.AppendFormat("{0}.", this.DevInstanceNumber.Value);
      } else if (this.DevInstanceName != string.Empty) {
        sb.AppendFormat("{0}.", this.DevInstanceName);
      }
      sb.AppendFormat("{0} ", this.ShortName);
      sb.Append(this.ObjInstanceNumber != null ? this.ObjInstanceNumber.Value.ToString() : this.ObjInstanceName);
      sb.Append(']');
      return sb.ToString();
    }
  }

  public static class BntSectionParser {
    private static ILog log = LogManager.GetLogger(typeof(BntSectionParser));

    /// <summary>
    /// Matches an optional numeric device with a dot, then a type of uppercase letters and hyphens,
    /// whitespace, and a numeric instance, anchored at both ends.
    /// </summary>
    private static readonly Regex simpleSection = new Regex(@"^(?:(\d+)\.)?([A-Z-]+)\s+(\d+)$", RegexOptions.None);
    /// <summary>
    /// namedSection1 to namedSection3 cover a quoted device name, a quoted object name, or both; in
    /// each, the device part stays optional.
    /// </summary>
    private static readonly Regex namedSection1 = new Regex("^\"(?:(.+)\"\\.)?([A-Z-]+)\\s+(\\d+)$", RegexOptions.None);
    private static readonly Regex namedSection2 = new Regex("^(?:(\\d+)\\.)?([A-Z-]+)\\s+\"(.+)\"$", RegexOptions.None);
    private static readonly Regex namedSection3 = new Regex("^\"(?:(.+)\"\\.)?([A-Z-]+)\\s+\"(.+)\"$", RegexOptions.None);

    public static bool TryParse(string section, out BntObjectInfo result) {
      result = new BntObjectInfo();
      // Routing looks only at the first and last characters, and text quoted at both ends goes to
      // namedSection3.
      if (!section.StartsWith("\"") && !section.EndsWith("\"")) {
        Match match = simpleSection.Match(section);
        if (match.Success) {
          uint num;
          if (match.Groups[1].Success) {
            // The group holds digits only, so TryParse fails only when the number overflows uint,
            // as in "4294967296.AI 1".
            if (!uint.TryParse(match.Groups[1].Value, out num)) {
              log.ErrorFormat("Invalid expression: {0} ", section);
              return false;
            }
            result.DevInstanceNumber = num;
          }
          result.ShortName = match.Groups[2].Value.ToUpperInvariant();
          if (!uint.TryParse(match.Groups[3].Value, out num)) {
            log.ErrorFormat("Invalid expression: {0} ", section);
            return false;
          }
          result.ObjInstanceNumber = num;
          result.IsValid = true;
        }
      } else if (section.StartsWith("\"") && !section.EndsWith("\"")) {
        Match match = namedSection1.Match(section);
        if (match.Success) {
          // When the optional device group does not take part, Value is an empty string, which
          // keeps IsServer true.
          result.DevInstanceName = match.Groups[1].Value;
          result.ShortName = match.Groups[2].Value.ToUpperInvariant();
          uint num;
          if (!uint.TryParse(match.Groups[3].Value, out num)) {
            log.ErrorFormat("Invalid expression: {0} ", section);
            return false;
          }
          result.ObjInstanceNumber = num;
          result.IsValid = true;
        }
      } else if (!section.StartsWith("\"") && section.EndsWith("\"")) {
        Match match = namedSection2.Match(section);
        if (match.Success) {
          if (match.Groups[1].Success) {
            uint num;
            if (!uint.TryParse(match.Groups[1].Value, out num)) {
              log.ErrorFormat("Invalid expression: {0} ", section);
              return false;
            }
            result.DevInstanceNumber = num;
          }
          result.ShortName = match.Groups[2].Value.ToUpperInvariant();
          result.ObjInstanceName = match.Groups[3].Value;
          result.IsValid = true;
        }
      } else {
        Match match = namedSection3.Match(section);
        if (match.Success) {
          result.DevInstanceName = match.Groups[1].Value;
          result.ShortName = match.Groups[2].Value.ToUpperInvariant();
          result.ObjInstanceName = match.Groups[3].Value;
          result.IsValid = true;
        }
      }

      // A regex that does not match leaves IsValid false and returns false without logging; only
      // numeric overflow is logged.
      return result.IsValid;
    }

    /// <summary>
    /// Returns null on failure instead of the partly filled result.
    /// </summary>
    public static BntObjectInfo Parse(string section) {
      BntObjectInfo result;
      return TryParse(section, out result) ? result : null;
    }
  }
}
