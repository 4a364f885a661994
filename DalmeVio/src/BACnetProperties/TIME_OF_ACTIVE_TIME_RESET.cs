/*
 * Checks the time-of-active-time-reset property as a read-only, unmapped date-time. Through
 * VerifyOptionalUnlessPresent it may be left out only when elapsed-active-time is not defined.
 * CompileSrv encodes it as a date-time entry, Map only reports an error, and GetSramSize gives its
 * size for non-media values.
 */
using System.Collections.Generic;

using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class time_of_active_time_reset: BaseProperty
    {
        private const string Msg1 = "Property is required, because elapsed-active-time is defined";
        public time_of_active_time_reset(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_OF_ACTIVE_TIME_RESET, "time-of-active-time-reset", parentObject)
        {

        }

        /// <summary>
        /// Each gate returns 1 at its first failure, so at most one error is reported per call. The
        /// order is: requirement tied to elapsed-active-time, then absent or empty passes with 0,
        /// then not mapped, read-only, a quick validity test and finally the full parse.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "elapsed-active-time", ref strReport, this.Name)) { return 1; }
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // no stack engineering done so far
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

            // property access type : must be readonly
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;

            // A value that the quick validity test rejects is reported with the fixed Msg1 text,
            // not with a parser reason; only the TryParse path below reports the parser's own err.
            if (!BntDateTimeParser.IsValid(bntProperty.Value)) { strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg1)); return 1; }

            BACnetDateTime dateTime;
            string err;
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateTime, out err)) { strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err)); return 1; }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileDateTimeEntry(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
           MapErrorReport(bntObject, bntProperty, output);
        }

        /// <summary>
        /// A media-bound value needs no size here; any other value gets 4, the same figure
        /// time_of_state_count_reset returns.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyValue.isMedia(bntProperty)) { return 0; }
            return 4;
        }
    }
}
