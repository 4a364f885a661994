/*
 * Checks and compiles the program-state property (identifier 92) as an enumerated value resolved
 * through BacPropertyEnum.BACnetProgramStateRev. It mirrors program-change, except that the value
 * must be read-only instead of writable. After VerifyIsRequired passes, CheckSrv counts one error
 * each for being mapped, not being read-only and an unresolvable value, returning 0 to 3.
 * CompileSrv encodes the value through the same table, and Map only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using SolviNor.Bnt;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class program_state : BaseProperty
	{
		private const string Msg1 = "Property contain invalid value {0}";

		public program_state(BaseObject parentObject) : base(92, "program-state", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			// Returning 1 here skips all the other checks, so a failed requirement counts as
			// exactly one error.
			if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
				return 1;

			var errorCount = 0;

			// Cannot be mapped
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errorCount++;

			// Must be readonly
			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errorCount++;

			// is a enumerated with one value in the list
			string err;
			// The resolved number is not kept here; CompileSrv is given the same table to encode
			// the value.
			if (!PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetProgramStateRev, out err).HasValue)
			{
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
				errorCount++;
			}

			return errorCount;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, 
				BacPropertyEnum.BACnetProgramStateRev, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> Output)
		{
			// NOT SUPPORTED
			MapErrorReport(bntObject, bntProperty, Output);
		}
	}
}
