/*
 * Validates, encodes and maps the model-name property (id 70) of a server object. CheckSrv lets an
 * absent or empty value pass, but a present value must not be mapped and must be at most 64
 * characters long. CompileSrv encodes it as a string, and Map only reports an error because a
 * mapped value is never accepted.
 */
using System.Collections.Generic;
using DalmeVio.Lanverex.LabelUtilities;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class model_name : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public model_name(BaseObject parentObject)
            : base(70, "model-name", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // The property is optional, so when there is nothing to check no error is counted.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            // With the limit of 64, a 64-character name passes, while a 65-character one adds a
            // report line and counts one error.
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64))
            {
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // No mapping is produced, which matches CheckSrv refusing a mapped value.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
