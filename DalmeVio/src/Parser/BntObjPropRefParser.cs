/*
 * Turns text like ((object,instance),property[,index]) into a BntObjPropRef, where object and
 * property may be numbers or names looked up in BACnetObjectMap and BACnetPropertyMap. IsValid
 * checks only the shape, so an unknown name passes it but fails Parse. Parse logs each failure and
 * returns null, and TryParse maps that null to an error message. With canBeEmpty, "()" gives an
 * empty reference.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using DalmeVio.Parser.BacTypes;
using SolviNor;
using System.Collections.Generic;

namespace DalmeVio.Parser {
	public static class BntObjPropRefParser {
		private static readonly ILog log = LogManager.GetLogger(typeof(BntObjPropRefParser));

		/// <summary>
		/// Names may use letters, underscores and hyphens; the optional fourth group is the array
		/// index. The match is unanchored.
		/// </summary>
		readonly static Regex patternEx = new Regex(@"\(\(([a-z_-]+|\d+),(\d+)\),([a-z_-]+|\d+)(?:,(\d+))?\)", RegexOptions.IgnoreCase);


		public static bool IsValid(string expr, bool canBeEmpty = false) {
			expr = SolviNor.Utils.CleanSpaces(expr);

			if (canBeEmpty) {
				if (expr == "()") {
					return true;
				}
			}

			// Text opening with three parentheses carries one extra outer pair, so "(((8,1),85))"
			// becomes "((8,1),85)".
			if (expr.StartsWith("(((") && expr.EndsWith("))")) {
				//outer parenthesis need to be removed.
				expr = expr.Substring(1, expr.Length - 2);
			}

			return patternEx.IsMatch(expr);
		}

		public static BntObjPropRef Parse(string expr, bool canBeEmpty = false) {
			expr = SolviNor.Utils.CleanSpaces(expr);

			if (canBeEmpty) {
				if (expr == "()") {
					return new BntObjPropRef();
				}
			}

			if (expr.StartsWith("(((") && expr.EndsWith("))")) {
				//outer parenthesis need to be removed.
				expr = expr.Substring(1, expr.Length - 2);
			}

			uint? arrayIndex = null;

			var m = patternEx.Match(expr);
			if (m.Success) {
				try {
					uint objectId;
					if (!uint.TryParse(m.Groups[1].Value, out objectId)) {
						// Names are lower-cased before lookup; an unknown name throws
						// KeyNotFoundException, which is caught and logged below.
						objectId = BACnetObjectMap.LongName2Id[m.Groups[1].Value.ToLower()];
					}

					uint objectInstance;
					// Group 2 holds only digits, so this fails only on uint overflow.
					if (!uint.TryParse(m.Groups[2].Value, out objectInstance)) {
						log.Error(string.Format("Parsing {0} failed", expr));
						return null;
					}

					uint propertyId;
					if (!uint.TryParse(m.Groups[3].Value, out propertyId)) {
						propertyId = BACnetPropertyMap.LongName2Id[m.Groups[3].Value.ToLower()];
					}
					
					uint arrayIndexTemp;
					if (m.Groups[4].Success) {
						if (!uint.TryParse(m.Groups[4].Value, out arrayIndexTemp)) {
							log.Error(string.Format("Parsing {0} failed", expr));
							return null;
						}
						arrayIndex = arrayIndexTemp;
					}
					return new BntObjPropRef(objectId, objectInstance, propertyId, arrayIndex);
				} catch (KeyNotFoundException e) {
					log.Error(string.Format("Parsing {0} failed {1}", expr, e.Message));
					return null;
				}

			} else {
				log.Error(string.Format("Parsing {0} failed", expr));
				return null;
			}
		}

		public static bool TryParse(string expr, out BntObjPropRef result, out string err, bool canBeEmpty = false) {
			err = string.Empty;
			result = Parse(expr, canBeEmpty);
			if (result == null) {
				err = "Device Object Property reference is invalid";
				return false;
			}
			return true;
		}
	}
}
