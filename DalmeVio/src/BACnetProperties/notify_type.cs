/*
 * Handles notify-type (id 72) of server objects. CheckSrv requires the property only for objects
 * that support intrinsic reporting, refuses a mapped value, and accepts a value that GetEnumOrUint
 * reads through the BACnetNotifyTypeRev table. CompileSrv encodes it as an enum with that same
 * table, and Map only reports an error.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class notify_type : BaseProperty
    {
        public notify_type(BaseObject parentObject)
            : base(72, "notify-type", parentObject)
        {
        }
 
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // The requirement check runs before the empty test, so a missing value on an
            // intrinsic-reporting object is reported instead of passing as empty.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // Mapped values are refused, which matches Map emitting only an error.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }


            string err;
            // A null result means the value could not be read through the table; err holds the
            // reason, and it is reported as it is.
            if (PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetNotifyTypeRev, out err) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetNotifyTypeRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
