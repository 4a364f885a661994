/*
 * Checks and compiles the protocol-version property, id 98. CheckSrv first insists that the
 * property exists, passing even a null lookup result to VerifyIsRequired, and then that it is not
 * mapped. It gives 1 on the first failure and 0 when both checks pass. CompileSrv encodes the
 * value as unsigned, and Map only reports through MapErrorReport.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class protocol_version : BaseProperty
	{
		private const string Msg1 = @"Property contain invalid value {0}";

		public protocol_version(BaseObject parentObject)
			: base(98, "protocol-version", parentObject)
		{
		}

		#region implementation for BaseProperty

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			// get bnt property
			var bntProperty = PropertyValue.getProperty(bntObject, this.Id);


			// Stopping here on failure keeps the mapping test from running against a property that
			// is absent.
			if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
			{
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}

		#endregion
	}
}
