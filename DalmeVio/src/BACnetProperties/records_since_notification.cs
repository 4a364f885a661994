/*
 * Checks, encodes and sizes records-since-notification, a read-only counter that is required only
 * when VerifyIsRequiredIfSupportIr demands it. CheckSrv accepts an absent or empty value once that
 * condition holds and rejects a mapped value. After that it counts a non-read-only access and a
 * value rejected by GetUint32 as separate errors. GetSramSize reserves memory only for literal
 * values, and Map only reports an error.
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
    public class records_since_notification : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public records_since_notification(BaseObject parentObject)
            : base(BacPropertyEnum.RecordsSinceNotification, "records-since-notification", parentObject)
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
            // Getting past the conditional requirement with an empty value means none is needed,
            // so 0 is returned.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            // Both the access check and the value check run, so the result is 0, 1 or 2. Example:
            // a writable property holding non-numeric text gives 2.
            int ec = 0;

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }

            String ErrorMsg;
            // Uses GetUint32, where record_count and total_record_count use GetUint.
            if (PropertyValue.GetUint32(bntProperty, out ErrorMsg) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, ErrorMsg));
                ec++;
            }

            return ec;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // A media-bound property gets no memory block, so it adds nothing to the object's SRAM
            // total.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;   // do not take space for media properties (ie. no memory block is allocated for them)
            }
            else
            {
                // One unsigned counter; sizeof(uint) is 4 in C#, so 4 bytes are reserved.
                return 1 * sizeof(uint);
            }
        }
    }
}
