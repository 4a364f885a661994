/*
 * Handles the integral-constant property for a server object. Checking starts with a pairing rule
 * against integral-constant-units. It then accepts a missing, empty or media-reference value and
 * otherwise requires the text to parse as a real number. The value compiles as a real and is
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
    public class integral_constant : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public integral_constant(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.integral_constant, "integral-constant", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // The pairing check with integral-constant-units runs before the null test, so it is
            // applied even when this property is absent. A rejection returns 1 at once and the
            // value is never examined.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "integral-constant-units",
                ref strReport, Name))
            {
                return 1;
            }

            // An absent or empty value is accepted once the pairing rule has passed.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // A media reference is not parsed as a number, so it passes unchanged.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }
            string err;
            // GetReal returns null on failure and fills err. That message is reported under the
            // property's own name, giving exactly one error.
            if (!PropertyValue.GetReal(bntProperty, out err).HasValue)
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
            // Compiled as a real value through the shared helper, on the assumption that CheckSrv
            // has already accepted the text.
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // The value is mapped with direction INPUT using the server device instance number;
            // the client number is not used.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.INPUT, symbolTable, mappingList, output);
        }
    }
}
