/*
 * Checks and encodes log-interval, an optional unsigned property whose required access depends on
 * the logging-type property of the same object. CheckSrv skips an absent or empty value and
 * rejects a mapped one. It then reads logging-type and requires log-interval to be writable for
 * types 0 and 1 and read-only for type 2. CompileSrv encodes the value as unsigned, and Map only
 * reports an error.
 */
using System;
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
    public class log_interval : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        private const string Msg2 = "Property must be writable when logging-type is POLLED or COV";
        private const string Msg3 = "Property must be readonly when logging-type is TRIGGERED";

        public log_interval(BaseObject parentObject)
            : base(BacPropertyEnum.LogInterval, "log-interval", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An absent or empty log-interval is accepted, unlike logging-type, which CheckSrv in
            // logging_type requires to be present.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            // This lookup uses the name string, while the lookup above uses Id.
            BACnetBntProperty loggingTypeBntProperty = PropertyValue.getProperty(bntObject, "logging-type");
            // Without a logging-type, or with one mapped from media, there is nothing to compare
            // against; a missing logging-type is reported by its own check, not here.
            if (loggingTypeBntProperty == null || PropertyValue.isMedia(loggingTypeBntProperty))
            {
                return 0;
            }

            String ErrorMsg;
            // A logging-type that is neither a name nor an unsigned number is reported against
            // log-interval, because the writability rule cannot be decided.
            uint? lt = PropertyValue.GetEnumOrUint(loggingTypeBntProperty, BacPropertyEnum.BaCnetLoggingTypeRev, out ErrorMsg);
            if (lt == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, ErrorMsg));
                return 1;
            }
            // Values other than 0, 1 and 2 match no case, get no access rule, and the method
            // returns 0. Example: logging-type 2 with a writable log-interval fails
            // VerifyMustBeReadonly, so the result is 1.
            switch (lt)
            {
                case 0: // logging-type: LOGGING_POLLED
                case 1: // logging-type: COV
                    if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
                    {
                        return 1;
                    }
                    break;
                case 2: // logging-type: LOGGING_TRIGGERED
                    if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                    {
                        return 1;
                    }
                    break;
            }

            return 0;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoded as an unsigned value with the parent object's data encoder, the same as the
            // other counter-style properties.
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
