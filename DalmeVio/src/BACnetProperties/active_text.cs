/*
 * Checks and compiles property id 4, "active-text", as a string. CheckSrv returns 1 at the first
 * failed rule and 0 otherwise. CompileSrv hands the value to PropertyUtils.CompileStringValue,
 * while Map only reports through MapErrorReport.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class active_text : BaseProperty
    {
        private const string Msg1 = "Property is required, because inactive-text is defined";

        public active_text(BACnetObjects.BaseObject parentObject)
            : base(4, "active-text", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // Passing "inactive-text" ties this check to that property: this one may be left out
            // unless inactive-text is present.
            if (!bntObject.VerifyOptionalUnlessPresent(bntProperty, "inactive-text", ref strReport, Name)) return 1;
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (!bntObject.VerifyIsNotMapped(ref strReport, bntProperty)) return 1;
            // A string longer than 255 fails here; an absent or empty one already returned 0 above
            // and never reaches this check.
            if (!bntObject.Verify_maxstrlen(ref strReport, bntProperty, 255)) return 1;
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
