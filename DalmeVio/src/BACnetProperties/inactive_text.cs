/*
 * Validates and compiles the inactive-text property (id 46) as a string of at most 255 characters.
 * CheckSrv first calls VerifyOptionalUnlessPresent with "active-text" as the related property, so
 * whether this property may be absent depends on that one. A present value must then be unmapped
 * and within the length limit. CompileSrv uses the shared string encoder, and Map only passes the
 * property to MapErrorReport.
 */
using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class inactive_text : BaseProperty {
        const string Msg1 = "Property is required, because active-text is defined";
        public inactive_text(BaseObject parentObject)
            : base(46, "inactive-text", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "active-text", ref strReport, Name))
                return 1;

            // Swapping this test with the dependency check above would let an absent property
            // return 0 before the active-text rule is applied.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 255))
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
