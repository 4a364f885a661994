/*
 * Extracts settings from a flags string made of letter markers. R marks read-only, W takes an
 * optional buffer size, P takes an optional persistence value, and I, C, T and S each require a
 * value in parentheses. Every marker is found by an unanchored regex search. Each Get method
 * returns false when its marker is absent and true with the parsed value when it is present. It
 * throws BaCnetPropertyException when a given value is unparsable or zero.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace DalmeVio.Parser
{
    public static class BntFlagsParser
    {
        private static readonly Regex scaleEx;
        private static readonly Regex readEx;
        private static readonly Regex writeEx;
        private static readonly Regex persEx;
        private static readonly Regex pollEx;
        private static readonly Regex covEx;
        private static readonly Regex thresEx;

        private static readonly Regex decimalEx;

        static BntFlagsParser()
        {
            readEx = new Regex("R");
            pollEx = new Regex(@"I\((?<value>[^)]*)\)");
            covEx = new Regex(@"C\((?<value>[^)]*)\)");
            thresEx = new Regex(@"T\((?<value>[^)]*)\)");
            scaleEx = new Regex(@"S\((?<value>[^)]*)\)");
            writeEx = new Regex(@"W(\((?<value>[^)]*)\))?");
            persEx = new Regex(@"P(\((?<value>[^)]*)\))?");
            // Accepts an optional minus and either an integer with an optional fraction, such as
            // 12 or -0.5, or a bare fraction such as .5. The whole trimmed text must match, so
            // 1,000 and 1e3 are refused.
            decimalEx = new Regex(@"(?<value>\A-?(?:(?:(?:[0-9]\d*)|0)(?:\.[0-9]+(?:0*[1-9])*)?)\z|\A-?(?:\.[0-9]+)\z)");
        }

        public static bool IsReadonly(string expression)
        {
            // The search is not anchored, so an uppercase R anywhere in the expression counts.
            return readEx.IsMatch(expression);
        }

        public static bool IsWritable(string expression)
        {
            return writeEx.IsMatch(expression);
        }

        public static bool GetScale(string expression, out decimal value)
        {
            value = 0;
            Match match = scaleEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];
            match = decimalEx.Match(valueGroup.Value.Trim());

            if (!match.Success)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect Scale Value");

            valueGroup = match.Groups["value"];
            // Example: S(0.25) gives 0.25, while S(abc) fails the pattern and S(0) parses to zero,
            // and both of those throw.
            if (!Decimal.TryParse(valueGroup.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect Scale Value");

            return true;
        }

        public static bool GetPersistance(string expression, out decimal value)
        {
            value = 0;
            Match match = persEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];
            // P without parentheses returns true with value 0, meaning no number was given rather
            // than a failed parse.
            if (!valueGroup.Success) return true;

            // Like the scale parser, this parse uses the invariant culture.
            if (!Decimal.TryParse(valueGroup.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect Persistance Value");

            return true;
        }

        public static bool GetBufferSize(string expression, out decimal value)
        {
            value = 0;
            Match match = writeEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];
            if (!valueGroup.Success) return true;

            // This overload parses with the current culture, unlike the invariant parses above, so
            // the accepted decimal separator depends on the machine. W alone returns true with
            // value 0.
            if (!Decimal.TryParse(valueGroup.Value, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect Buffersize Value");

            return true;
        }

        public static bool GetClientPoll(string expression, out decimal value)
        {
            value = 0;
            Match match = pollEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];

            // The value group always exists for this pattern, so I() reaches TryParse with empty
            // text and throws. As in GetBufferSize, the current culture applies.
            if (!Decimal.TryParse(valueGroup.Value, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect ClientPoll Value");

            return true;
        }

        public static bool GetClientCOV(string expression, out decimal value)
        {
            value = 0;
            Match match = covEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];

            // Negative values pass; only zero and unparsable text are rejected.
            if (!Decimal.TryParse(valueGroup.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect ClientCOV Value");

            return true;
        }

        public static bool GetClientThreshold(string expression, out decimal value)
        {
            value = 0;
            Match match = thresEx.Match(expression);
            if (!match.Success) return false;

            Group valueGroup = match.Groups["value"];

            if (!Decimal.TryParse(valueGroup.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value == 0)
                throw new BACnetProperties._utils.BaCnetPropertyException("Incorrect ClientThreshold Value");

            return true;
        }
    }
}
