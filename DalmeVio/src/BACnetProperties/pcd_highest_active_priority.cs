/*
 * Validates, compiles and maps the pcd_highest_active_priority property, id 65557, of a server
 * object. CheckSrv passes only when VerifyIfPresentMustBeMapped does. CompileSrv emits an
 * invalid-value entry only for an isMedia property, and Map binds the value through the unsigned
 * helper in the Write direction.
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
    public class pcd_highest_active_priority : BaseProperty
    {
        public pcd_highest_active_priority(BaseObject parentObject)
            : base(65557u, "pcd_highest_active_priority", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // With no earlier null test, absent properties are handled entirely by
            // VerifyIfPresentMustBeMapped, so the result is 0 when it passes and 1 when it fails.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, thisProperty, Name))
            {
                return 0;
            }

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Entries for which isMedia is false produce no compiled output.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Write is the direction shared with pcd_alarm_status.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output);
        }
    }
}
