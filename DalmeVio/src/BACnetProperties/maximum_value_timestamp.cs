/*
 * Validates, compiles and maps the maximum-value-timestamp property of a server object. A present
 * entry must not be mapped, must be read-only and must parse as a date-time through
 * BntDateTimeParser. CompileSrv writes it with the date-time helper. Map builds no mapping and
 * calls MapErrorReport instead.
 */
using System;
using System.Collections.Generic;
using SBaclib723;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class maximum_value_timestamp : BaseProperty
    {
        public maximum_value_timestamp(BaseObject parentObject)
            : base((UInt32)BacnetPropertyId.MAXIMUM_VALUE_TIMESTAMP, "maximum-value-timestamp", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // An absent or empty timestamp is accepted with no further checks.
            if (thisProperty == null || thisProperty.IsEmpty)
            {
                return 0;
            }

            // The mapping check and the read-only check each add one, so up to 2 is returned when
            // the date-time parses.
            int errorCount = 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, thisProperty))
            {
                errorCount++;
            }

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, thisProperty))
            {
                errorCount++;
            }

            BACnetDateTime result;
            string ErrorStr;

            // Only success matters here. The parsed value in result is discarded, and ErrorStr
            // carries the parser's message into the report.
            if (!DalmeVio.Parser.BntDateTimeParser.TryParse(thisProperty.Value, out result, out ErrorStr))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), thisProperty.Name, ErrorStr));
                return 1;
            }

            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {

            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);

        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // mappingList is not passed on, so this method adds no mapping entry for the
            // timestamp.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
