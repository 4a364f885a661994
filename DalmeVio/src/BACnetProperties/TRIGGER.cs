/*
 * Defines property 205, "trigger", as a boolean value. Server checks accept it when it is absent,
 * empty or mapped to media, and otherwise require a boolean. Compiling goes through the shared
 * boolean compiler with the parent object's encoder, and mapping registers it as an outgoing
 * boolean.
 */
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class trigger : BaseProperty
    {
        public trigger(BACnetObjects.BaseObject parentObject) : base(205, "trigger", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            // An absent or empty trigger counts as no error, so the property is optional.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // A value mapped to media skips the boolean check entirely.
            if (PropertyValue.isMedia(bntProperty))
                return 0;

            int errors = 0;
            // At most one error can be counted for this property.
            if(!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty))
                ++errors;

            return errors;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                bntProperty, PcdDataDirection.Out, symbolTable, mappingList, output, false);
        }
    }
}
