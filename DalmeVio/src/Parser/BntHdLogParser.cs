/*
 * Parses entries shaped like (net, ip, mac, (a,b,c), number, number) into HdLogEntry objects, one
 * at a time or as a list of such groups. The list form splits between ")" and "(" and stops at the
 * first entry that fails, returning an empty array.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DalmeVio.Parser.BacTypes;
using SolviNor;

namespace DalmeVio.Parser {
	public static class  BntHdLogParser {
		/// <summary>
		/// The first three fields take any text without commas. The inner group takes three digit
		/// runs, or none at all, in which case groups 4 to 6 become 0. The last two fields accept a
		/// decimal with digits on both sides of the point, an integer, or nothing. The match is
		/// unanchored, so IsValid accepts text that merely contains such a group.
		/// </summary>
		private static Regex pattern = new Regex(@"
			\(
			\s*([^,]*)\s*,
			\s*([^,]*)\s*,
			\s*([^,]*)\s*,
			\s*\((?:\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+))*\s*\)\s*,
			\s*([-+]?\d+\.\d+|[-+]?\d*)\s*,
			\s*([-+]?\d+\.\d+|[-+]?\d*)\s*
			\)",
			RegexOptions.IgnorePatternWhitespace);

		private static Regex splitter = new Regex(@"(?<=\))\s*,\s*(?=\()");


		public static bool IsValid(string expr) {
			return pattern.IsMatch(expr);
		}

		public static bool TryParse(string expr, out HdLogEntry result, out string err) {
			result = null;
			err = string.Empty;

			var m = pattern.Match(expr);
			if (!m.Success) {
				return false;
			}

			try {

				string netNum = m.Groups[1].Success ? m.Groups[1].Value.Trim() : string.Empty;
				string ipAddr = m.Groups[2].Success ? m.Groups[2].Value.Trim() : string.Empty;
				string macAddr = m.Groups[3].Success ? m.Groups[3].Value.Trim() : string.Empty;
				// byte.Parse throws above 255; the catch turns that into err with the exception
				// message.
				byte b1 = byte.Parse(m.Groups[4].Success ? m.Groups[4].Value.Trim() : "0");
				byte b2 = byte.Parse(m.Groups[5].Success ? m.Groups[5].Value.Trim() : "0");
				byte b3 = byte.Parse(m.Groups[6].Success ? m.Groups[6].Value.Trim() : "0");

				decimal dtmp;

				decimal? r1 = null;
				if (m.Groups[7].Success) {
					// An empty field still matches, so TryParse fails on "" and r1 stays null
					// rather than failing the entry.
					if (decimal.TryParse(m.Groups[7].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out dtmp)) {
						r1 = dtmp;
					}
				}

				decimal? r2 = null;
				if (m.Groups[7].Success) {
					if (decimal.TryParse(m.Groups[8].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out dtmp)) {
						r2 = dtmp;
					}
				}

				result = new HdLogEntry(netNum, ipAddr, macAddr, b1, b2, b3, r1, r2);
				return true;

			} catch(Exception e) {
				err = e.Message;
				return false;
			}
		}

		public static bool TryParse(string expr, out HdLogEntry[] result, out string err) {
			err = string.Empty;

			expr = expr.Trim();
			expr = SolviNor.Utils.RemoveOuterParenthesis(expr);

			var parts = splitter.Split(expr);

			var i = 0;
			result = new HdLogEntry[parts.Length];

			foreach (var current in parts) {
				// Each parsed entry is written straight into its array slot through the out
				// argument.
				if (!TryParse(current, out result[i], out err)) {
					result = new HdLogEntry[0];
					return false;
				}

				i += 1;
			}
			
			return true;
		}
	}
}
