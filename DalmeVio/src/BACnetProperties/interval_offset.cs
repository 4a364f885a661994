/*
 * Validates and compiles the interval-offset property (id 195) as an unsigned value. When the
 * property is missing or empty, CheckSrv fails only if a time-synchronization recipient property
 * exists. A present value must be unmapped, goes through the persistence step on "DE" objects, and
 * must lie in the range 0 to 1440. CompileSrv encodes it as unsigned, and Map only passes the
 * property to MapErrorReport.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class interval_offset : BaseProperty {
        public interval_offset(BaseObject parentObject)
            : base(195, "interval-offset", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (bntProperty == null || bntProperty.IsEmpty) {
                string msgIf = "property is required if time-synchronization-recipients or utc-time-synchronization-recipients are defined";

                BACnetBntProperty lpTimeSynchronizationRecipients = PropertyValue.getProperty(bntObject, "time-synchronization-recipients");
                BACnetBntProperty lpUtcTimeSynchronizationRecipients = PropertyValue.getProperty(bntObject, "utc-time-synchronization-recipients");

                // The recipient properties are tested only against null, not against IsEmpty as
                // this property was above; either one being found is enough to report the error
                // and return 1.
                if (lpTimeSynchronizationRecipients != null || lpUtcTimeSynchronizationRecipients != null) {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), "interval-offset", msgIf));
                    return 1;
                }
                return 0;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            if (bntObject.ObjectInfo.ShortName == "DE") {
                // The return value is ignored, so this call never ends the check early; it runs
                // only for objects whose short name is "DE".
                PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);
            }

            // Values outside 0 to 1440, for example 1500, are reported by Verify_minmaxuint and
            // return 1.
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, bntProperty, 0, 1440))
                return 1;

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
