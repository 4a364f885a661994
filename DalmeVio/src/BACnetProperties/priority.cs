/*
 * Handles priority (id 86) of server objects. The property must be present, must be written as a
 * value rather than a mapping, and must read as an array of exactly three unsigned numbers.
 * CompileSrv encodes it as an unsigned array, and Map refuses it.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using SolviNor;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class priority : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public priority(BaseObject parentObject)
            : base(86, "priority", parentObject)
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

            string err;
            uint[] value = PropertyValue.GetUintArray(bntProperty, out err);
            // Both a read failure and a wrong length end up here, so an array of two or four
            // numbers fails just like unreadable text.
            if ((value == null) || (value.Length != 3))
            {
                // When the reader gave no message, the element-count message is reported so the
                // report line is never blank.
                if (err.Length == 0)
                {
                    err = "array must contain 3 elements";
                }
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
