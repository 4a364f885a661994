using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class last_restart_reason : BaseProperty {
        const string Msg1 = "Property contain invalid value {0}";

        public last_restart_reason(BaseObject parentObject)
            : base(196, "last-restart-reason", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // No property is looked up, so every object gets this warning whether or not it
            // defines the property, and the check never fails.
            string s = string.Format("TODO no checking for {0} {1}", Name, "");
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, s));
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Returns 0 when VerifyIfPresentMustBeMapped passes; every other outcome returns 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
                return 0;

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output) {
            // Non-media values produce no client output.
            if (!PropertyValue.isMedia(bntProperty))
                return;  // only media

            CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            // There is no short-name switch, so every object type is mapped the same way; the
            // direction is Output, unlike the Input used by feedback-value.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
        }
    }
}
