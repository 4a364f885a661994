/*
 * Handles the restore-completion-time property on the server side. CheckSrv never reads the value.
 * It adds one warning line for each object it is called on and returns 0, so the object still
 * passes. CompileSrv encodes the value as a 16-bit unsigned number, and Map answers any mapping
 * request with an error line.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    /// <summary>
    /// Свойство, содержащее время завершения последней операции восстановления.
    /// </summary>
    public class restore_completion_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        /// <summary>
        /// Свойство, содержащее время завершения последней операции восстановления
        /// </summary>
        /// <param name="parentObject">Объект, которому принадлежит свойство.</param>
        public restore_completion_time(BACnetObjects.BaseObject parentObject) : base(340, "restore-completion-time", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The warning names the property, but the value is never fetched. Any content,
            // including an empty one, passes with return 0.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, $"TODO no checking for {Name} {""}"));
            return 0;
        }


        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoding goes through CompileUnsigned16Value with the parent's DataEncoder, and
            // CheckSrv has done no range check on the value beforehand.
            PropertyUtils.CompileUnsigned16Value(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // A mapping request adds an error line to output instead of a mapping.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
