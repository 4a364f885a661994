/*
 * Validates, encodes and refuses mapping for an optional string property of a server object, known
 * by the numeric id 65530. CheckSrv checks the value, and CompileSrv writes it as a string through
 * the parent object's DataEncoder. Map only reports an error, so the value must be written in the
 * configuration rather than linked to controller data.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DrasaNo;
using DalmeVio.Lanverex;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class default_log_buffer : BaseProperty
    {
        public default_log_buffer(BaseObject parentObject) :
            base(65530u, "default_log_buffer", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An absent or empty property is valid here, so the checks below never run on a null
            // property.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // Each failing check returns 1 at once, so a mapped value is never also tested for
            // length.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 255))
            {
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
