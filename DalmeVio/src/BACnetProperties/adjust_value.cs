/*
 * Handles adjust-value. The check requires the property and a writable value, then a real number
 * unless the value is media. The property compiles as a real and maps as a real with direction
 * Write.
 */
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using SolviNor;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
    public partial class adjust_value : BaseProperty
    {
        public adjust_value(BACnetObjects.BaseObject parentObject) : base(BacPropertyEnum.BACnetPropertyIdentifierEnum.Adjust_Value, "adjust-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            const string msg1 = "Property contain invalid value {0}";
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A missing required property returns 1 before the writability check runs.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;

            int errCount = 0;

            // verify if is read only
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty)) ++errCount;

            // media only is present, check only if present_value is mapped
            if (PropertyValue.isMedia(bntProperty)) return errCount;

            // verify real
            string strErrorMsg;
            // This is reached only for non-media values, so the count can reach 2. For example, a
            // read-only property holding text gives one writability error and one real-number
            // error.
            var realValue = PropertyValue.GetReal(bntProperty, out strErrorMsg);
            if (!realValue.HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, strErrorMsg));
                ++errCount;
            }

            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // This value maps with Write, whereas all-writes-successful maps with Read.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output);
        }
    }
}
