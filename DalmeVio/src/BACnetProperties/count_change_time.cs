/*
 * Describes the count-change-time property (id 179), a BACnet date-time that must be present,
 * read-only and unmapped. CheckSrv reads the value with BntDateTimeParser and totals its failures.
 * CompileSrv encodes the value as a date-time entry, and Map only reports an error. GetSramSize
 * returns 4 for a literal and 0 for a mapped entry.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;
using DrasaNo.Blocks;
using DrasaNo;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;

namespace DalmeVio.BACnetProperties
{
    public class count_change_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public count_change_time(BaseObject parentObject)
            : base(179, "count-change-time", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            // A missing entry gives one error, and no further checks run.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            int errorCount = 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errorCount++;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errorCount++;
            BACnetDateTime dateTime;
            string errorMsg;
            // Only the success result is used; the parsed dateTime is discarded, and errorMsg
            // carries the reason when the text is not a valid date-time.
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateTime, out errorMsg))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                errorCount++;
            }
            // The result ranges from 0 to 3, because the not-mapped, read-only and parse failures
            // each add one.
            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Compiled through the date-time entry helper, not the unsigned helper used by the
            // count properties.
            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyV.isMedia(bntProperty)) return 0;
            return 4;
        }
    }
}
