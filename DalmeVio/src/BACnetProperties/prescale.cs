/*
 * Checks and compiles the prescale property (identifier 185), whose text must parse as a signed
 * sequence and which may not be mapped. CheckSrv returns 0 for an absent or empty value, 1 at the
 * first failed check, and 0 otherwise, so it never reports more than one error. CompileSrv uses
 * the dedicated prescale encoder, and Map only reports an error.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Logger;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
	public class prescale : BaseProperty
	{
		private const string Msg1 = "Property contain invalid value {0}";

		public prescale(BaseObject parentObject) : base(185, "prescale", parentObject) { }

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

			if (bntProperty == null || bntProperty.IsEmpty)
				return 0;

			// Cannot be mapped
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

			int[] integers;
			string err;
			// The parsed integers are discarded because only success matters here. On failure, the
			// parser's own message in err goes into the report under the property's name.
			if (!BntSignedSequenceParser.TryParse(bntProperty.Value, out integers, out err))
			{
				strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), 
					bntProperty.Name, err));
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompilePrescaleValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
		{
			MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
