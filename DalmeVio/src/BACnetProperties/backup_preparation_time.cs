/*
 * Declares the backup-preparation-time property (id 339) for server objects. CompileSrv encodes
 * its value as a 16-bit unsigned integer through the parent object's DataEncoder. Map writes an
 * error report instead of building a mapping.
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
    public class backup_preparation_time : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public backup_preparation_time(BaseObject parentObject) 
            : base(339, "backup-preparation-time", parentObject)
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
            // The 16-bit encoder receives the raw property; the encoder is taken from the parent
            // object, so every property of that object shares it.
            PropertyUtils.CompileUnsigned16Value(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// mappingList is not passed on, so this call never adds a mapping entry, only the report
        /// written to output.
        /// </summary>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
