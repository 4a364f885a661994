/*
 * Handles the "local-time" property with no value checks, compilation or mapping. CheckSrv adds
 * one warning naming the property for every object it sees and returns 0, so it never adds to the
 * error count. CompileSrv and Map pass the property to the base class's error report helpers.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class local_time : BaseProperty
    {
		private const string Msg1 = "Property contain invalid value {0}";

		public local_time(BaseObject parentObject)
			: base(57, "local-time", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			// No property lookup comes before this line, so the warning is added even when the
			// object has no such property.
			strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format("TODO no checking for {0} {1}", this.Name, "")));
			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
