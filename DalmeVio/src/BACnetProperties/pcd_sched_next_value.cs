/*
 * Handles pcd_sched_next_value (identifier 65513) the same way as pcd_sched_next_time, except that
 * Map goes through MappingAnyValue rather than the unsigned helper, still in the Write direction.
 * CheckSrv's result is 0 or 1 and comes solely from the must-be-mapped check. CompileSrv emits an
 * invalid-value placeholder only when the value is media.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class pcd_sched_next_value : BaseProperty
	{
		private const string Msg1 = "Property contain invalid value {0}";

		public pcd_sched_next_value(BaseObject parentObject) : base(65513, "pcd_sched_next_value", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
				return 0;

			return 1;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			if (!PropertyValue.isMedia(bntProperty)) return;
			PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			// Uses the any-value helper, so unlike pcd_sched_next_time the mapped value does not
			// go through the unsigned mapping path.
			PropertyUtils.MappingAnyValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
				PcdDataDirection.Write, symbolTable, mappingList, output);
		}
	}
}
