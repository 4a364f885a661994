/*
 * Describes the derivative-constant property (id 26), a real number paired with
 * derivative-constant-units. CheckSrv first checks that pairing, then accepts an absent, empty or
 * mapped entry, and otherwise requires a real. It reports at most one error. CompileSrv encodes
 * the real value and Map binds it as an input.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;
using DalmeVio.Parser.BacTypes;
namespace DalmeVio.BACnetProperties
{
    public class derivative_constant : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public derivative_constant(BaseObject parentObject)
            : base(26, "derivative-constant", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            // The companion property is named by its text name, and derivative_constant_units
            // makes the same call naming this one, so each is checked against the other; a failure
            // returns 1 before anything else.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "derivative-constant-units", ref strReport, Name)) return 1;
            // Once the pairing check has passed, an absent or empty entry is not an error.
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (PropertyV.isMedia(bntProperty)) return 0;
            string errorMsg;
            // A literal that GetReal cannot read gives one error, reported with the message from
            // GetReal.
            if (!PropertyV.GetReal(bntProperty, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
			PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Input direction, like bias.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
