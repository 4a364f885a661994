/*
 * Handles property id 152, "active-cov-subscriptions", without validating, compiling or mapping a
 * value: each of its three hooks only calls a reporting routine.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class active_cov_subscriptions : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public active_cov_subscriptions(BACnetObjects.BaseObject parentObject)
            : base(152, "active-cov-subscriptions", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Added for every object checked, and the return of 0 means this property never raises
            // the error count.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("TODO no checking for {0} {1}", Name, "")));
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            bntObject.getProperty(Id);
            // Compiling this property reports through CompilerErrorReport instead of encoding
            // anything into objectBlock.
            CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
