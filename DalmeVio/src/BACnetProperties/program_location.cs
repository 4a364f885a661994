/*
 * Checks and compiles the optional program-location property (identifier 91) as a string of at
 * most 64 characters that may not be mapped. CheckSrv returns 0 for an absent or empty value.
 * Otherwise both checks run and each failure adds one, giving 0, 1 or 2. CompileSrv encodes a
 * plain string, and Map only reports an error.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class program_location : BaseProperty
	{
		private const string Msg1 = "Property contain invalid value {0}";

		public program_location(BaseObject parentObject) : base(91, "program-location", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			var retVal = 0;

			// Cannot be mapped
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) retVal++;

			// Max length is 64 characters
			if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64)) retVal++;

			return retVal;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> Output)
		{
			// No mapping
			MapErrorReport(bntObject, bntProperty, Output);
		}
	}
}
