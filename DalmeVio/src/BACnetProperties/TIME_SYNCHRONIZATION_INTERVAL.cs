/*
 * Checks and encodes the time-synchronization-interval property as a writable, unmapped unsigned
 * value. It becomes required as soon as either time-synchronization-recipients or
 * utc-time-synchronization-recipients is present. The persistence rule is applied as a warning
 * with a fix, not as an error. Map only reports an error.
 */
using System.Collections.Generic;

using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;


namespace DalmeVio.BACnetProperties
{
    public class time_synchronization_interval: BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public time_synchronization_interval(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_SYNCHRONIZATION_INTERVAL, "time-synchronization-interval", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            // When absent, either recipients property makes this one required. For example, an
            // object with only utc-time-synchronization-recipients and no interval gets one error
            // and returns 1; with neither recipients property it passes with 0.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                var msg1 = @"property is required if time-synchronization-recipients or utc-time-synchronization-recipients are defined";
                var bntProperty1 = PropertyValue.getProperty(bntObject, @"time-synchronization-recipients");
                var bntProperty2 = PropertyValue.getProperty(bntObject, @"utc-time-synchronization-recipients");
                if (bntProperty1 != null || bntProperty2 != null)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), @"time-synchronization-interval", msg1));
                    return 1;
                }
                return 0;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;
            // The value is checked against the bounds 0 and 1440 before the access type; the first
            // failing gate returns 1.
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, bntProperty, 0, 1440)) return 1;
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty)) return 1;

            // check and fix must be persistent 
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);
            
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
