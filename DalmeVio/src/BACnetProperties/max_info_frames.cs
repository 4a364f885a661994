/*
 * Handles the "max-info-frames" property as an unsigned value that is compiled but not mapped.
 * CheckSrv skips absent or empty values, then runs both the not-mapped check and the read-only
 * check, and each failure adds to the error count. Map only writes an error report.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class max_info_frames : BaseProperty
    {
		public max_info_frames(BaseObject parentObject)
			: base(63, "max-info-frames", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			// Both checks always run, so a value that is mapped and also writable returns 2
			// instead of stopping at the first failure.
			int errs = 0;
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, propertyToCheck))
			{
				errs++;
			}

			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, propertyToCheck))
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
