/*
 * Checks and compiles the fault-values property (id 39) as an array of unsigned integers. CheckSrv
 * first applies the intrinsic-reporting requirement. For a present value it then rejects mapping
 * and any text GetUintArray cannot turn into an array, reporting that call's error text.
 * CompileSrv encodes the array through the shared unsigned-array helper, and Map only passes the
 * property to MapErrorReport.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class fault_values : BaseProperty {
        const string Msg1 = "Property contain invalid value {0}";

        public fault_values(BaseObject parentObject)
            : base(39, "fault-values", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // required if supports intrinsic reporting
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // The requirement check runs before the null test, so an absent property can still
            // fail here; absence is accepted only once this check has passed.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            string errMsg;
            uint[] faultValue = PropertyValue.GetUintArray(bntProperty, out errMsg);
            // A null array means GetUintArray could not parse the value; its errMsg becomes the
            // report text and the check returns 1.
            if (faultValue == null) {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errMsg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileUnsignedArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
