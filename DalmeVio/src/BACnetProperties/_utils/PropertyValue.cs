/*
 * Reads and validates BACnet property values stored as text on parsed objects. The lookup helpers
 * find a property on an object by numeric id or by name. The typed getters then parse the
 * property's Value string into bools, unsigned or signed integers, floats, enum codes or arrays. A
 * getter that takes a property signals failure by returning null and filling errorReport from
 * INVALID_VALUE; on success errorReport is left empty. The isMedia tests let callers recognise
 * values written in a $, % or & prefixed parenthesized form before trying to parse them as plain
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using SolviNor;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties._utils
{
	public static class PropertyValue
	{
		/// <summary>
		/// Filled with the property name and its raw text, e.g. name reliability and value 99 give
		/// "Property reliability contains invalid value 99".
		/// </summary>
		private const string INVALID_VALUE = "Property {0} contains invalid value {1}";

		/// <summary>
		/// Returns the first property with a matching id, or null when the object has none; later
		/// properties with the same id are ignored.
		/// </summary>
		public static BACnetBntProperty getProperty(this BACnetBntObject bntObject, uint propId)
		{
			return bntObject.BntProperties.FirstOrDefault(p => p.Id == propId);
		}

		/// <summary>
		/// Unlike getProperty, this keeps every property with the id, in list order; the array is
		/// empty when none match.
		/// </summary>
		public static BACnetBntProperty[] GetProperties(BACnetBntObject bntObject, uint propId)
		{
			return bntObject.BntProperties.Where(p => p.Id == propId).ToArray();
		}

		public static BACnetBntProperty getProperty(this BACnetBntObject bntObject, string propName)
		{
			return bntObject.BntProperties.FirstOrDefault(p => p.Name == propName);
		}

        /// <summary>
        /// Turns one character into a one-character string so that GetBoolArray can pass single
        /// characters to getBool.
        /// </summary>
        static Func<char, string> ff = delegate(char y) { return y.ToString(); };
        /// <summary>
        /// First accepts whatever Boolean.TryParse accepts, such as "True" or " false ". After
        /// trimming it also accepts the single tokens T, F, 1 and 0 in any case. Anything else,
        /// including an empty or blank string, yields null.
        /// </summary>
        public static bool? getBool(string strvalue)
        {
            bool value;

            if (Boolean.TryParse(strvalue, out value))
                return value;

            var strtrimandlow = strvalue.Trim().ToLowerInvariant();
            if (strtrimandlow.Length > 0)
            {
                if (String.Compare(strtrimandlow, "F", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return false;
                if (String.Compare(strtrimandlow, "0", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return false;
                if (String.Compare(strtrimandlow, "T", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
                if (String.Compare(strtrimandlow, "1", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
            }

            return null;
        }

        public static bool? getBool(BACnetBntProperty prop, out string errorReport)
        {
            errorReport = String.Empty;
            bool? t = getBool(prop.Value);

            if (t == null)
            {
                errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
                return null;
            }
            
            return t.Value;
        }

		public static bool[] GetBoolArray(this BACnetBntProperty prop, out string errorReport)
		{
			errorReport = String.Empty;
			var values = GetBoolArray(prop.Value);

			if (values == null)
			{
				errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
				return null;
			}

			return values;
		}

        /// <summary>
        /// Matching outer parentheses are stripped repeatedly before trimming, so "((1,0))" becomes
        /// "1,0". A comma list is parsed item by item, and text with no comma is read one character
        /// at a time, so "101" gives true,false,true. Blank text gives an empty array, and any item
        /// that getBool rejects makes the whole result null.
        /// </summary>
        public static bool[] GetBoolArray(string strValue)
        {
            if (strValue == null)
                return null;

            while (strValue.StartsWith("(") && strValue.EndsWith(")"))
                strValue = strValue.Substring(1, strValue.Length - 2);

            var strTrim = strValue.Trim();

            if (strTrim == String.Empty)
                return new bool[0];

            var s = strTrim.Split(',');

            if (s.Length == 1)
            {
                s = strTrim.ToCharArray().Select(ff).ToArray<string>();
            }

            var values = new bool[s.Length];
            for (var i = 0; i < s.Length; i++)
            {
                var result = getBool(s[i]);
                if (result == null)
                    return null;

                values[i] = result.Value;
            }

            return values;
        }

		public static uint[] GetUintArray(this BACnetBntProperty prop, out string errorReport)
		{
			errorReport = string.Empty;
			
			// Spaces, tabs and parentheses are stripped from both ends only, so "(3, 5)" becomes
			// "3, 5"; uint.TryParse's default integer style allows the space left before 5.
			string strTrim = prop.Value.Trim(new char[]{' ', '\t', '(', ')'});

			if (strTrim == string.Empty)
				return new uint[0];

			string[] s = strTrim.Split(',');

			// One bad item, as in "3,x", discards the values already parsed and returns null with
			// a report.
			uint[] values = new uint[s.Length];

			for (int i = 0; i < s.Length; i++)
			{
				uint uiValue;

				if (uint.TryParse(s[i], out uiValue))
					values[i] = uiValue;
				else
				{
					errorReport = string.Format(INVALID_VALUE, prop.Name, prop.Value);
					return null;
				}
			}

			return values;
		}

		/// <summary>
		/// Uses default integer parsing, so decimals or values above uint.MaxValue fail and produce
		/// a report.
		/// </summary>
		public static uint? GetUint(this BACnetBntProperty prop, out string errorReport)
		{
			errorReport = string.Empty;
			uint uiValue;
			if (uint.TryParse(prop.Value, out uiValue))
				return uiValue;

			errorReport = string.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

		public static int? GetInt(BACnetBntProperty prop, out string errorReport)
		{
			errorReport = string.Empty;
			int iValue;
			if (Int32.TryParse(prop.Value, out iValue))
				return iValue;

			errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

		public static uint? GetUint32(this BACnetBntProperty prop, out string errorReport)
		{
			errorReport = string.Empty;
			uint uiValue;
			if (uint.TryParse(prop.Value, out uiValue))
				return uiValue;

			errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

		/// <summary>
		/// Values above 65535 fail here and produce a report.
		/// </summary>
		public static ushort? GetUint16(BACnetBntProperty prop, out string errorReport)
		{
			errorReport = string.Empty;
			ushort uiValue;
			if (ushort.TryParse(prop.Value, out uiValue))
				return uiValue;

			errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

        /// <summary>
        /// Uses the invariant culture with thousands separators allowed, so "1,234.5" yields 1234.5
        /// whatever the machine's locale.
        /// </summary>
        public static float? GetReal(BACnetBntProperty prop, out string errorReport)
        {
			errorReport = string.Empty;
			float iValue;
			if (float.TryParse(prop.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iValue))
				return iValue;

			errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
        }

        /// <summary>
        /// A value starting with null, or with [0] then optional white space and null, matches in
        /// any case. It returns null while errorReport stays empty, so callers can tell an intended
        /// null from a parse failure reported by GetReal.
        /// </summary>
        public static float? GetRealOrNull(BACnetBntProperty prop, out string errorReport)
        {
			errorReport = string.Empty;
            var expr = new Regex("^null|^\\[0\\]\\s*null", RegexOptions.IgnoreCase);
			return (expr.IsMatch(prop.Value)) ? null : GetReal(prop, out errorReport);
        }

		/// <summary>
		/// Only text found as a key in enu is accepted; numeric text fails unless it is itself a
		/// key.
		/// </summary>
		public static uint? GetEnum(BACnetBntProperty prop, Dictionary<string, uint> enu, out string errorReport)
		{
			errorReport = string.Empty;
			uint uiValue;

			if (enu.TryGetValue(prop.Value, out uiValue))
				return uiValue;

			errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

		/// <summary>
		/// Tries the name lookup first and then a plain unsigned number, so both a listed name and
		/// a bare numeric code are accepted.
		/// </summary>
		public static uint? GetEnumOrUint(this BACnetBntProperty prop, Dictionary<string, uint> enu, out string errorReport)
		{
			errorReport = string.Empty;
			uint iValue;

			if (enu.TryGetValue(prop.Value, out iValue))
				return iValue;

			if (uint.TryParse(prop.Value, out iValue))
				return iValue;

            errorReport = String.Format(INVALID_VALUE, prop.Name, prop.Value);
			return null;
		}

		/// <summary>
		/// For the priority array the $, % or &amp; form may appear anywhere in the value, such as
		/// in one slot of a list; for every other property it must be the whole value. A null value
		/// is never treated as media.
		/// </summary>
		public static bool isMedia(this BACnetBntProperty prop)
		{
			if (prop.Value == null)
				return false;

			Regex expr;
			if (prop.Id == (uint)BacPropertyId.PRIORITY_ARRAY)
			{
				expr = new Regex("[$%&]\\(.+\\)");
			}
			else
			{
				expr = new Regex("^[$%&]\\(.+\\)$");
			}

			return expr.IsMatch(prop.Value);
		}

		/// <summary>
		/// Applies the same whole-value test as the non-priority-array branch of the extension
		/// overload.
		/// </summary>
		public static bool isMedia(string value)
		{
			if (value == null)
				return false;

			var expr = new Regex("^[$%&]\\(.+\\)$");
			return expr.IsMatch(value);
		}
	}
}
