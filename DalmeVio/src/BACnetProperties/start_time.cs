/*
 * Validates and encodes start-time, a date-time property that must be present, unmapped and
 * writable. After the presence and mapping checks, CheckSrv applies the persistence
 * warning-and-fix helper. It then counts a writability failure and a date-time parse failure
 * separately, so one call can report both. CompileSrv writes the value as a date-time entry, and
 * Map only reports an error. stop_time follows the same steps.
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
    public class start_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public start_time(BaseObject parentObject)
            : base(BacPropertyEnum.StartTime, "start-time", parentObject)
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
            // The helper's result is not used, so it never adds to the error count. It runs before
            // the writability and parse checks.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);
            int ec = 0;
            // Counted rather than returned, so the date-time parse below still runs and can add a
            // second error.
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }

            BACnetDateTime dateTime;
            String ErrorMsg;
            // dateTime is not used afterwards. Only whether the text parses matters here, and
            // ErrorMsg supplies the report text when it does not.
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
            // Encodes the raw value as a date-time entry with the parent object's data encoder.
            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        //------------------------------------------------------------
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not supported, so every call reports an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
