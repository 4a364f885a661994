/*
 * Validates and compiles the firmware-revision property (id 44) as a string. CheckSrv requires the
 * property, forbids mapping and caps its length at 64 through Verify_maxstrlen, returning 1 at the
 * first check that fails. CompileSrv encodes the value with the shared string helper, and Map only
 * passes the property to MapErrorReport.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class firmware_revision : BaseProperty {
        const string Msg1 = "Property contain invalid value {0}";

        public firmware_revision(BaseObject parentObject)
            : base(44, "firmware-revision", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // There is no separate null test: VerifyIsRequired is the only guard, and the later
            // checks receive the property as returned by getProperty.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64))
                return 1;

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
