/*
 * Checks, compiles and maps the "min-pres-value" property as a real for every object, with no
 * per-object type choice. CheckSrv returns 0 for absent, empty or media values. Otherwise it
 * returns 1 and records the parser's error when GetReal yields no value. CompileSrv encodes a
 * real, and Map maps it with read direction.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class min_pres_value : BaseProperty
    {
		public min_pres_value(BaseObject parentObject)
			: base(69, "min-pres-value", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			// Values for which isMedia holds are accepted here without parsing, so only the
			// remaining values are checked as reals.
			if (PropertyValue.isMedia(propertyToCheck))
			{
				return 0;
			}

			string error;
			float? val = PropertyValue.GetReal(propertyToCheck, out error);
			if (!val.HasValue)
			{
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), propertyToCheck.Name, error));
				return 1;
			}
			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileRealValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			PropertyUtils.MappingRealValue(this.Parent.DataEncoder, bntObject,
				serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read,
				symbolTable, mappingList, output);
		}
	}
}
