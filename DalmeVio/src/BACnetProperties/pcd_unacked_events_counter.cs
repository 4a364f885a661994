/*
 * Handles the pcd-unacked-events-counter property for a server object. A missing or empty value
 * passes. A present value must be mapped, and a failure counts as one error. The value compiles as
 * an unsigned integer and is mapped in the INPUT direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class pcd_unacked_events_counter : BaseProperty
    {
        public pcd_unacked_events_counter(BaseObject parentObject)
            : base((uint)EnumNetwork.object_property.pcd_unacked_events_counter, "pcd-unacked-events-counter", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An absent or empty counter adds no error.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // Unlike most properties here, this one must be mapped when present. If the helper
            // rejects it, the check returns 1.
            if (!PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport,bntProperty,Name))
            {
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Compiled as an unsigned value through the shared server helper.
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }


        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The value is mapped as unsigned with direction INPUT, keyed on the server device
            // instance number; the client number is not used.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.INPUT,
                symbolTable, mappingList, output);
        }
    }
}
