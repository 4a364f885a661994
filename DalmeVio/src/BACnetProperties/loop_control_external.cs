/*
 * Checks and compiles the optional loop-control-external property of a server object. A missing or
 * empty value passes. A present value must not be mapped and must be a boolean, and each failure
 * adds one. The value compiles as a boolean, and mapping is refused.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class loop_control_external : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public loop_control_external(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.loop_control_external, "loop-control-external", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An absent or empty value is valid and produces no report line.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // Both checks below always run, so a mapped non-boolean value scores 2.
            var errorCount = 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }
            // The boolean helper writes its own report line when the text is not accepted as a
            // bool.
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty))
            {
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
            // Compiled as a boolean through the shared helper, which relies on CheckSrv having
            // accepted the text.
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // This property cannot be mapped, and the base class reports the attempt.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
