/*
 * Registers property id 5, "active-vt-sessions", with hooks that handle no value. CheckSrv adds a
 * warning and returns 0, CompileSrv calls CompilerErrorReport, and Map calls MapErrorReport.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class active_vt_sessions : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public active_vt_sessions(BACnetObjects.BaseObject parentObject)
            : base(5, "active-vt-sessions", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The warning is written for every object checked but never counts as an error, so the
            // object's check total is unaffected.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("TODO no checking for {0} {1}", Name, "")));
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Nothing is written to objectBlock; the compile step only produces the error report.
            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
