/*
 * Rejects the pcd-data-reference property, id 65527, wherever it is used. CheckSrv passes an
 * absent or empty property and counts any other as one error. CompileSrv and Map log Msg1 with the
 * object and the property, and add a "Compiler not implemented" warning to the output instead of
 * encoding or mapping anything.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class pcd_data_reference : BaseProperty
    {
        private const string Msg1 = "Property is no longer supported, use pcd_pulse_count";

        public pcd_data_reference(BaseObject parentObject)
            : base(65527u, "pcd-data-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // Any present value fails here; the Msg1 text is logged later by CompileSrv and Map,
            // not added at this point.
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            Log.ErrorFormat("{0} {1} {2}", Msg1, bntObject, bntProperty);
            output.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Compiler not implemented"));
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            Log.ErrorFormat("{0} {1} {2}", Msg1, bntObject, bntProperty);
            // Writes the same log entry and warning as CompileSrv, so each stage leaves its own
            // trace.
            output.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Compiler not implemented"));
        }
    }
}
