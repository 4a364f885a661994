/*
 * Parses a list of (name,number) pairs such as "(a,1),(b,2)" into BntObjectIndentifier objects
 * after Utils.Sanitise. Parse returns null when any part is invalid and an empty array for empty
 * input or "()"; TryParse turns null into an error. IsValid checks the same shape but not that the
 * second field is numeric.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DalmeVio.Parser.BacTypes;
using SolviNor;

namespace DalmeVio.Parser {
	public class BntObjectIndentifierListParser {
		#region >>>>>>>>>>>>>>>>> Parsers helpers

		/// <summary>
		/// Splits only on a comma directly between ")" and "(", so commas inside each pair are
		/// kept.
		/// </summary>
		static readonly Regex splitterEx = new Regex(@"(?<=[)]),(?=[(])");
		/// <summary>
		/// Group 1 runs up to the first comma and group 2 up to the next ")"; the match is
		/// unanchored.
		/// </summary>
		static readonly Regex patternEx = new Regex(@"\(([^,]+),([^)]*)\)");
		#endregion Parsers helpers

		#region >>>>>>>>>> Logger
		static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BntObjectIndentifierListParser));
		#endregion >>>>>>>>>>

		public static bool IsValid(string expr) {
			var sanitised = Utils.Sanitise(expr, out var err);
			// A null from Sanitise marks input that could not be sanitised.
			if (sanitised == null) {
				return false;
			}

			if (sanitised == string.Empty || sanitised == @"()") {
				return true;
			}

			var parts = splitterEx.Split(sanitised);
			if (parts.Length == 1 && parts[0] == string.Empty) {
				return true;
			}

			if (parts.Length > 0) {
				var results = parts
					.Select(s => patternEx.Match(s))
					.All(m => m.Success && m.Groups.Count == 3);
				return results;
			}
			return false;
		}

		public static BntObjectIndentifier[] Parse(string expr) {
			var sanitised = Utils.Sanitise(expr, out var err);
			if (sanitised == null) {
				return null;
			}

			if (sanitised == string.Empty || sanitised == @"()") {
				return new BntObjectIndentifier[0];
			}

			string[] parts = splitterEx.Split(sanitised);
			if (parts.Length == 1 && parts[0] == string.Empty) {
				return new BntObjectIndentifier[0];
			}

			// Sized to the part count; every slot is filled, or null is returned before the array
			// escapes.
			var list = new BntObjectIndentifier[parts.Length];
			int i = 0;

			foreach (string current in parts) {
				var m = patternEx.Match(current);
				if (!m.Success || m.Groups.Count != 3) {
					return null;
				}

				// Group 2 may be empty or non-numeric, and such an entry makes the whole list
				// invalid.
				if (!uint.TryParse(m.Groups[2].Value, out var number)) {
					return null;
				}
				var value = new BntObjectIndentifier(m.Groups[1].Value, number);
				list[i++] = value;
			}

			return list;

		}

		public static bool TryParse(string expr, out BntObjectIndentifier[] result, out string err) {
			err = string.Empty;

			result = Parse(expr);
			if (result == null) {
				err = "Destination expression is invalid";
				return false;
			}
			return true;
		}
	}
}
