/*
 * Turns a fault-parameter expression shaped like ([code](...)) into a typed fault parameter,
 * following the same steps as the event-parameter parser: clean spaces, require outer parentheses,
 * check balance, read the bracketed code, then dispatch the tail. Only none, fault_state and
 * reference_flag are handled; other codes are reported as not implemented.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DrasaNo.BACEncoder;
using SolviNor;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser {
	public static class BntFaultParameterParser {

		private static readonly Regex patternEx = new Regex(@"\[(\d+)\]\s*(\(.*\)?)?", RegexOptions.IgnoreCase);
		private static readonly Regex splitter = new Regex(@"\s*,\s*");

		public static bool IsValid(string expr) {
			return BntFaultParameterParser.TryParse(expr, out BaseFaultParameter result, out string err);
		}

		public static bool TryParse(string expr, out BaseFaultParameter result, out string err) {
			result = null;
			err = string.Empty;

			expr = SolviNor.Utils.CleanSpaces(expr);
			if (!expr.StartsWith("(") || !expr.EndsWith(")")) {
				err = "Expression must start and and with parenthesis";
				return false;
			}

			// Here the outer parentheses go through RemoveOuterParenthesis rather than
			// ReduceParenthesis before the balance check.
			expr = SolviNor.Utils.RemoveOuterParenthesis(expr);

			if (!SolviNor.Utils.IsBalanced(expr)) {
				err = "Expression must have ballanced parenthesis";
				return false;
			}

			var m = patternEx.Match(expr);
			if (!m.Success) {
				err = "Expression is not correct";
				return false;
			}

			int code;
			if (!int.TryParse(m.Groups[1].Value, out code)) {
				err = "first value is incorrect";
				return false;
			}


			// The int is cast without a range check; unmatched values reach default.
			switch ((ValidFaultCode)code) {
				case ValidFaultCode.none:
					result = new BaseFaultParameter(ValidFaultCode.none);
					return true;

				case ValidFaultCode.fault_state:
					return Parse_fault_state(m.Groups[2].Value, out err, out result);

				case ValidFaultCode.reference_flag:
					return Parse_fault_status_flag(m.Groups[2].Value, out err, out result);

				default:
					err = string.Format("Code {0} is not implemented", code);
					return false;
			}
		}

		#region <<<<<<<<< Parse_fault_state

		private static bool Parse_fault_state(string value, out string err, out BaseFaultParameter result) {
			// Group 1 is the first number and group 2 repeats, so its Captures hold every number
			// inside the inner parentheses; "4,(1,2,3)" gives value1 4 and values {1,2,3}.
			var pattern = new Regex(@"(\d+),\((?:(\d+),?)*\)");

			err = string.Empty;
			result = null;
			var m = pattern.Match(SolviNor.Utils.RemoveOuterParenthesis(value));

			if (!m.Success || m.Groups.Count != 3) {
				return false;
			}

			// These uint.Parse calls sit outside any try, so an overflowing number throws to the
			// caller.
			var value1 = uint.Parse(m.Groups[1].Value);
			var values = m.Groups[2].Captures.Cast<Capture>().Select(x => uint.Parse(x.Value)).ToArray();

			// The capture count comes first, so "4,(1,2,3)" builds (3, 4, {1,2,3}).
			result = new FaultParameterFaultState((uint)values.Length, value1, values);
			return true;
		}


		#endregion >>>> Parse_fault_state
		/// <summary>
		/// The tail goes to BntDevObjPropListParser unchanged and its err is returned on failure;
		/// the parsed fields are then passed into a new BacDevObjPropRefEntry.
		/// </summary>
		private static bool Parse_fault_status_flag(string value, out string err, out BaseFaultParameter result) {
			err = string.Empty;
			result = null;


			if (!BntDevObjPropListParser.TryParse(value, out BntDevObjPropRef bntDevObjRef, out err)) {
				return false;
			}

			var bntDevObjRef1 = new BacDevObjPropRefEntry(
				bntDevObjRef.ObjectId,
				bntDevObjRef.ObjectInst,
				bntDevObjRef.PropertyId,
				bntDevObjRef.Index,
				bntDevObjRef.DeviceId);

			result = new FaultParameterFaultStatusFlag(bntDevObjRef1);
			return true;
		}
	}
}
