/*
 * Turns an event-parameter expression shaped like ([code](...)) into a typed event parameter
 * object. TryParse cleans spaces, requires outer parentheses, reduces and balance-checks them,
 * reads the bracketed numeric code, and hands the remaining parenthesised tail to one private
 * parser per supported code. Each parser reports problems through err and a false return. Several
 * of them pass an embedded device-object-property reference to BntDevObjPropListParser and rebuild
 * its result as a BacDevObjPropRefEntry. IsValid runs the same parse and discards the result.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DrasaNo.BACEncoder;
using SolviNor;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser {
	public static class BntEventParameterParser {

		/// <summary>
		/// Group 1 is the code digits and group 2 an optional tail starting at "(" that, being
		/// greedy, runs to the end of the text, e.g. "[5](1,2,3)" gives "5" and "(1,2,3)". The
		/// match is unanchored, so text before the first bracketed number is ignored.
		/// </summary>
		private static readonly Regex patternEx = new Regex(@"\[(\d+)\]\s*(\(.*\)?)?", RegexOptions.IgnoreCase);
		/// <summary>
		/// Splits on commas with any surrounding whitespace; used by the flat numeric lists of
		/// unsigned_range, buffer_ready and out_of_range.
		/// </summary>
		private static readonly Regex splitter = new Regex(@"\s*,\s*");
		/// <summary>
		/// Splits only on a comma directly between ")" and "(", so "(1,0),(0,1)" yields "(1,0)" and
		/// "(0,1)" while commas inside each group stay.
		/// </summary>
		private static readonly Regex splitter1 = new Regex(@"(?<=\)),(?=\()"); 

		public static bool IsValid(string expr) {
			return BntEventParameterParser.TryParse(expr, out BaseEventParameter result, out string err);
		}

		/// <summary>
		/// result is null and err empty until a step fails or a per-code parser fills them.
		/// </summary>
		public static bool TryParse(string expr, out BaseEventParameter result, out string err) {
			result = null;
			err = string.Empty;

			expr = SolviNor.Utils.CleanSpaces(expr);
			if (!expr.StartsWith("(") || !expr.EndsWith(")")) {
				err = "Expression must start and and with parenthesis";
				return false;
			}

			expr = SolviNor.Utils.ReduceParenthesis(expr);

			// The balance check runs on the reduced text, after the start and end checks on the
			// cleaned text.
			if (!SolviNor.Utils.IsBalanced(expr)) {
				err = "Expression must have ballanced parenthesis";
				return false;
			}

			var m = BntEventParameterParser.patternEx.Match(expr);
			if (!m.Success) {
				err = "Expression is not correct";
				return false;
			}

			int code;

			// Group 1 holds only digits, so this fails only when the number exceeds the int range.
			if (!int.TryParse(m.Groups[1].Value, out code)) {
				err = "first value is incorrect";
				return false;
			}


			// The int is cast without a range check; a value with no matching case reaches default
			// and is reported as not implemented.
			switch ((ValidEventCode)code) {
				case ValidEventCode.change_of_bitstring:
					// Every per-code parser receives group 2, which is empty when nothing follows
					// the code.
					return Parse_change_of_bitstring(m.Groups[2].Value, out err, out result);

				case ValidEventCode.change_of_state:
					return Parse_change_of_state(m.Groups[2].Value, out err, out result);

				case ValidEventCode.change_of_value:
					return Parse_change_of_value(m.Groups[2].Value, out err, out result);

				case ValidEventCode.command_failure:
					return Parse_command_failure(m.Groups[2].Value, out err, out result);

				case ValidEventCode.floating_limit:
					return Parse_floating_limit(m.Groups[2].Value, out err, out result);

				case ValidEventCode.out_of_range:
					return Parse_out_of_range(m.Groups[2].Value, out err, out result);

				case ValidEventCode.buffer_ready:
					return Parse_buffer_ready(m.Groups[2].Value, out err, out result);

				case ValidEventCode.unsigned_range:
					return Parse_unsigned_range(m.Groups[2].Value, out err, out result);

				// none needs no tail; any text after the code is ignored.
				case ValidEventCode.none:
					result = new BaseEventParameter(ValidEventCode.none);
					return true;

				default:
					err = string.Format("Code {0} is not implemented", code);
					return false;

			}
		}


		#region >>>>>>>>> Private functions

		/// <summary>
		/// Expects a process id, a doubly parenthesised device-object-property reference, then
		/// three numbers, for example "7,((8,1),85),1.5,2,0.5".
		/// </summary>
		private static bool Parse_floating_limit(string value, out string err, out BaseEventParameter result) {
			// pattern1 keeps two closing parentheses at the end of group 2 and is tried first;
			// pattern2 is the fallback for a reference ending in a single closing parenthesis. The
			// number class allows digits, dots, exponents and minus signs but no plus sign.
			var pattern1 = new Regex(@"(\d+),(\(\(.*\)\)),([0-9.eE-]+),([0-9.eE-]+),([0-9.eE-]+)");
			var pattern2 = new Regex(@"(\d+),(\(\(.*\)),([0-9.eE-]+),([0-9.eE-]+),([0-9.eE-]+)");
			err = string.Empty;
			result = null;

			var s = SolviNor.Utils.ReduceParenthesis(value);
			var m = pattern1.Match(s);
			if (!m.Success) {
				m = pattern2.Match(s);
				if (!m.Success) {
					err = "Invalid expression";
					return false;
				}
			}

			var deviceRef = m.Groups[1].Value;
			var objectRef = SolviNor.Utils.CleanSpaces(m.Groups[2].Value);
			var limitEnable = m.Groups[3].Success ? m.Groups[3].Value : "0";
			var exceedingLimit = m.Groups[4].Success ? m.Groups[4].Value : "0";
			var deadband = m.Groups[5].Success ? m.Groups[5].Value : "0";

			// The reference text is parsed by BntDevObjPropListParser, whose err is returned
			// unchanged on failure.
			if (!BntDevObjPropListParser.TryParse(objectRef, out BacTypes.BntDevObjPropRef bntDev, out err)) {
				return false;
			}
			var objectRef_ = new BacDevObjPropRefEntry(bntDev.ObjectId, bntDev.ObjectInst, bntDev.PropertyId, bntDev.Index, bntDev.DeviceId);

			// uint.Parse can overflow on a long digit run and float.Parse here uses the current
			// culture; any exception becomes the one floating point error message.
			try {
				result = new EventParameterFloatingLimit(uint.Parse(deviceRef),
					objectRef_,
					float.Parse(limitEnable),
					float.Parse(exceedingLimit),
					float.Parse(deadband));
			} catch (Exception) {
				err = "Invalid floating point mumber in expression";
				return false;
			}

			return true;

		}

		/// <summary>
		/// Expects "processId,reference" inside the outer parentheses; group 2 takes everything
		/// after the first comma.
		/// </summary>
		private static bool Parse_command_failure(string value, out string err, out BaseEventParameter result) {
			var pattern = new Regex(@"(\d+),(.+)");

			err = string.Empty;
			result = null;
			var pass1 = SolviNor.Utils.RemoveOuterParenthesis(value);
			var m = pattern.Match(pass1);

			if (!m.Success || m.Groups.Count != 3) {
				err = "command_failure must have 2 groups of data";
				return false;
			}

			uint processIdentifier;

			// The digit run can still exceed the uint range, which TryParse rejects.
			if (!uint.TryParse(m.Groups[1].Value, out processIdentifier)) {
				err = "first element of command_failure must be an unsigned value";
				return false;
			}


			// Only the space-cleaned copy is compared with the empty "()"; any other reference is
			// re-wrapped from the raw group, so "((8,1),85)" becomes "(((8,1),85))" before
			// BntDevObjPropListParser sees it.
			string expr2 = SolviNor.Utils.CleanSpaces(m.Groups[2].Value);
			if (expr2 != "()") {
				expr2 = string.Format("({0})", m.Groups[2].Value);
			}

			if (!BntDevObjPropListParser.TryParse(expr2, out BntDevObjPropRef objRef, out err)) {
				return false;
			}

			var bntDevObjRef = new BacDevObjPropRefEntry(objRef.ObjectId,
				objRef.ObjectInst,
				objRef.PropertyId,
				objRef.Index,
				objRef.DeviceId);

			result = new EventParameterCommandFailure(processIdentifier, bntDevObjRef);
			return true;
		}

		/// <summary>
		/// Expects "processId,[choice]payload" where pattern2 allows choice 0 or 1 only.
		/// </summary>
		private static bool Parse_change_of_value(string value, out string err, out BaseEventParameter result) {
			var pattern1 = new Regex(@"(\d+),(.+)");
			var pattern2 = new Regex(@"\[([01])\](.*)");

			err = string.Empty;
			result = null;

			var pass1 = SolviNor.Utils.RemoveOuterParenthesis(value);
			var m1 = pattern1.Match(pass1);

			if (!m1.Success || m1.Groups.Count != 3) {
				err = "change_of_value must have 2 groups of data";
				return false;
			}

			uint processIdentifier;

			if (!uint.TryParse(m1.Groups[1].Value, out processIdentifier)) {
				err = "first element of change_of_value must be an unsigned value";
				return false;
			}

			// The second element goes through RemoveOuterParenthesis again before the [n]xxx
			// match.
			var pass2 = SolviNor.Utils.RemoveOuterParenthesis(m1.Groups[2].Value);
			var m2 = pattern2.Match(pass2);
			if (!m2.Success || (m2.Groups.Count != 3)) {
				err = "second element of change_of_value must be a [n]xxx";
				return false;
			}

			uint choice;
			if (!uint.TryParse(m2.Groups[1].Value, out choice)) {
				err = "change_of_value contains invalid choice value";
				return false;
			}

			float realValue = 0;
			// Defaults so the member not used by the chosen variant is passed as 0 or an empty
			// array.
			bool[] bits = new bool[0];

			// Choice 1 reads the payload as a float, so "[1]2.5" gives realValue 2.5 and no bits;
			// choice 0 leaves realValue 0 and converts the payload with GetBoolArray.
			if (choice == 0x01) {
				if (!float.TryParse(m2.Groups[2].Value, out realValue)) {
					err = "change_of_value contains invalid real value";
					return false;
				}
			} else {
				bits = BACnetProperties._utils.PropertyValue.GetBoolArray(m2.Groups[2].Value);
			}

			// choice is 0 or 1 here, so the byte cast keeps its value.
			result = new EventParameterChangeOfValue(processIdentifier, (byte)choice, bits, realValue);

			return true;
		}

		private static bool Parse_change_of_state(string value, out string err, out BaseEventParameter result) {
			var pattern1 = new Regex(@"(\d+),(.+)");
			// Each match is one "([type] value)" pair with an optional trailing comma; Matches
			// collects every pair, so "([2]0),([2]3)" gives types {2,2} and values {0,3}.
			// Unmatched text between pairs is skipped.
			var pattern2 = new Regex(@"\(\[(\d+)]\s*(\d+)\),?");

			err = string.Empty;
			result = null;

			var pass1 = SolviNor.Utils.RemoveOuterParenthesis(value);
			var m1 = pattern1.Match(pass1);

			if (!m1.Success || m1.Groups.Count != 3) {
				err = "change_of_state must have 2 groups of data";
				return false;
			}

			uint processIdentifier;

			if (!uint.TryParse(m1.Groups[1].Value, out processIdentifier)) {
				err = "first element of change_of_state must be an unsigned value";
				return false;
			}

			var m2 = pattern2.Matches(SolviNor.Utils.RemoveOuterParenthesis(m1.Groups[2].Value));
			if (m2.Count > 0) {
				uint[] stateType, value1;
				try {
					// ToArray forces each uint.Parse inside the try, so an overflowing number is
					// caught here.
					stateType = m2.Cast<Match>().Select(g => uint.Parse(g.Groups[1].Value)).ToArray();
					value1 = m2.Cast<Match>().Select(g => uint.Parse(g.Groups[2].Value)).ToArray();
				} catch (Exception) {
					err = "change_of_state contains non integer values";
					return false;
				}

				// Distinct must leave exactly one type, so {2,2} passes and {2,3} fails; since
				// m2.Count is positive the array cannot be empty.
				uint[] kind = stateType.Distinct().ToArray();


				if (kind.Length != 1) {
					err = "all change_of_state types must be of the same type";
					return false;
				}

				result = new EventParameterChangeOfState(processIdentifier, kind.SingleOrDefault(), value1);

			} else {
				err = "invalid value in state type or value";
				return false;
			}

			return true;
		}

		private static bool Parse_change_of_bitstring(string value, out string err, out BaseEventParameter result) {
			err = string.Empty;
			result = null;

			// Group 1 is the process id, group 2 the first parenthesised group without a nested
			// ")", holding the referenced bitstring, and group 3 everything after the next comma,
			// holding the bitstring values. For "3,(1,0,1),(1,0,0),(0,1,1)" the groups are "3",
			// "(1,0,1)" and "(1,0,0),(0,1,1)".
			var regexA = new Regex(@"(\d+),(?=\()(\([^)]*\)),(.*)");


			var pass1 = SolviNor.Utils.RemoveOuterParenthesis(value);

			var m1 = regexA.Match(pass1);

			if (!m1.Success || m1.Groups.Count != 4) {
				err = "change_of_bitstring must have 3 groups of data";
				return false;
			}

			uint processIdentifier;

			if (!uint.TryParse(m1.Groups[1].Value, out processIdentifier)) {
				err = "first element of change_of_bitstring must be an unsigned value";
				return false;
			}

			bool[] referencedBitstring = BACnetProperties._utils.PropertyValue.GetBoolArray(SolviNor.Utils.RemoveOuterParenthesis(m1.Groups[2].Value));
			bool[][] bitstringValues = new bool[0][];
			var reference = SolviNor.Utils.RemoveOuterParenthesis(m1.Groups[3].Value);

			// An empty remainder leaves bitstringValues with zero entries; otherwise each group
			// split at "),(" becomes one bool array, in input order.
			if (reference != string.Empty) {
				var alreadySeen = splitter1.Split(reference);
				bitstringValues = new bool[alreadySeen.Length][];
				var i = 0;
				foreach (var current in alreadySeen) {
					bitstringValues[i++] = BACnetProperties._utils.PropertyValue.GetBoolArray(SolviNor.Utils.RemoveOuterParenthesis(current));
				}
			}

			result = new EventParameterChangeOfBitstring(processIdentifier, referencedBitstring, bitstringValues);
			return true;
		}

		/// <summary>
		/// Expects exactly three uint values, passed in order; "10, 20, 30" splits into three
		/// parts.
		/// </summary>
		private static bool Parse_unsigned_range(string value, out string err, out BaseEventParameter result) {
			err = string.Empty;
			result = null;

			var parts = splitter.Split(SolviNor.Utils.RemoveOuterParenthesis(value));

			if (parts.Length != 3) {
				err = "unsigned-range must have 3 unsigned values";
				return false;
			}

			try {
				// ToArray forces every uint.Parse inside the try, so a non-number or overflow
				// gives the same message as a wrong count.
				var nums = parts.Select(uint.Parse).ToArray();
				result = new EventParameterUnsignedRange(nums[0], nums[1], nums[2]);
				return true;
			} catch {
				err = "unsigned-range must have 3 unsigned values";
				return false;
			}

		}

		/// <summary>
		/// Same scheme as unsigned_range with exactly two uint values.
		/// </summary>
		private static bool Parse_buffer_ready(string value, out string err, out BaseEventParameter result) {
			err = string.Empty;
			result = null;

			var parts = splitter.Split(SolviNor.Utils.RemoveOuterParenthesis(value));

			if (parts.Length != 2) {
				err = "buffer-ready must have 2 unsigned values";
				return false;
			}

			try {

				var nums = parts.Select(uint.Parse).ToArray();
				result = new EventParameterBufferReady(nums[0], nums[1]);
				return true;
			} catch {
				err = "buffer-ready must have 2 unsigned values";
				return false;
			}
		}

		/// <summary>
		/// The first of four values is a uint and the remaining three are floats parsed with the
		/// current culture.
		/// </summary>
		private static bool Parse_out_of_range(string value, out string err, out BaseEventParameter result) {
			err = string.Empty;
			result = null;

			var parts = splitter.Split(SolviNor.Utils.RemoveOuterParenthesis(value));
			if (parts.Length != 4) {
				err = "out_of_range must have 4 values";
				return false;
			}

			try {
				var first = uint.Parse(parts[0]);
				var nums = parts.Skip(1).Select(float.Parse).ToArray();
				result = new EventParameterOutOfRange(first, nums[0], nums[1], nums[2]);
				return true;
			} catch {
				err = "buffer-out_of_range must have 4 values";
				return false;
			}

		}

		#endregion Private functions
	}
}
