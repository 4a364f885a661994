/*
 * Validates, compiles and maps the pcd_alarm_status property, id 65556, of a server object. The
 * check only requires that a present entry be mapped. Compilation writes an invalid-value entry
 * only when isMedia is true, and mapping uses the unsigned helper in the Write direction.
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
    public class pcd_alarm_status : BaseProperty
    {
        public pcd_alarm_status(BaseObject parentObject)
            : base(65556u, "pcd_alarm_status", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // No null or empty test comes first, so absent entries are left to
            // VerifyIfPresentMustBeMapped; a true result gives 0 and a false result gives 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, thisProperty, Name))
            {
                return 0;
            }

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // An entry for which isMedia is false adds nothing to the object block.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The Write direction differs from the Read direction used by
            // pcd_active_events_counter.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output);
        }
    }
}
