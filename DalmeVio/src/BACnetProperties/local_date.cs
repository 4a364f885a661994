using System.Collections.Generic;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class local_date : BaseProperty {
        const string Msg1 = "Property contain invalid value {0}";

        public local_date(BaseObject parentObject)
            : base(56, "local-date", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // Because 0 is returned, a local-date value never fails validation here; the warning
            // is the only result of this stage.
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
