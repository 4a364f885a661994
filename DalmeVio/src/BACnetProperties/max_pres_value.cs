/*
 * Checks, compiles and maps the "max-pres-value" property. It is typed as an unsigned integer for
 * an object whose ObjectInfo.ShortName is "AC" and as a real for every other object. CheckSrv
 * returns 0 for absent, empty or media values without parsing them. Otherwise it returns 1, with
 * the parser's error text, when the value does not parse as the chosen type. CompileSrv and Map
 * repeat the same "AC" test, and Map maps the value with read direction only.
 */
using System.Collections.Generic;
using System.Linq;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class max_pres_value : BaseProperty
    {
		public max_pres_value(BaseObject parentObject)
			: base(65, "max-pres-value", parentObject)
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

			string error;
			// For example, an "AC" object's value must parse through GetUint, while the same text
			// on any other object must parse through GetReal. The tests in CompileSrv and Map must
			// stay in step with this one.
			if (new string[] { "AC" }.Contains(bntObject.ObjectInfo.ShortName))
			{
				uint? val32 = PropertyValue.GetUint(propertyToCheck, out error);
				if (!val32.HasValue)
				{
					strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), propertyToCheck.Name, error));
					return 1;
				}
			}
			else
			{
				float? val = PropertyValue.GetReal(propertyToCheck, out error);
				if (!val.HasValue)
				{
					strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), propertyToCheck.Name, error));
					return 1;
				}
			}
			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			if (new string[] { "AC" }.Contains(bntObject.ObjectInfo.ShortName))
			{
				PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
			}
			else
			{
				PropertyUtils.CompileRealValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
			}
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			if (new string[] { "AC" }.Contains(bntObject.ObjectInfo.ShortName))
			{
				PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject,
					serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read,
					symbolTable, mappingList, output);
			}
			else
			{
				PropertyUtils.MappingRealValue(this.Parent.DataEncoder, bntObject,
					serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read,
					symbolTable, mappingList, output);
			}
		}
	}
}
