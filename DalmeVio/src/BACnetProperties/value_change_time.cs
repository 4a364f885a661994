/*
 * Validates value-change-time as a date-time whose requirement depends on two siblings. If either
 * value-before-change or value-set exists and is writable, this property must be present. A
 * present, non-empty value fails at once if it is mapped. After that, a writable flag and a date
 * that does not parse each add one, so CheckSrv returns 0 to 2. CompileSrv encodes a date-time
 * entry, Map only reports an error, and GetSramSize reserves 4 unless the property is media.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class value_change_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public value_change_time(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.value_change_time
                   , "value-change-time"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // Both siblings are fetched by id. Either may be missing; the null tests in the
            // condition below cover that.
            BACnetBntProperty valueBeforeChange = bntObject.GetPropertyById((uint)SBacs.PropertyType.value_before_change);
            BACnetBntProperty valueSet = bntObject.GetPropertyById((uint)SBacs.PropertyType.value_set);

            // Always required if 'value-set' or 'value-before-change' is defined as writable
            if (((valueBeforeChange != null) && valueBeforeChange.Flags.WritableFlag)
               || ((valueSet != null) && valueSet.Flags.WritableFlag))
            {
                if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                    return 1;
            }

            // This is reached when neither sibling is writable, or when the requirement check
            // above passed.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // A mapped property returns 1 at once, the same order as in value-before-change.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            int errCount = 0;
            if(!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                errCount++;

            BACnetDateTime dateValue;
            string errMsg;
            // The parsed dateValue is discarded. Only success or the parser's errMsg matters here.
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateValue, out errMsg))
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMsg));
                errCount++;
            }
            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // Media properties reserve nothing; any other value reserves 4, as update-time does.
            if (bntProperty.isMedia())
                return 0;
            else
                return 4;
        }
    }
}
