/*
 * Checks and compiles the integral-constant-units property of a server object. It first applies
 * the pairing rule with integral-constant, mirroring the check in that property. A present value
 * must then be read-only, must not be mapped, and must be either a known unit long name or an
 * unsigned integer. Each broken rule adds one to the result. The value compiles as an enumeration
 * through the unit-name table, and mapping is refused.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class integral_constant_units : BaseProperty
    {
        private const string Msg2 = "Unit \"{0}\" is not a valid unit";

        public integral_constant_units(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.integral_constant_units, "integral-constant-units", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A failed pairing with integral-constant returns 1 before any other rule is tested.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "integral-constant", ref strReport,
                Name))
            {
                return 1;
            }

            // After the pairing rule, a missing or empty units value is valid.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // The three checks below all run, so the result ranges from 0 to 3.
            var errorCount = 0;

            // As with the other checks, a false result here counts as an error.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }


            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }

            uint value;
            // The text passes if it equals a value in Id2LongName, found by a linear search over
            // the values, or if it parses as uint. For example, "62" passes through the numeric
            // parse whatever the table holds, while "-5" fails the parse. The parsed number is
            // discarded.
            if (!(BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value)
                  || uint.TryParse(bntProperty.Value, out value)))
            {
                // The report quotes the offending text through Msg2, so "xyz" becomes: Unit "xyz"
                // is not a valid unit.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name,
                    string.Format(Msg2, bntProperty.Value)));
                errorCount++;
            }
            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacServerObjectBlock objectBlock, List<string> output)
        {
            // The enum compiler is given the LongName2Id table, so a name accepted by the check is
            // resolved through that table.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BACnetEngineeringUnitsMap.LongName2Id, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,
            uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable,
            List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not allowed for this property, and the base class reports the attempt.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
