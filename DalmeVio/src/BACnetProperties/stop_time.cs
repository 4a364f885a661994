/*
 * Validates and encodes stop-time with the same rules as start_time: present, unmapped, passed
 * through the persistence warning-and-fix helper, writable and parseable as a date-time. Failures
 * after the mapping check are counted, so a read-only value with unparseable text returns 2.
 * CompileSrv writes a date-time entry, and Map only reports an error.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetCliProperties;
using DalmeVio.Parser;
using DrasaNo;
using SolviNor;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.BACnetProperties
{
    public class stop_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public stop_time(BaseObject parentObject)
            : base(BacPropertyEnum.StopTime, "stop-time", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            // Called with 0 as in start_time; its result is not used and never changes the
            // returned count.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);

            int ec = 0;
            // A writability failure is counted, not returned, so the parse check still runs.
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }

            BACnetDateTime dateTime;
            String ErrorMsg;
            // The parsed value is thrown away; only success or failure matters, and ErrorMsg
            // supplies the report text.
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateTime, out ErrorMsg))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, ErrorMsg));
                ec++;
            }

            return ec;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoded with the same date-time routine as start_time.
            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not supported, so every call reports an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
