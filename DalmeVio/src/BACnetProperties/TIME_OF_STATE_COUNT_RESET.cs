/*
 * Checks the time-of-state-count-reset property as a read-only, unmapped date-time. It may be left
 * out only when the object has neither change-of-state-count nor change-of-state-time. CompileSrv
 * encodes it as a date-time entry, Map only reports an error, and GetSramSize gives its size for
 * non-media values.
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
    public class time_of_state_count_reset: BaseProperty
    {
        private const string Msg1 = "Property is required, because change-of-state-count and/or change-of-state-time is defined";
        public time_of_state_count_reset(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_OF_STATE_COUNT_RESET, "time-of-state-count-reset", parentObject)
        {
        }

        /// <summary>
        /// Each failing step returns 1 straight away, so a call reports at most one error and
        /// returns 0 or 1.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            // When absent, the companion properties are looked up by name on the object. For
            // example, an object that has change-of-state-time but no value here gets one error
            // and returns 1; an object with neither companion passes with 0.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                //shall only not defined when no change of state coustn or time is defined
                var changeOfStateCount = bntObject.GetPropertyByName(@"change-of-state-count");
                var changeOfStateTime = bntObject.GetPropertyByName(@"change-of-state-time");
                if (changeOfStateCount != null || changeOfStateTime != null)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, "Property is required, because change-of-state-count and/or change-of-state-time is defined"));
                    return 1;
                }
                return 0;
            }
            //BNT PHYSICAL PROPERTY VERIFICATION
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;

            // A value that the quick validity test rejects is reported with the fixed Msg1 text;
            // only the parse below reports the parser's own reason.
            if (!BntDateTimeParser.IsValid(bntProperty.Value))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg1));
                return 1;
            }

            BACnetDateTime dateTime;
            string err;
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateTime, out err))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileDateTimeEntry(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
        /// <summary>
        /// A media-bound value needs no size here; any other value gets 4.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyValue.isMedia(bntProperty)) { return 0; }
            return 4;
        }
    }
}
