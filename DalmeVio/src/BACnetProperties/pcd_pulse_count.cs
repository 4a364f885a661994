/*
 * Validates, compiles and maps the pcd_pulse_count property, id 65512, of a server object. A
 * present entry must be mapped. Compilation emits an invalid-value entry only when isMedia is
 * true. Mapping uses the unsigned helper in the ReadWrite direction.
 */
using System.Collections.Generic;
using SBaclib723;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class pcd_pulse_count : BaseProperty
    {
        public pcd_pulse_count(BaseObject parentObject)
            : base(65512u, "pcd_pulse_count", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // VerifyIfPresentMustBeMapped decides the whole result, giving 0 when it passes and 1
            // when it fails, including for an absent property.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, thisProperty, Name))
            {
                return 0;
            }

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Nothing is written to the object block unless isMedia is true.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // This is the only property here mapped with ReadWrite. The others use Read or Write,
            // or build no mapping at all.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.ReadWrite, symbolTable, mappingList, output);
        }
    }
}
