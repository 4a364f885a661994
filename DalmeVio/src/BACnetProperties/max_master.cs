/*
 * Handles the "max-master" property as an unsigned value that is compiled but not mapped. CheckSrv
 * skips absent or empty values and rejects a mapped value at once with 1. Otherwise it counts a
 * failure of the range check, which is given the bounds 1 and 127. Map only writes an error
 * report.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class max_master : BaseProperty
    {
		public max_master(BaseObject parentObject)
			: base(64, "max-master", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			// The range check is never reached for a mapped value, so such a value returns 1 even
			// if it is also out of range.
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			int errs = 0;
			if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, propertyToCheck, 1, 127))
			{
				errs++;
			}

			return errs;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
