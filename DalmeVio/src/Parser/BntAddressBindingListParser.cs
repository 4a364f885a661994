/*
 * Turns a list of address bindings such as "((device,12),(5,0A1B)),((device,13),(6,))" into
 * BACnetAddressBinding records. IsValid only checks the shape of the text. Parse builds the array,
 * or returns null when the text or a number is bad. TryParse wraps Parse and also requires every
 * binding's object name to be "device".
 */
using System.Linq;
using System.Text.RegularExpressions;

using log4net;

using SolviNor;
using DrasaNo;
namespace DalmeVio.Parser
{
    using global::System;

    public class BntAddressBindingListParser
    {
        /// <summary>
        /// Splits at a comma between "))" and "((", one binding per piece.
        /// </summary>
        private static readonly Regex splitterEx = new Regex("(?<=\\){2}),(?=\\({2})");
        /// <summary>
        /// A binding looks like "((name,id),(net,mac))"; the groups are 1 name, 2 device id, 3
        /// network and 4 optional MAC.
        /// </summary>
        private static readonly Regex patternEx = new Regex("^\\({1,2}([^,]+),(\\d+)\\),\\((\\d+),([0-9A-Fa-fxX]+)?\\){1,2}$");

        private static ILog log = LogManager.GetLogger(typeof(BntAddressBindingListParser));

        /// <summary>
        /// Empty text, "()", or a list whose contents are empty counts as valid: an empty binding
        /// list.
        /// </summary>
        public static bool IsValid(string expr)
        {
            string cleanExpr = SolviNor.Utils.CleanSpaces(expr);

            // A null result from CleanSpaces makes the text invalid.
            if (cleanExpr == null)
            {
                return false;
            }

            if (cleanExpr == string.Empty || cleanExpr == "()")
            {
                return true;
            }

            cleanExpr = SolviNor.Utils.RemoveOuterParenthesis(cleanExpr);
            string[] matches = splitterEx.Split(cleanExpr);
            // Splitting an empty string gives one empty piece, so a list whose contents are empty
            // is accepted here.
            if (matches.Length == 1 && matches[0] == string.Empty)
            {
                return true;
            }

            if (matches.Length > 0)
            {
                // Every piece must match patternEx in full, so one bad binding makes the whole
                // list invalid.
                bool ret = matches.Select(s => patternEx.Match(s)).All(m => m.Success && m.Groups.Count == 5);
                return ret;
            }

            return false;
        }

        /// <summary>
        /// Returns an empty array for empty text, "()" or "(())", and returns null as soon as any
        /// piece fails.
        /// </summary>
        public static BACnetAddressBinding[] Parse(string expr)
        {
            string cleanExpr = SolviNor.Utils.CleanSpaces(expr);

            if (cleanExpr == null)
            {
                return null;
            }

            // IsValid does not list "(())", but its emptied contents already give an empty piece,
            // so both accept it.
            if (cleanExpr == string.Empty || cleanExpr == "()" || cleanExpr == "(())")
            {
                return new BACnetAddressBinding[0];
            }

            cleanExpr = SolviNor.Utils.RemoveOuterParenthesis(cleanExpr);
            string[] matches = splitterEx.Split(cleanExpr);

            // The array has one slot per split piece, and a failing piece returns null rather than
            // a partly filled array.
            BACnetAddressBinding[] ret = new BACnetAddressBinding[matches.Length];
            int i = 0;
            foreach (string s in matches)
            {
                Match patternExea = patternEx.Match(s);
                if (!patternExea.Success || patternExea.Groups.Count != 5)
                {
                    return null;
                }

                ushort network;
                uint deviceId;
                // The regex limits the characters but not the size of the numbers, so the network
                // must fit a ushort and the device id a uint; for example, network "70000" returns
                // null.
                if (!ushort.TryParse(patternExea.Groups[3].Value, out network) || !uint.TryParse(patternExea.Groups[2].Value, out deviceId))
                {
                    return null;
                }

                // When the MAC is left out, as in "(5,)", group 4 is empty and that empty text is
                // passed to StringToByteArray.
                var b = new BACnetAddressBinding
                        {
                            DeviceName = patternExea.Groups[1].Value,
                            DeviceId = deviceId,
                            Mac = Utils.StringToByteArray(patternExea.Groups[4].Value),
                            Network = network
                        };
                ret[i++] = b;
            }

            return ret;
        }

        public static bool TryParse(string expr, out BACnetAddressBinding[] result, out string err)
        {
            err = string.Empty;
            // A null from Parse means a shape or number failure, while an empty array means
            // success with no bindings.
            result = Parse(expr);
            if (result == null)
            {
                err = "Destination expression is invalid";
                return false;
            }

            if (result.Length == 0)
            {
                return true;
            }

            // Every binding must name its object "device", compared without regard to case.
            bool r = result.Select(s => s.DeviceName.ToLower() == "device").All(x => x);

            if (!r)
            {
                err = "Object must by device";
            }

            return r;
        }
    }
}
