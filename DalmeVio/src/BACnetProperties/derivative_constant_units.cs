/*
 * Describes the derivative-constant-units property (id 27), an engineering-unit value. CheckSrv
 * first checks its pairing with derivative-constant; for a present entry it then counts read-only,
 * not-mapped and unit-name failures. CompileSrv encodes the value through the long-name-to-id
 * table. Map only reports an error, because this property may not be mapped.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;

namespace DalmeVio.BACnetProperties
{
    public class derivative_constant_units : BaseProperty
    {
        /// <summary>
        /// Format text for an unknown unit; {0} receives the raw value.
        /// </summary>
        private const string Msg2 = "Unit \"{0}\" is not a valid unit";

        public derivative_constant_units(BaseObject parentObject)
            : base(27, "derivative-constant-units", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            // Mirrors the call in derivative_constant with the two names swapped; a failure
            // returns 1 at once.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "derivative-constant", ref strReport, Name)) return 1;
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            int errorCount = 0;
            // The error is counted when the read-only verify fails, as in most other properties.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                errorCount++;
            // Counted on top of any read-only error, so with the unit check below the largest
            // total is 3.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errorCount++;
            uint unitId;
            // A value passes when it equals one of the long names in the units map or parses as an
            // unsigned number, so a numeric value is accepted without being looked up in the map;
            // text that matches neither adds one error.
            if (!BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value) &&
                !uint.TryParse(bntProperty.Value, out unitId))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg2, bntProperty.Value)));
                errorCount++;
            }
            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // LongName2Id is passed so the helper can turn a unit long name into its id for
            // encoding.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty,
                    objectBlock, BACnetEngineeringUnitsMap.LongName2Id, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
