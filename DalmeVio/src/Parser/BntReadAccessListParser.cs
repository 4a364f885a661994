/*
 * Parses a read-access list written as nested parenthesised text into BacReadAccessRef entries,
 * each holding an object reference and the properties to read from it. Regex splits take the list
 * apart on three levels: entries, the object part versus the property part of each entry, and
 * single properties.
 */
using System.Text.RegularExpressions;
using DrasaNo;
using DrasaNo.BACEncoder;
using SolviNor;
using log4net;

namespace DalmeVio.Parser
{
	public static class BntReadAccessListParser
	{
		private static ILog log = log4net.LogManager.GetLogger(typeof(BntReadAccessListParser));

		public static BacReadAccessRef[] Parse(string expr, out string err)
		{
			BacReadAccessRef[] output;
			TryParse(expr, out output, out err);
			return output;
		}

		public static bool TryParse(string expr, out BacReadAccessRef[] output, out string err)
		{
			err = "Invalid expression";
			output = new BacReadAccessRef[0];
			if (!expr.StartsWith("(") || !expr.EndsWith(")"))
				return false;

			expr = SolviNor.Utils.RemoveOuterParenthesis(SolviNor.Utils.CleanSpaces(expr));
			// An expression that is empty inside its outer parentheses is valid and yields an
			// empty array.
			if (expr == string.Empty)
			{
				err = string.Empty;
				return true;
			}

			string[] splitter = BntReadAccessListParser.splitter.Split(expr);
			output = new BacReadAccessRef[splitter.Length];

			int count = 0;
			foreach (var val in splitter)
			{
				var currentSplitter = BntReadAccessListParser.splitter1.Split(val);
				if (currentSplitter.Length != 2)
					return false;

				// The split removes the object part's closing parenthesis, so one is appended
				// before BntDevObjParser sees it.
				string currentExpr = currentSplitter[0] + ")";
				BacTypes.BntDevObjRef currentOutput;
				if (!BntDevObjParser.TryParse(currentExpr, out currentOutput, out err))
					return false;

				output[count] = new BacReadAccessRef(currentOutput.ObjectId, currentOutput.ObjectInst);

				// Example: "((p),(q,3)))" is trimmed to "p),(q,3" and rewrapped as "(p),(q,3)",
				// which splitter2 cuts into "(p)" and "(q,3)".
				currentExpr = string.Format(
					"({0})",
					currentSplitter[1].Trim(new[] { ')', '(' }));

				var properties = splitter2.Split(currentExpr);

				var output2 = new BacPropertyAndIndex[properties.Length];
				output[count].Properties = output2;
				count++;

				int count2 = 0;
				foreach (var val2 in properties)
				{
					var m = pattern.Match(val2);
					if (m.Success)
					{
						var prop = m.Groups[1].Value;
						// A property given without an index keeps -1.
						int ind = -1;
						uint propId;

						// A property may be a numeric id or a long name looked up in
						// BACnetPropertyMap.
						if (!uint.TryParse(prop, out propId))
						{
							if (BACnetPropertyMap.LongName2Id.ContainsKey(prop))
								propId = BACnetPropertyMap.LongName2Id[prop];
							else
							{
								err = string.Format("{0} in not a valid object name", prop);
								return false;
							}
						}

						if (m.Groups[2].Success)
						{
							prop = m.Groups[2].Value;
							if (!int.TryParse(prop, out ind))
							{
								err = string.Format("{0} in not a valid index value", prop);
								return false;
							}
						}

						output2[count2++] = new BacPropertyAndIndex(propId, ind);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Entries are separated by a comma that has three closing parentheses before it and two
		/// opening ones after it.
		/// </summary>
		private static readonly Regex splitter = new Regex(@"(?<=\)\)\))\s*,\s*(?=\(\()");

		private static readonly Regex splitter1 = new Regex(@"(?<=\))\s*,\s*(?=\(\()");

		private static readonly Regex splitter2 = new Regex(@"(?<=\))\s*,\s*(?=\()");

		private static readonly Regex pattern = new Regex(@"\(([a-z_-]+|\d+)(?:,(\d+))?\)");
	}
}
