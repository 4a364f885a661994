/*
 * Links the pcd-input-reference property, id 65517, of a server object to controller data,
 * choosing the value type from the kind of object it refers to. CheckSrv requires a mapping when
 * the property is present, and CompileSrv calls CompileInvalidValue only when isMedia holds. Map
 * picks a boolean, real or unsigned mapping in the OUT direction.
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
    public class pcd_input_reference : BaseProperty
    {
        public pcd_input_reference(BaseObject parentObject) :
            base(65517u, "pcd-input-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            return PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name) ? 0 : 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Dispatches on the short name of the referenced object: BI maps a boolean, AI a real
            // and MI an unsigned value. Any other short name, for example "AO", only gets an error
            // report.
            switch (bntObject.RefObject.ShortName)
            {
                case "BI":
                    // The trailing true is a flag passed only in the boolean case; its meaning
                    // rests with MappingBooleanValue.
                    PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUT, symbolTable, mappingList, output, true);
                    break;
                case "AI":
                    PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUT, symbolTable, mappingList, output);
                    break;
                case "MI":
                    PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUT, symbolTable, mappingList, output);
                    break;
                default:
                    MapErrorReport(bntObject, bntProperty, output);
                    break;
            }
        }
    }
}
