/*
 * Declares the configuration-files property (id 154) for server objects but neither compiles nor
 * maps it. CompileSrv and Map each pass the property to a BaseProperty error-report helper, which
 * writes to output instead of to the object block or the mapping list.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using DrasaNo.Mapping;
using DrasaNo.PCD;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class configuration_files : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public configuration_files(BaseObject parentObject) 
            : base(154, "configuration-files", parentObject)
        { }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("TODO no checking for {0} {1}", Name, "")));
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Nothing is written to objectBlock, because CompilerErrorReport receives only the
            // object, the property and the output list.
            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }


        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // mappingList is not passed on, so no mapping entry can come from this call.
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
