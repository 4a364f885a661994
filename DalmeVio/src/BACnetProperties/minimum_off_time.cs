/*
 * Checks, compiles and maps the "minimum-off-time" property as an unsigned value. CheckSrv skips
 * absent, empty or media values. Otherwise it counts one error, with the parser's message, when
 * GetUint32 returns null, so the result is always 0 or 1. CompileSrv encodes the value as
 * unsigned, and Map maps it with read direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class minimum_off_time : BaseProperty
    {
		public minimum_off_time(BaseObject parentObject)
			: base(66, "minimum-off-time", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			if (PropertyValue.isMedia(propertyToCheck))
			{
				return 0;
			}

			int errs = 0;
			string error;
			// GetUint32 signals failure by returning null and puts the reason in error, which is
			// reported under the property's own name.
			if (PropertyValue.GetUint32(propertyToCheck, out error) == null)
			{
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), propertyToCheck.Name, error));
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
			PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject,
				serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read,
				symbolTable, mappingList, output);
		}
	}
}
