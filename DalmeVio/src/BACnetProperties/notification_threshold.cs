/*
 * Checks, encodes and refuses mapping for notification-threshold, an unsigned property that is
 * required only under a condition checked by VerifyIsRequiredIfSupportIr. Once that requirement
 * holds, CheckSrv lets an absent or empty value pass and rejects a mapped one. Its text is not
 * parsed here, and CompileSrv encodes it as unsigned.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetCliProperties;
using DalmeVio.Parser;
using DrasaNo;
using SolviNor;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.BACnetProperties
{
    public class notification_threshold : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public notification_threshold(BaseObject parentObject)
            : base(BacPropertyEnum.NotificationThreshold, "notification-threshold", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            {
                // required only if supporting INTRINSIC_REPORTING parameter
                return 1;
            }
            // Reached only after the conditional requirement passed, so an empty value at this
            // point is allowed and returns 0.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            return 0;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not supported, so every call reports an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
