/*
 * Reads an object identifier written as (type, instance) into the array {typeId, instance}, where
 * type is a number or a name resolved through BACnetObjectMap after lower-casing, so "(8, 3)"
 * gives {8, 3}.
 */
using System;
using System.Text.RegularExpressions;
using SolviNor;

namespace DalmeVio.Parser {
	public static class BntObjectIdentifierParser {
		static readonly Regex pattern = new Regex(@"\(\s*([a-z_-]+|\d+)\s*,\s*(\d+)\s*\)", RegexOptions.IgnoreCase);

		public static bool TryParse(string expr, out uint[] value, out string err) {
			value = new uint[0];
			err = string.Empty;

			var m = pattern.Match(expr);
			if (!m.Success && m.Groups.Count != 2) {
				err = string.Format("Expression {0} is not a valid ObjectIdentifier", expr);
				return false;
			}

			try {
				var sObjId = m.Groups[1].Value.ToLower();
				uint objId;
				if (!uint.TryParse(sObjId, out objId)) {
					// Checking the key first reports an unknown name through err instead of an
					// exception.
					if (!BACnetObjectMap.LongName2Id.ContainsKey(sObjId)) {
						err = string.Format("{0} in not a valid object name", sObjId);
						return false;
					}

					objId = BACnetObjectMap.LongName2Id[sObjId];
				}

				uint objInstance;
				if (!uint.TryParse(m.Groups[2].Value, out objInstance)) {
					err = string.Format("{0} in not a valid property Id", sObjId);
					return false;
				}

				value = new uint[] { objId, objInstance };
				return true;

			} catch (Exception e) {
				err = e.Message;
			}

			return false;
		}

	}
}
