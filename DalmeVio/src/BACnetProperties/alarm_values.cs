/*
 * Checks and compiles property id 7, "alarm-values", as an array of unsigned numbers. CheckSrv
 * first enforces presence for objects with intrinsic reporting, then rejects a mapped value or any
 * value GetUintArray cannot parse, returning 1 on the first failure. CompileSrv encodes the array
 * through CompileUnsignedArrayValue, and Map only reports through MapErrorReport.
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
    public class alarm_values : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public alarm_values(BACnetObjects.BaseObject parentObject)
            : base(7, "alarm-values", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);

            // IR must support
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                // An absent or empty property is an error only for objects with intrinsic
                // reporting, and the message is fixed text.
                if (bntObject.SupportsIntrinsicReporting())
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "must be defined for intrinsic reporting"));
                    return 1;
                }
            }

            // Without intrinsic reporting, an absent or empty value is accepted.
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            // A mapped value fails before any parsing.
            if (!bntObject.VerifyIsNotMapped(ref strReport, bntProperty)) return 1;

            string reason;
            uint[] alarmvalue = bntProperty.GetUintArray(out reason);
            // A null array means parsing failed; reason holds the explanation for the report.
            if (alarmvalue == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, reason));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
