/*
 * Reads a parenthesised, comma-separated list of destinations into BACnetDestination records. The
 * static constructor builds two regular expressions: one splits the list between adjacent
 * destinations, and the other matches a single destination with 23 capture groups. IsValid only
 * reports whether every piece matches. Parse turns each match into numbers and bytes and returns
 * null on any failure. TryParse wraps Parse and then range-checks the time fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DalmeVio.Parser
{
    public static class BntDestinationListParser
    {
        private static readonly Regex splitterEx;
		private static readonly Regex patternEx;

        static BntDestinationListParser()
        {
            // A split happens only at a comma with ")" just before it and "(" just after. So
            // "((…)),((…))" breaks into two pieces, while commas inside one destination, such as
            // "),8:00", stay in place.
            splitterEx = new Regex(@"(?<=[)]),(?=[(])");

            StringBuilder pattern = new StringBuilder();
            // The "()" alternative matches an empty destination and captures nothing, so
            // Groups[1].Success tells it apart from a full one such as
            // ((1,1,1,1,1,0,0),8:00:00.00,17:30:00.00,[0] (A,5),1,1,(1,1,1)).
            pattern.Append(@"\(\)|\(\(");
			pattern.Append(@"([01]),([01]),([01]),([01]),([01]),([01]),([01])\),");
			pattern.Append(@"(\?|\d{1,2}):(\?|\d{1,2}):(\?|\d{1,2})\.(\?|\d{1,2}),");
			pattern.Append(@"(\?|\d{1,2}):(\?|\d{1,2}):(\?|\d{1,2})\.(\?|\d{1,2}),");
			pattern.Append(@"\[([01])\]\s*");
			pattern.Append(@"\(([^,]+),([^)]*)\),");
			pattern.Append(@"(\d+),([01]),");
			pattern.Append(@"\(([01]),([01]),([01])\)\)");
			patternEx = new Regex(pattern.ToString());
        }

		public static bool IsValid(string expr)
		{
			string info;
			string tmp = Utils.Sanitise(expr, out info);
			// A null result from Utils.Sanitise rejects the text, and an empty result counts as an
			// empty, valid list.
			if (tmp == null)
				return false;

			if (tmp == string.Empty)
				return true;

			string[] splits = splitterEx.Split(tmp);
			if (splits.Length == 1 && splits[0] == string.Empty)
				return true;

			if (splits.Length > 0)
			{
				// Groups.Count is fixed by the pattern at 24 (the whole match plus 23 captures),
				// so any successful match passes here, a "()" piece included. The match is not
				// anchored, so text around a matching piece is ignored.
				return splits.Select(s => patternEx.Match(s)).All(m => m.Success && m.Groups.Count == 24);
			}
		    return false;
        }

        public static BACnetDestination[] Parse(string expr)
        {
            string[] destinations = null;
            // The outer parentheses are required and stripped before splitting. Any other shape
            // gives null.
            if (expr.StartsWith("(") && expr.EndsWith(")"))
            {
                destinations = splitterEx.Split(expr.Substring(1, expr.Length - 2));
                if (destinations.Length < 1)
                    return null;
            }
            else
                return null;

            if (destinations.Length == 1)
            {
                // An empty list, written "()" or "(())", yields an empty array rather than null.
                if (destinations[0] == "()" || destinations[0] == "")
                    return new BACnetDestination[0];
            }

            BACnetDestination[] results = new BACnetDestination[destinations.Length];
			int c = 0;
            foreach (string d in destinations)
            {
                Match match = patternEx.Match(d);
                // A failing piece, including an empty "()" among several, makes the whole result
                // null, with no partial list.
                if (!match.Success || match.Groups.Count != 24 || !match.Groups[1].Success) return null;

                BACnetDestination destination = new BACnetDestination();
                destination.ValidDays = new byte[] {
                    Byte.Parse(match.Groups[1].Value),
                    Byte.Parse(match.Groups[2].Value),
                    Byte.Parse(match.Groups[3].Value),
                    Byte.Parse(match.Groups[4].Value),
                    Byte.Parse(match.Groups[5].Value),
                    Byte.Parse(match.Groups[6].Value),
                    Byte.Parse(match.Groups[7].Value)
                };

				// A ? field becomes 255 and digits are kept as written, so 8:05:?.? gives 8, 5,
				// 255, 255.
				destination.FromTime = new byte[] {
					Byte.Parse(match.Groups[8].Value == "?" ? "255" : match.Groups[8].Value), 
					Byte.Parse(match.Groups[9].Value == "?" ? "255" : match.Groups[9].Value), 
					Byte.Parse(match.Groups[10].Value == "?" ? "255" : match.Groups[10].Value), 
					Byte.Parse(match.Groups[11].Value == "?" ? "255" : match.Groups[11].Value)
				};

				destination.ToTime = new byte[] {
					Byte.Parse(match.Groups[12].Value == "?" ? "255" : match.Groups[12].Value),
					Byte.Parse(match.Groups[13].Value == "?" ? "255" : match.Groups[13].Value),
					Byte.Parse(match.Groups[14].Value == "?" ? "255" : match.Groups[14].Value),
					Byte.Parse(match.Groups[15].Value == "?" ? "255" : match.Groups[15].Value),
				};

                destination.Recipient = new BacTypes.BaCnetRecipient();
                // The digit from [ ] is cast directly to RecipientTypeEnum. Only the Device and
                // Address cases read the two recipient fields.
                destination.Recipient.RecipientType = (BacTypes.BaCnetRecipient.RecipientTypeEnum)Byte.Parse(match.Groups[16].Value);
                switch (destination.Recipient.RecipientType)
                {
                    case BacTypes.BaCnetRecipient.RecipientTypeEnum.Device:
                        destination.Recipient.ObjName = match.Groups[17].Value;
                        uint objInst;
                        if (!UInt32.TryParse(match.Groups[18].Value, out objInst)) return null;
                        destination.Recipient.ObjInst = objInst;
                        break;

                    case BacTypes.BaCnetRecipient.RecipientTypeEnum.Address:
                        ushort network;
                        if (!UInt16.TryParse(match.Groups[17].Value, out network)) return null;
                        destination.Recipient.Network = network;
                        // An empty or blank second field marks the recipient as local and leaves
                        // Mac unset.
                        if (string.IsNullOrWhiteSpace(match.Groups[18].Value))
                        {
                            destination.Recipient.IsLocal = true;
                        }
                        else
                        {
                            destination.Recipient.IsLocal = false;
                            destination.Recipient.Mac = Utils.StringToByteArray(match.Groups[18].Value);
                        }
                        break;
                }

                uint processId;
                // A process id outside the UInt32 range makes TryParse fail, and the whole parse
                // returns null.
                if (!UInt32.TryParse(match.Groups[19].Value, out processId)) return null;
                destination.ProcessId = processId;
                destination.IssueConfNotification = match.Groups[20].Value == "1" ? true : false;
                destination.Transitions = new byte[] { 
                    Byte.Parse(match.Groups[21].Value),
                    Byte.Parse(match.Groups[22].Value),
                    Byte.Parse(match.Groups[23].Value)
                };

                results[c++] = destination;
            }

            return results;
        }

		public static bool TryParse(string expr, out BACnetDestination[] result, out string err)
		{
			err = string.Empty;
			result = Parse(expr);
			if (result == null)
			{
				err = "Destination expression is invalid";
				return false;
			}

			// VALIDATE PARSED VALUES
			List<string> lstErr = new List<string>();
			foreach (BACnetDestination d in result)
			{
				// 255 is the wildcard from ?, so only explicit values are range-checked. For
				// example, 24:00:00.00 fails on the hour, while 23:59:?.? passes.
				if (
					(d.FromTime[0] != 255 && d.FromTime[0] > 23) ||
					(d.FromTime[1] != 255 && d.FromTime[1] > 59) ||
					(d.FromTime[2] != 255 && d.FromTime[2] > 59) ||
					(d.FromTime[3] != 255 && d.FromTime[3] > 99))
				{
					lstErr.Add("FromTime contains invalid values");
				}

				if (
					(d.ToTime[0] != 255 && d.ToTime[0] > 23) ||
					(d.ToTime[1] != 255 && d.ToTime[1] > 59) ||
					(d.ToTime[2] != 255 && d.ToTime[2] > 59) ||
					(d.ToTime[3] != 255 && d.ToTime[3] > 99))
				{
					lstErr.Add("ToTime contains invalid values");
				}
			}

			if (lstErr.Count > 0)
			{
				// Messages are collected for every destination and joined, so the same text can
				// repeat. result still holds the parsed array when false is returned here.
				err = string.Join(", ", lstErr);
				return false;
			}

			return true;
		}
	}
}
