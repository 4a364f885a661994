/*
 * Checks and compiles the password_rd_dcc property, a string stored under identifier 65532, which
 * lies in BACnet's proprietary property range. CheckSrv ignores an absent or empty value, then
 * stops at the first failure of the not-mapped or 255-character check, so it returns at most 1.
 * CompileSrv encodes the value as a plain string, and Map only reports an error, matching the
 * not-mapped rule.
 */
using System.Collections.Generic;
using DrasaNo;
using SolviNor.Bnt;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class password_rd_dcc : BaseProperty
	{
		public password_rd_dcc(BaseObject parentObject) : base(65532, "password_rd_dcc", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			// Cannot be mapped
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

			// Max length is 255 characters
			if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 255)) return 1;

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
