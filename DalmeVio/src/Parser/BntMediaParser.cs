/*
 * Classifies a B3 expression by its media mapping: a $(type number[size]) address, a %(name) or
 * &(name) symbol, or neither. Parse first uses two loose presence regexes to decide whether any
 * mapping is there. It then tries the strict address pattern before the symbol pattern, and throws
 * BaCnetPropertyException when a marker is present but malformed. TryParse wraps Parse and turns
 * any exception into err.
 */
using System.Text.RegularExpressions;

using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.Parser
{
    /// <summary>
    /// BntMediaParser
    /// 
    /// Description: It audits medias and parse the medias among B3 expressions and server expressions
    /// </summary>
    public static class BntMediaParser
    {
        /// <summary>
        /// Enun structure for media mapping
        /// </summary>
        public enum mediaType
        {
            isNotMapped,
            isSymbol,
            isAddress
        }

        /// <summary>
        /// The address form is $( then one of R, C, T, F, I, O, TEXT or DB in any case, optional
        /// spaces, a decimal number and an optional [size], then ). For "$(R 100[4])" the type is
        /// "R", the value 100 and the size 4.
        /// </summary>
        private static readonly Regex mediaEx = new Regex(@".*\$\((?<mediatype>[RCTFIO]|TEXT|DB)\s*(?<mediavalue>\d+)\s*(\[(?<mediasize>\d+)\])*\)", RegexOptions.IgnoreCase);
        private static readonly Regex symbolEx = new Regex(@".*[%&]\((?<symbolvalue>[^)\s]+)\)");
        /// <summary>
        /// These two regexes only look for a marker followed later by ")", so they decide whether a
        /// mapping was attempted at all, not whether it is well formed.
        /// </summary>
        private static readonly Regex hasmediaEx = new Regex(@".*\$\(.*\)");
        private static readonly Regex hassymbolEx = new Regex(@".*[%&]\(.*\)");

        /// <summary>
        /// Parse the expressions B3 vs any media expression
        /// </summary>
        public static mediaType Parse(string expression, out string mediatype, out uint mediavalue, out uint mediasize, out string symbolvalue)
        {
            mediavalue = 0;
            mediasize = 0;
            mediatype = string.Empty;
            symbolvalue = string.Empty;

            if (!HasMedia(expression) && !HasSymbol(expression))
            {
                return mediaType.isNotMapped;
            }

            // The address pattern is tried before the symbol pattern, so an expression carrying
            // both markers is classified as an address.
            Match m = mediaEx.Match(expression);
            if (m.Success)
            {
                mediatype = m.Groups["mediatype"].Value.Trim();
                if (!uint.TryParse(m.Groups["mediavalue"].Value, out mediavalue))
                {
                    throw new BaCnetPropertyException("Incorrect Media Address");
                }

                var param = m.Groups["mediasize"];
                // The size is optional and stays 0 when no [n] follows the number.
                if (param.Success && !uint.TryParse(param.Value, out mediasize))
                {
                    throw new BaCnetPropertyException("Incorrect Media Array Size");
                }

                return mediaType.isAddress;
            }

            m = symbolEx.Match(expression);
            if (m.Success)
            {
                symbolvalue = m.Groups["symbolvalue"].Value;
                if (!string.IsNullOrWhiteSpace(symbolvalue))
                {
                    return mediaType.isSymbol;
                }
            }

            // Reached when a marker was found but neither strict pattern matched, for example
            // "$(X1)".
            throw new BaCnetPropertyException("Incorrect Media Mapping: {0}", expression);
        }

        public static bool TryParse(string expression, out string mediatype, out uint mediavalue, out uint mediasize, out string symbolvalue, out mediaType result, out string err)
        {
            err = string.Empty;
            mediatype = string.Empty;
            mediavalue = 0;
            mediatype = string.Empty;
            symbolvalue = string.Empty;
            mediasize = 0;
            result = mediaType.isNotMapped;

            // Parse writes its out values directly, so if it throws part-way, such as after
            // setting mediatype, those values stay set while result stays isNotMapped.
            try
            {
                result = Parse(expression, out mediatype, out mediavalue, out mediasize, out symbolvalue);
                return true;
            }
            catch (System.Exception ex)
            {
                err = ex.Message;
                return false;
            }
        }

        private static bool HasMedia(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return false;
            }

            var m = hasmediaEx.Match(expression);
            return m.Success;
        }

        private static bool HasSymbol(string expression)
        {
            var m = hassymbolEx.Match(expression);
            return m.Success;
        }
    }
}
