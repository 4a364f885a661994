/*
 * Checks, compiles and maps property id 6, "alarm-value", as a value of
 * BacPropertyEnum.BACnetBACnetBinaryPVRev or a plain unsigned number. CheckSrv and CompileSrv name
 * the same enum type.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class alarm_value : BaseProperty
    {
        public alarm_value(BACnetObjects.BaseObject parentObject)
            : base(6, "alarm-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // A missing property fails only when the object supports intrinsic reporting;
            // otherwise an absent or empty one returns 0 on the next line.
            if (!bntObject.VerifyIsRequiredIfSupportIr(ref strReport, bntProperty, Name)) return 1;
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            // Media values skip parsing and pass.
            if (bntProperty.isMedia()) return 0;
            string reason;
            uint? alarmvalue = bntProperty.GetEnumOrUint(BacPropertyEnum.BACnetBACnetBinaryPVRev, out reason);
            // On failure, reason carries the parser's explanation, which goes into the report
            // unchanged.
            if (!alarmvalue.HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, reason));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetBACnetBinaryPVRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Unlike the other properties in this document, this one is mapped, with direction
            // dirIn and the server device instance number. The client instance number is not used.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.dirIn, symbolTable, mappingList, output);
        }
    }
}
