using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class last_restore_time : BaseProperty {
        const string Msg1 = "Property contain invalid value {0}";

        public last_restore_time(BaseObject parentObject)
            : base(157, "last-restore-time", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // No property lookup happens, so the warning is added even when the object does not
            // define this property.
            string s = string.Format("TODO no checking for {0} {1}", Name, "");
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, s));
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
