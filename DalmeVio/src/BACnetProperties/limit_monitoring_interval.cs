/*
 * Handles the server-side limit-monitoring-interval property. The check first applies the
 * object-level requirement helper, then accepts a missing, empty or media-reference value. Any
 * other value must parse as an unsigned integer. The value compiles as an unsigned integer and is
 * mapped in the INPUT direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class limit_monitoring_interval : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public limit_monitoring_interval(BaseObject parentObject)
            : base((uint)EnumNetwork.object_property.limit_monitoring_interval, "limit-monitoring-interval", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // The requirement helper runs first, even on a null property, and a rejection ends the
            // check with one error.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            // Once the requirement has passed, an absent or empty value adds no error.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // A media reference skips numeric parsing and is accepted.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }
            string err;
            // GetUint yields null on failure and puts its reason in err. That reason becomes the
            // report text, and the check returns 1.
            if (!PropertyValue.GetUint(bntProperty, out err).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacServerObjectBlock objectBlock, List<string> output)
        {
            // Compiled through the shared unsigned-value helper; CheckSrv is what guarantees that
            // the text parses.
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,
            uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable,
            List<BaseMapping> mappingList, List<string> output)
        {
            // The value is mapped as unsigned with direction INPUT, keyed on the server device
            // instance number.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.INPUT, symbolTable, mappingList, output);
        }
    }
}
