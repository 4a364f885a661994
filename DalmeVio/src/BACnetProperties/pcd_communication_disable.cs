/*
 * Supports a server-only property, id 65515, that is linked to controller data. CheckSrv requires
 * a mapping when the property is present, and CompileSrv calls CompileInvalidValue only when
 * isMedia holds. Map registers an enumerated mapping in the OUT direction. On the client side,
 * CheckCli always reports Msg1 and CompileCli always calls CompilerErrorReport, so the client side
 * always fails.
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
    public class pcd_communication_disable : BaseProperty
    {
        private const string Msg1 = "Property not implemented in the client";

        public pcd_communication_disable(BaseObject parentObject) :
            base(65515u, "pcd_communication_disable", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A single check decides the result, so this method returns 0 or 1.
            return (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) ? 0 : 1;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Unconditional: no property lookup is made, and the error is reported against the
            // object and the property name.
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The direction here is OUT, while pcd_communication_status uses IN; both map an
            // enumerated value.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUT, symbolTable, mappingList, output);
        }
    }
}
