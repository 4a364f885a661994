/*
 * Parses one object reference "((type,inst))", optionally followed by ",(devtype,devinst)", into a
 * BntDevObjRef. Type fields may be digits or names, and names are looked up lowercase in
 * BACnetObjectMap.LongName2Id. The device pair's type must resolve to 8, and its instance becomes
 * the device id. An unknown name ends in the KeyNotFoundException handler.
 */
using System.Text.RegularExpressions;

using log4net;

using SolviNor;

using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    using global::System;
    using global::System.Collections.Generic;

    public static class BntDevObjParser
    {
        private static ILog log;

        private static readonly Regex pattern;

        private static readonly Regex patternClean;
        /// <summary>
        /// Initializes the logger and both regexes before any method of the class runs.
        /// </summary>
        static BntDevObjParser()
        {
            log = LogManager.GetLogger(typeof(BntDevObjParser));
            // Groups 1 and 2 hold the object type and instance, and optional groups 3 and 4 hold
            // the device pair. The match is case-insensitive and not anchored.
            pattern =
                new Regex(
                    "\\(\\(([a-z_-]+|\\d+),(\\d+)\\)(?:,\\(([a-z_-]+|\\d+),(\\d+)\\))?\\)",
                    RegexOptions.IgnoreCase);
            patternClean = new Regex("\\s+");
        }
        public static bool IsValid(string expr)
        {
            // Rejects "()" even when it is padded with whitespace, then requires the pattern to
            // match somewhere in expr.
            return patternClean.Replace(expr, string.Empty) != "()" && pattern.IsMatch(expr);
        }

        public static bool TryParse(string expr, out BntDevObjRef result, out string err)
        {
            err = string.Empty;
            result = null;
            uint? deviceId = null;

            expr = SolviNor.Utils.CleanSpaces(expr);
            // An empty "()" gives false with an empty err.
            if (patternClean.Replace(expr, string.Empty) == "()")
            {
                return false;
            }

            Match patternExea = pattern.Match(expr);
            if (!patternExea.Success)
            {
                err = string.Format("Inavalid expression {0}", expr);
                return false;
            }

            try
            {
                uint objId;
                if (!uint.TryParse(patternExea.Groups[1].Value, out objId))
                {
                    // A name not found in the map throws KeyNotFoundException, which the catch
                    // below turns into err.
                    objId = BACnetObjectMap.LongName2Id[patternExea.Groups[1].Value.ToLower()];
                }

                uint objInst;
                // Group 2 is all digits, so this fails only when the number does not fit in a
                // uint.
                if (!uint.TryParse(patternExea.Groups[2].Value, out objInst))
                {
                    err = string.Format("Parsing {0} failed", expr);
                    return false;
                }

                if (patternExea.Groups[3].Success)
                {
                    uint devId;
                    if (!uint.TryParse(patternExea.Groups[3].Value, out devId))
                    {
                        devId = BACnetObjectMap.LongName2Id[patternExea.Groups[3].Value.ToLower()];
                    }

                    // The device pair's type must resolve to 8, whether written as a number or as
                    // a name.
                    if (devId != 8u)
                    {
                        err = string.Format("Parsing {0} failed (must be device)", expr);
                        return false;
                    }
                }

                if (patternExea.Groups[4].Success)
                {
                    uint devInst;
                    if (!uint.TryParse(patternExea.Groups[4].Value, out devInst))
                    {
                        err = string.Format("Parsing {0} failed", expr);
                        return false;
                    }

                    // deviceId stays null when no device pair is given.
                    deviceId = devInst;
                }

                result = new BntDevObjRef(objId, objInst, deviceId);
            }
            catch (KeyNotFoundException e)
            {
                err = string.Format("Parsing {0} failed {1}", expr, e.Message);
                return false;
            }

            return true;
        }
    }
}
