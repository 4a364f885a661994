/*
 * Checks and encodes the unsolicited_cov_enabled property as a read-only, unmapped boolean.
 * CompileSrv encodes the value as a boolean, and Map only reports an error.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class unsolicited_cov_enabled: BaseProperty
    {
        public unsolicited_cov_enabled(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.DEVICE_UNSOLICITED_COV_ENABLED, "unsolicited_cov_enabled", parentObject)
        {
        }

        /// <summary>
        /// An absent or empty property passes with 0. The three checks for read-only, not mapped
        /// and boolean value all run without an early return, so one call can report and count up
        /// to three errors.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            int errCount = 0;
            // property access type : must be readonly
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errCount++;

            // no stack engineering done so far
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errCount++;
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty)) errCount++;

            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
