/*
 * Validates and compiles the change-of-state-time property (id 16) as a BACnetDateTime. When the
 * value is absent or empty, CheckSrv reports an error only if time-of-state-count-reset or
 * change-of-state-count exists, the same rule change-of-state-count applies. A present value must
 * be unmapped and read-only, pass BntDateTimeParser.IsValid, and then parse with
 * BntDateTimeParser.TryParse. CompileSrv writes a date-time entry through the parent's
 * DataEncoder, Map only reports an error, and GetSramSize gives 0 for media values and 4
 * otherwise.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using DrasaNo.Mapping;
using DrasaNo.PCD;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class change_of_state_time : BaseProperty
    {
        const string Msg1 = "Property is required, because time-of-state-count-reset and/or change-of-state-count are defined";

        public change_of_state_time(BaseObject parentObject) 
            : base(16, "change-of-state-time", parentObject)
        { }

        /// <summary>
        /// Returns 0 or 1. Checks run in a fixed order and the first failure returns, so a mapped
        /// value is never tested for read-only or date-time format.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            BACnetBntProperty propertyTimeOfStateCountReset, propertyChangeOfStateCount;
            if (property == null || property.IsEmpty)
            {
                // Only a null lookup counts as absent here; a related property found with an empty
                // value still makes this one required.
                propertyTimeOfStateCountReset = bntObject.GetPropertyByName("time-of-state-count-reset");
                propertyChangeOfStateCount = bntObject.GetPropertyByName("change-of-state-count");
                if (propertyTimeOfStateCountReset != null || propertyChangeOfStateCount != null)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, Msg1));
                    return 1;
                }
                return 0;
            }
            
            // Verify; Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }

            // Check; Property is not write
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, property))
            {
                return 1;
            }

            // Verify: BACnetDateTime time stamp (tag 2) can not be used.
            if (BntDateTimeParser.IsValid(property.Value) == false)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, Msg1));
                return 1;
            }
            string strError;
            BACnetDateTime dateTimeValue;
            // Both IsValid and TryParse must succeed. The parsed dateTimeValue is discarded, and
            // only strError from a failed parse reaches the report.
            if (!BntDateTimeParser.TryParse(property.Value, out dateTimeValue, out strError))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, strError));
                return 1;
            }
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileDateTimeEntry(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }


        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }

        /// <summary>
        /// A literal date-time reports 4, and a media-sourced one reports 0, the same sizes
        /// change-of-state-count uses.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            bool isMedia = PropertyValue.isMedia(bntProperty);
            if (isMedia)
            {
                return 0;
            }
            return 4;
        }
    }
}
