/*
 * Checks and compiles the priority-for-writing property (identifier 88) as an unsigned value.
 * CheckSrv stops with 1 when VerifyIsRequired fails. Otherwise it runs both the not-mapped check
 * and the 1-to-16 range check and counts each failure, so it returns 0, 1 or 2. Map only reports
 * an error, consistent with the not-mapped rule.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class priority_for_writing : BaseProperty
	{		
		public priority_for_writing(BaseObject parentObject) : base(88, "priority-for-writing", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			int errorCount = 0;

			if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
				return 1;

			// Unlike the early return above, both of these checks always run, so a mapped value
			// that is also out of range adds two errors.
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errorCount++;
			if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, bntProperty, 1, 16)) errorCount++;

			return errorCount;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> Output)
		{
			MapErrorReport(bntObject, bntProperty, Output);
		}
	}
}
