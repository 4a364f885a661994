/*
 * Validates, compiles and maps the "location" property of a BACnet object. CheckSrv accepts an
 * absent or empty value. Otherwise it requires that the value is not mapped and that it passes the
 * string length check with 64 as the limit. CompileSrv encodes the value as a string through the
 * parent object's DataEncoder, and Map only writes an error report, so this property is never
 * mapped.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class location : BaseProperty
    {
		private const string Msg1 = "Property contain invalid value {0}";

		public location(BaseObject parentObject)
			: base(58, "location", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			// Each check returns on its first failure, so a mapped value is never length-checked
			// and produces one failed check rather than two.
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, propertyToCheck, 64))
			{
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileStringValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
