/*
 * Reads a B3 device-object-property reference of the form
 * ((objtype,objid),prop[,index][,(devtype,devid)]) into a BntDevObjPropRef. IsValid only tests the
 * shape after removing whitespace. TryParse matches the same pattern and converts each group,
 * looking object and property names up in the BACnet maps when they are not numbers. It reports
 * failures through err instead of throwing. An empty "()" is rejected by both methods.
 */
using System.Text.RegularExpressions;

using DalmeVio.Parser.BacTypes;
using SolviNor;

namespace DalmeVio.Parser
{
    /// <summary>
    /// BntDevObjPropParser
    /// from B3 expression to "Device Object Property" BACnet structure 
    /// </summary>
    public static class BntDevObjPropParser
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BntDevObjPropParser));
        /// <summary>
        /// Groups are: 1 object type, 2 object instance, 3 property, 4 optional array index, and 5
        /// and 6 the optional device type and instance, which appear together or not at all. Names
        /// allow letters, underscores and hyphens, and matching ignores case.
        /// </summary>
        static readonly Regex pattern = new Regex(@"\(\(([a-z_-]+|\d+),(\d+)\),([a-z_-]+|\d+)(?:,(\d+))?(?:,\(([a-z_-]+|\d+),(\d+)\))?\)", RegexOptions.IgnoreCase);  // Cleaning B3 expression with RegEx
        static readonly Regex patternClean = new Regex(@"\s+");  // Cleaning space

        public static bool IsValid(string expr)
        {
            // "( (  (  inputs  , 2)  ,  150  ,  2)  )"
            // "( ((15,555), 85,44)  )"
            expr = patternClean.Replace(expr, string.Empty);  // cleaning space and cr
            if (expr == "()")
            {
                return false;
            }

            Match m = pattern.Match(expr);
            return m.Success;
        }

        public static bool TryParse(string expr, out BntDevObjPropRef result, out string err)
        {
            err = string.Empty;
            result = null;
            uint? propIdx = null;
            uint? deviceId = null;
            expr = SolviNor.Utils.CleanSpaces(expr);

            // An empty reference "()" returns false with err still empty, while a malformed one
            // sets err below.
            if (patternClean.Replace(expr, string.Empty) == "()")
            {
                return false;
            }

            Match m = pattern.Match(expr);  // matching with RegEx
            if (!m.Success)
            {
                err = string.Format("Invalid expression {0}", expr);
                return false;
            }

            // RegEx positions "((%s, %s), %s, %s)"
            // ((12,34),props,arrayidx,(devtype,devid))
            try
            {
                //extraction of objtype
                uint objtype;
                // A numeric type is used as is; otherwise the lower-cased name is looked up, and a
                // lookup that raises KeyNotFoundException ends in the catch below with err set.
                if (!uint.TryParse(m.Groups[1].Value, out objtype))
                {
                    objtype = BACnetObjectMap.LongName2Id[m.Groups[1].Value.ToLower()];
                }

                //extraction of objid
                uint objid;
                // The pattern already allows only digits here, so this fails only on a value above
                // uint.MaxValue, such as 4294967296.
                if (!uint.TryParse(m.Groups[2].Value, out objid))
                {
                    err = string.Format("Parsing {0} failed", expr);
                    return false;
                }

                //extraction of propid
                uint propid;
                if (!uint.TryParse(m.Groups[3].Value, out propid))
                {
                    propid = BACnetPropertyMap.LongName2Id[m.Groups[3].Value.ToLower()];
                }

                //extraction of propidx
                if (m.Groups[4].Success)
                {
                    // The array index is optional; when its group is absent, propIdx stays null
                    // rather than 0.
                    uint idx;
                    if (!uint.TryParse(m.Groups[4].Value, out idx))
                    {
                        err = string.Format("Parsing {0} failed", expr);
                        return false;
                    }
                    propIdx = idx;
                }

                //opt  extraction of devtype
                uint devtype;
                if (m.Groups[5].Success)
                {
                    if (!uint.TryParse(m.Groups[5].Value, out devtype))
                    {
                        devtype = BACnetObjectMap.LongName2Id[m.Groups[5].Value.ToLower()];
                    }

                    // Only the device object type is accepted for the referenced device, whether
                    // it is given as a number or as a name.
                    if (devtype != (uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_DEVICE)
                    {
                        err = string.Format("Parsing {0} failed (must be device)", expr);
                        return false;
                    }
                }

                //opt extraction of devid
                if (m.Groups[6].Success)
                {
                    uint devid;
                    if (!uint.TryParse(m.Groups[6].Value, out devid))
                    {
                        err = string.Format("Parsing {0} failed", expr);
                        return false;
                    }
                    deviceId = devid;
                }

                // Example: "((0,3),85)" yields object type 0, instance 3, property 85, and a null
                // index and device id.
                result = new BntDevObjPropRef(objtype, objid, propid, propIdx, deviceId);
            }
            catch (System.Collections.Generic.KeyNotFoundException ex)
            {
                err = string.Format("Parsing {0} failed {1}", expr, ex.Message);
                return false;
            }

            return true;
        }
    }
}
