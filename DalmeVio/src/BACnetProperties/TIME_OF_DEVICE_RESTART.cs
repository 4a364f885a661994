/*
 * Handles time-of-device-restart, which is worked out here only for client objects. On the server
 * side the check only adds a warning, compilation goes to CompilerErrorReport, and Map refuses
 * server objects. On the client side the property must be mapped if present, is compiled as an
 * unsigned value only when media-bound, and is mapped as an unsigned value in the Read direction.
 */
using System.Collections.Generic;

using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;


namespace DalmeVio.BACnetProperties
{
    public class time_of_device_restart: BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public time_of_device_restart(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_OF_DEVICE_RESTART, "time-of-device-restart", parentObject)
        {
        }

        /// <summary>
        /// The property value is not looked up at all: every call adds the same warning and returns
        /// 0, so this property never counts as a server error.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(@"TODO no checking for {0} {1}", Name, "")));
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            // Returns 0 when the present-must-be-mapped rule holds and 1 otherwise.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) { return 0; }
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Only media-bound values are compiled; any other value gives no client output.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }
        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Server objects get only the error report; client objects go on to the unsigned
            // mapping below.
            if(bntObject.ObjectInfo.IsServer) {
                MapErrorReport(bntObject, bntProperty, output);
                return;
            }
            PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, 
                bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
