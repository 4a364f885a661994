/*
 * Handles number-of-apdu-retries (id 73). The property must be present, must be given as a value
 * rather than a mapping, and must lie between 0 and 10. It is encoded as an unsigned value, and
 * mapping is refused.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class number_of_apdu_retries : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public number_of_apdu_retries(BaseObject parentObject)
            : base(73, "number-of-apdu-retries", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An absent property fails here and counts one error; the report line is written by
            // the helper.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            int n = 0;
            // With bounds 0 and 10, a value of 3 passes, while 11 adds a report line and makes n
            // equal 1.
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, bntProperty, 0, 10))
            {
                n++;
            }

            return n;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // No mapping is produced, matching CheckSrv's ban on mapped values.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
