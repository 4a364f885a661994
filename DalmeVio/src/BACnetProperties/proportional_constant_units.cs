/*
 * Checks and compiles the proportional-constant-units property (identifier 94), which names an
 * engineering unit. CheckSrv first applies VerifyOptionalUnlessPresent and passes it the name
 * "proportional-constant", so that rule can depend on that other property. It then returns 0 for
 * an absent or empty value. Otherwise it counts one error each for not being read-only, being
 * mapped and an invalid unit. CompileSrv encodes the unit through
 * BACnetEngineeringUnitsMap.LongName2Id.
 */
using System.Collections.Generic;
using SolviNor;
using SolviNor.Bnt;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class proportional_constant_units : BaseProperty
	{
		private const string Msg2 = "Unit \"{0}\" is not a valid unit";

		public proportional_constant_units(BaseObject parentObject) : base(94, "proportional-constant-units", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "proportional-constant",
				ref strReport, Name)) 
				return 1;

			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			var _errorCount = 0;

			// must be readonly
			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) _errorCount++;

			// Cannot be mapped
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) _errorCount++;

			// must be a valid engineering unit
			uint uintvalue;
			// A value passes if it matches one of the long unit names or parses as an unsigned
			// 32-bit integer. For example, "42" fails the name lookup but succeeds in
			// uint.TryParse, so it passes without 42 being looked up in the map at all.
			if (!BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value) && !uint.TryParse(bntProperty.Value, out uintvalue))
			{
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, 
					string.Format(Msg2, bntProperty.Value)));
				_errorCount++;
			}

			return _errorCount;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock,
				BACnetEngineeringUnitsMap.LongName2Id, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
