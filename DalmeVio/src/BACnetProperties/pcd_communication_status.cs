/*
 * Supports a server-only property, id 65516, that is linked to controller data. CheckSrv demands a
 * mapping when the property is present, and CompileSrv calls CompileInvalidValue only when isMedia
 * holds. Map registers an enumerated mapping in the IN direction. The client side is rejected
 * outright: CheckCli always adds Msg1 and returns 1, and CompileCli always calls
 * CompilerErrorReport.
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
    public class pcd_communication_status : BaseProperty
    {
        /// <summary>
        /// Text reported by CheckCli for every client object it checks.
        /// </summary>
        private const string Msg1 = "Property not implemented in the client";

        public pcd_communication_status(BaseObject parentObject) :
            base(65516u, "pcd_communication_status", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            return (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) ? 0 : 1;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // When isMedia is false, nothing is encoded in the server block.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Reports an error instead of encoding anything for the client.
            CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Differs from pcd_communication_disable only in using IN rather than OUT.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.IN, symbolTable, mappingList, output);
        }
    }
}
