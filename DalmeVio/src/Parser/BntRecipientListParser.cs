/*
 * Validates and parses recipient lists in which each recipient is a flag [0] or [1] followed by a
 * parenthesised pair, with entries separated by commas. Parse returns null for any malformed entry
 * and otherwise builds device or address recipients. TryParse adds the rule that every named
 * recipient must be called device. IsValid checks the shape only and converts no numbers.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SolviNor;

namespace DalmeVio.Parser
{
	public static class BntRecipientListParser
	{
		/// <summary>
		/// Splits at a comma that follows a closing parenthesis and precedes "[" or "([".
		/// </summary>
		private static readonly Regex splitterEx = new Regex(@"(?<=\)),(?=\(?\[)");

		private static readonly Regex patternEx;

		/// <summary>
		/// The built pattern takes an optional opening parenthesis, then the flag in group 1, then
		/// two comma-separated fields in groups 2 and 3 inside parentheses, then an optional
		/// closing parenthesis, e.g. "([1](5,))".
		/// </summary>
		static BntRecipientListParser()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(@"^\(?\[([01])\]");
			sb.Append(@"\(([^,]+),([^)]*)\)\)?$");
			patternEx = new Regex(sb.ToString());
		}

		public static bool IsValid(string expr)
		{
			string err;
			var cleanedExpr = Utils.Sanitise(expr, out err);

			if (cleanedExpr == null)
				return false;   // if nothing, cannot sanitise, so parse error

			if (cleanedExpr == string.Empty)
				return true;	// if empty, valid

			// Only IsValid strips the outer parentheses before splitting; Parse splits the
			// sanitised text as it is.
			cleanedExpr = SolviNor.Utils.RemoveOuterParenthesis(cleanedExpr);
			var recipientsExpr = splitterEx.Split(cleanedExpr);
			if (recipientsExpr.Length == 1 && recipientsExpr[0] == string.Empty)
				return true;

			if (recipientsExpr.Length > 0)
			{
				var r = recipientsExpr.Select(s => patternEx.Match(s));
				bool ok = r.All(m => m.Success && m.Groups.Count == 4);
				return ok;
			}

			return false;
		}

		public static BacTypes.BaCnetRecipient[] Parse(string expr)
		{
			string err;
			// get rid of special characters
			var cleanedExpr = Utils.Sanitise(expr, out err);

			if (cleanedExpr == null)
				return null;

			if (cleanedExpr == string.Empty)
				return new BacTypes.BaCnetRecipient[0];

			var recipientsExpr = splitterEx.Split(cleanedExpr);
			var output = new BacTypes.BaCnetRecipient[recipientsExpr.Length];
			int count = 0;
			foreach (var val in recipientsExpr)
			{
				var m = patternEx.Match(val);
				if (!m.Success || m.Groups.Count != 4)
					return null;

				var r = new BacTypes.BaCnetRecipient();
				// Only 0 or 1 can reach here; the regex guarantees byte.Parse succeeds, and
				// non-numeric or oversized text below makes the whole parse return null.
				r.RecipientType = (BacTypes.BaCnetRecipient.RecipientTypeEnum)byte.Parse(m.Groups[1].Value);
				switch (r.RecipientType)
				{
					case BacTypes.BaCnetRecipient.RecipientTypeEnum.Device:
						r.ObjName = m.Groups[2].Value;
						uint inst;
						if (!uint.TryParse(m.Groups[3].Value, out inst))
							return null;
						r.ObjInst = inst;
						break;
					case BacTypes.BaCnetRecipient.RecipientTypeEnum.Address:
						ushort network;
						if (!ushort.TryParse(m.Groups[2].Value, out network))
							return null;
						r.Network = network;
						// An empty or blank third field marks a local recipient, and no MAC bytes
						// are set.
						if (string.IsNullOrWhiteSpace(m.Groups[3].Value))
							r.IsLocal = true;
						else
						{
							r.IsLocal = false;
							r.Mac = Utils.StringToByteArray(m.Groups[3].Value);
						}
						break;
				}
				output[count++] = r;
			}
			return output;
		}

		public static bool TryParse(string expr, out BacTypes.BaCnetRecipient[] result, out string err)
		{
			err = string.Empty;
			result = Parse(expr);
			if (result == null)
			{
				err = "Destination expression is invalid";
				return false;
			}
			if (result.Length == 0)
				return true;

			// A recipient with a null ObjName passes; any other name must equal device, ignoring
			// case.
			var res = result.Select(s => s.ObjName == null || s.ObjName.ToLower() == "device")
				.All(x => x);
			if (!res)
				err = "Object must by device";
			return res;
		}
	}
}
