/*
 * Handles the event-detection-enable property (identifier 353) like event-algorithm-inhibit, but
 * adds a read-only rule and maps in the Write direction. CheckSrv returns 1 if the
 * required-if-supported or read-only check fails, and 0 for an absent, empty or media value.
 * Otherwise it returns 1 or 0 from the boolean check.
 */
using System.Collections.Generic;
using DrasaNo;
using SolviNor;
using SolviNor.Bnt;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class event_detection_enable : BaseProperty
	{
		public event_detection_enable(BaseObject parentObject) : base(353, "event-detection-enable", parentObject) {}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
				return 1;

			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			// The read-only check runs before the media test, so a media value that is not
			// read-only still counts as one error.
			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;
			if (PropertyValue.isMedia(bntProperty)) return 0;

			var errorCount = 0;

			// only support true or false
			if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty)) errorCount++;

			return errorCount;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			
			// Write here, where event-algorithm-inhibit passes Read, is the only difference
			// between the two properties' Map paths.
			PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
				PcdDataDirection.Write, symbolTable, mappingList,output);
		}
	}
}
