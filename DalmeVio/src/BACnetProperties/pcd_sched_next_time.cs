/*
 * Handles pcd_sched_next_time (identifier 65514), whose only check is the must-be-mapped rule and
 * whose value is mapped through MappingUnsignedValue in the Write direction. CheckSrv returns 0
 * when VerifyIfPresentMustBeMapped accepts the property and 1 otherwise. CompileSrv writes an
 * invalid-value placeholder only for media values, so a non-media value adds nothing to output.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class pcd_sched_next_time : BaseProperty
	{
		private const string Msg1 = "Property contain invalid value {0}";

		public pcd_sched_next_time(BaseObject parentObject) : base(65514, "pcd_sched_next_time", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			// Null and absent properties are handled inside VerifyIfPresentMustBeMapped; this
			// method never dereferences bntProperty itself.
			if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
				return 0;

			return 1;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			if (!PropertyValue.isMedia(bntProperty)) return;
			PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> Output)
		{
			PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
				PcdDataDirection.Write, symbolTable, mappingList, Output);
		}
	}
}
