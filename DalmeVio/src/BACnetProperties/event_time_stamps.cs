/*
 * Validates, compiles and handles mapping for the event-time-stamps property (id 130). CheckSrv
 * accepts an absent or empty value, then requires it to be unmapped and read-only. It then checks
 * the text with BntTimeStampArrayParser. CompileSrv hands the value to the shared timestamp-array
 * encoder, Map passes it to MapErrorReport, and GetSramSize reserves fixed space unless the value
 * comes from media.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class event_time_stamps : BaseProperty {
        const string Msg1 = "Invalid time format {0}";

        public event_time_stamps(BaseObject parentObject)
                : base(130, "event-time-stamps", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A missing or empty property returns 0 before any other check, so the checks below
            // only ever see a present value.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                return 1;

            // An unparsable timestamp array is written to the report, but the method still falls
            // through to return 0, so this check never changes the result.
            if (!BntTimeStampArrayParser.IsValid(bntProperty.Value))
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(Msg1, bntProperty.Value)));

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileTimeStampArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty) {
            if (PropertyValue.isMedia(bntProperty))
                return 0;

            // The trailing comment gives three entries, and four bytes each makes 12; media-backed
            // values took the branch above and reserve 0.
            return 4 * 3;  //size of array 3
        }
    }
}
