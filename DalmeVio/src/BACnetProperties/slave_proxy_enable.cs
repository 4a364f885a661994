/*
 * Validates and compiles the slave-proxy-enable property as an array of booleans. CheckSrv ignores
 * absent or empty values and requires the property to be unmapped and read-only. It then rejects
 * any value GetBoolArray cannot read. CompileSrv encodes the value with the boolean-array
 * compiler, and Map reports mapping as an error.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
	public class slave_proxy_enable : BaseProperty
	{
		public slave_proxy_enable(BACnetObjects.BaseObject parentObject) : base(172, "slave-proxy-enable", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, Id);

		    if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;
            // The order of the checks decides which single error is reported: the mapping check
            // first, then the read-only check, then the value.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;

            string errMessage;
            var Res = PropertyValue.GetBoolArray(bntProperty, out errMessage);
            if (Res == null)
            {
                // The errMessage from GetBoolArray is not used; the report quotes the raw value
                // instead.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, $"property contains invalid value: \"{bntProperty.Value}\""));
                return 1;
            }

            return 0;
        }

		public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			throw new NotImplementedException();
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileBooleanArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
		{
			throw new NotImplementedException();
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			// A mapping request writes an error line instead of a mapping.
			MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
