/*
 * Validates, compiles and maps the BACnet event-algorithm-inhibit property (identifier 354) of a
 * server object as a boolean. CheckSrv returns the number of errors it appended to strReport. It
 * stops with 1 when the required-if-supported check fails, and with 0 when the property is absent,
 * empty or a media value. CompileSrv and Map hand the value to the shared boolean helpers in
 * PropertyUtils, and Map uses the Read direction.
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
	public class event_algorithm_inhibit : BaseProperty
	{
		public event_algorithm_inhibit(BaseObject parentObject) : base(354, "event-algorithm-inhibit", parentObject) {}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
				return 1;

			// An absent or empty property has already passed the requirement check, so there is
			// nothing further to validate.
			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			if (PropertyValue.isMedia(bntProperty)) return 0;

			var errorCount = 0;

			// only support true or false
			if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty)) 
				errorCount++;

			return errorCount;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
				PcdDataDirection.Read, symbolTable, mappingList,output);
		}
	}
}
