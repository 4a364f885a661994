/*
 * Handles the server-side instance-of property, which is optional. A missing or empty value
 * passes. A present value must not be mapped and must be no longer than 64 characters, and each
 * rule it breaks adds one to the returned count. The value is compiled as a string, and any
 * attempt to map it is reported as an error.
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
    public class instance_of : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public instance_of(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.instance_of, "instance-of", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Both a missing property (null) and a declared but empty one count as valid, and no
            // report line is added.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // Neither check returns early, so a value that is mapped and also too long yields 2.
            var errorCount = 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }
            //verify according to max string length
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64))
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
            // The string is compiled without further checks, so it relies on CheckSrv having run
            // first.
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,
            uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable,
            List<BaseMapping> mappingList, List<string> Output)
        {
            // This property cannot be mapped, so the base class reports the attempt into Output
            // instead.
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
