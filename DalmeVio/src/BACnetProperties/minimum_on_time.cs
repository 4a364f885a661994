/*
 * Checks, compiles and maps the "minimum-on-time" property as an unsigned value, in the same way
 * as the minimum-off-time handler. CheckSrv returns 0 for absent, empty or media values without
 * parsing them. Otherwise it returns 1 after reporting the parser's error when GetUint32 yields
 * null. CompileSrv encodes the value as unsigned, and Map maps it with read direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class minimum_on_time : BaseProperty
    {
		public minimum_on_time(BaseObject parentObject)
			: base(67, "minimum-on-time", parentObject)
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
			// The errs counter can reach at most 1 here, because a single parse is the only check
			// left after the early returns.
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
