/*
 * Checks and compiles the event-message-texts-config property (identifier 352) as a string array.
 * It may not be mapped, so Map only reports an error through MapErrorReport. CheckSrv returns 1 if
 * the required-if-supported or not-mapped check fails, and 0 for an absent or empty value.
 * Otherwise it returns 1 when BntStringArrayParser rejects the value as an array of three strings.
 */
using System.Collections.Generic;
using DrasaNo;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class event_message_texts_config : BaseProperty
	{
		/// <summary>
		/// Format pattern for the report line, where {0} receives the raw property text.
		/// </summary>
		private const string Msg2 = "Must be a array of 3 strings {0}";

		public event_message_texts_config(BaseObject parentObject) : base(352, "event-message-texts-config", parentObject) {}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
				return 1;
			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			var retVal = 0;

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

			// Passes 3 as the required element count and true as the parser's flag; a rejected
			// value yields one error in total, not one per element.
			if (!BntStringArrayParser.IsValid(bntProperty.Value, 3, true))
			{
				string msg = string.Format(Msg2, bntProperty.Value);
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg));
				retVal++;
			}

			return retVal;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileStringArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
