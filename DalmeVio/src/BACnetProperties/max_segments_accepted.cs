/*
 * Handles the "max-segments-accepted" property. It is compiled as an unsigned value through the
 * parent's DataEncoder but has no value checks and is not mapped. CheckSrv adds one warning naming
 * the property for every object and returns 0, and Map only writes an error report.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class max_segments_accepted : BaseProperty
    {
		private const string Msg1 = "Property contain invalid value {0}";

		public max_segments_accepted(BaseObject parentObject)
			: base(167, "max-segments-accepted", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			// No lookup comes before this line, so the warning is added even when the property is
			// absent.
			strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format("TODO no checking for {0} {1}", this.Name, "")));
			return 0;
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
