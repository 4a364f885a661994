/*
 * Validates, compiles and maps the unsigned property registered under id 65561 on server objects.
 * CheckSrv ignores an absent or empty entry and otherwise requires it to be mapped. CompileSrv and
 * Map use the unsigned-value helpers of PropertyUtils, and Map uses the Read direction.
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
    public class pcd_active_events_counter : BaseProperty
    {

        public pcd_active_events_counter(BaseObject parentObject)
            : base(65561u, "pcd-active-events-counter", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // The null and empty test runs first, so an empty entry returns 0 without reaching
            // VerifyIfPresentMustBeMapped.
            if (thisProperty == null || thisProperty.IsEmpty)
            {
                return 0;
            }

            if (!PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, thisProperty, Name))
            {
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // This property maps with Read, whereas pcd_alarm_status and
            // pcd_highest_active_priority map with Write.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
