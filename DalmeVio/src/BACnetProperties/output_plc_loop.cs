/*
 * Links the output-plc-loop property, id 65539, of a server object to controller data instead of a
 * written value. CheckSrv requires a mapping only if the property is present. CompileSrv calls
 * CompileInvalidValue when isMedia holds, and Map registers a real-valued mapping in the OUT
 * direction.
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
    public class output_plc_loop : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public output_plc_loop(BaseObject parentObject) :
            base(65539u, "output-plc-loop", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            return PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name) ? 0 : 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Nothing is compiled when isMedia is false.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Registers a real-valued mapping in the OUT direction, the same direction that
            // pcd-input-reference uses for analog inputs.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUT, symbolTable, mappingList, output);
        }
    }
}
