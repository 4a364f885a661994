/*
 * Checks, compiles and maps the "low-limit" property, whose value type depends on the owning
 * object. It is an unsigned integer for an object whose ObjectInfo.ShortName is "AC" and a real
 * for every other object. CheckSrv first runs the required-if rule, then skips absent, empty or
 * media values, and otherwise confirms that the value parses as the chosen type. CompileSrv and
 * Map apply the same "AC" test to pick the unsigned or real helper, and Map always maps with read
 * direction.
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
    public class low_limit : BaseProperty
    {
		public low_limit(BaseObject parentObject)
			: base(59, "low-limit", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{

			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);

			// This runs before the null check so that a missing property still reaches the
			// required-if rule, which may receive null here.
			if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, propertyToCheck, this.Name))
			{
				return 1;
			}

			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			if (PropertyValue.isMedia(propertyToCheck))
			{
				return 0;
			}

			string error;
			// The same single-entry "AC" list appears in CompileSrv and Map. Changing it here
			// alone would let a value be checked as one type and compiled or mapped as another.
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
