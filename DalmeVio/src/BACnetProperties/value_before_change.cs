/*
 * Validates value-before-change, whose requirement depends on the sibling value-set property. When
 * value-set exists and is writable, this property must be present; otherwise an absent or empty
 * one passes. A present one fails at once if it is mapped. After that, a writable flag and an
 * unparsable 32-bit unsigned value each add one, giving a result from 0 to 2. CompileSrv encodes
 * the value as unsigned, Map only reports an error, and GetSramSize reserves 4 unless the property
 * is media.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class value_before_change : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public value_before_change(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.value_before_change
                   , "value-before-change"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // The sibling is fetched by numeric property id, not by name as in the calendar
            // properties.
            BACnetBntProperty valueSet = bntObject.GetPropertyById((uint)SBacs.PropertyType.value_set);

            // Always required if 'value-set' is defined as writable
            if (valueSet != null && valueSet.Flags.WritableFlag)
            {
                if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                    return 1;
            }

            // This is reached when value-set is absent or not writable, or when the requirement
            // check above passed.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // A mapped property returns 1 immediately, before the readonly and value checks are
            // counted.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            int errCount = 0;

            if(!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                errCount++;

            string errMsg;
            // GetUint32 is used here, as in value_set, rather than the GetUint used elsewhere. A
            // null result reports the parser's message.
            uint? propValue = bntProperty.GetUint32(out errMsg);
            if (propValue == null)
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
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // Media properties reserve nothing; any other value reserves 4.
            if (bntProperty.isMedia())
                return 0;
            else
                return 4;
        }
    }
}
