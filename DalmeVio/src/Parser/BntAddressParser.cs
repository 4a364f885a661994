/*
 * Parses a BACnet-style address text "(network,hex)" into a BacAddressEntry. The entry holds a
 * 16-bit network number and the bytes decoded from the hex part. IsValid checks the text only
 * against the regex, while Parse also enforces the network range.
 */
using System.Text.RegularExpressions;

using log4net;

using SolviNor;

namespace DalmeVio.Parser
{
    using global::System;

    using DrasaNo;
    using DrasaNo.BACEncoder;

    public class BntAddressParser
    {
        /// <summary>
        /// Example: "(5,0A1B)" gives group 1 "5" and group 2 "0A1B". The hex part is optional, x
        /// and X are allowed in it, and one or two closing parentheses are accepted.
        /// </summary>
        private static readonly Regex patternEx = new Regex("^\\((\\d+),([0-9A-Fa-fxX]+)?\\){1,2}$");

        private static ILog log = LogManager.GetLogger(typeof(BntAddressParser));

        /// <summary>
        /// Can accept text that Parse rejects, such as a network number above 65535.
        /// </summary>
        public static bool IsValid(string expr)
        {
            string cleanExpr = SolviNor.Utils.CleanSpaces(expr);
            if (cleanExpr == null)
            {
                return false;
            }

            if (cleanExpr == string.Empty || cleanExpr == "()")
            {
                return false;
            }

            Match patternExea = patternEx.Match(cleanExpr);
            return patternExea.Success;
        }

        /// <summary>
        /// Returns null instead of throwing when the cleaned text is null, empty, "()", does not
        /// match, or has an out-of-range network.
        /// </summary>
        public static BacAddressEntry Parse(string expr)
        {
            string cleanExpr = SolviNor.Utils.CleanSpaces(expr);
            if (cleanExpr == null)
            {
                return null;
            }

            if (cleanExpr == string.Empty || cleanExpr == "()")
            {
                return null;
            }

            Match patternExea = patternEx.Match(cleanExpr);
            if (!patternExea.Success || patternExea.Groups.Count != 3)
            {
                return null;
            }

            // A network number above 65535 is accepted by the regex, so it is rejected here.
            ushort network;
            if (!ushort.TryParse(patternExea.Groups[1].Value, out network))
            {
                return null;
            }

            return new BacAddressEntry(
                network,
                DalmeVio.Utils.StringToByteArray(patternExea.Groups[2].Value));
        }

        /// <summary>
        /// Wraps Parse; the message is the same whichever check failed.
        /// </summary>
        public static bool TryParse(string expr, out BacAddressEntry result, out string err)
        {
            err = string.Empty;
            result = Parse(expr);
            if (result == null)
            {
                err = "Destination expression is invalid";
                return false;
            }

            return true;
        }
    }
}
