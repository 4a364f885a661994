/*
 * Validates and compiles the required list-of-object-property-references property of a server
 * object. The check stops at the first broken rule: the property must be present, must not be
 * mapped, and must be accepted by the device-object-property list parser. The compiled form is an
 * entry list, and mapping is refused.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class list_of_object_property_references : BaseProperty
    {
        private const string Msg1 = "Property {0} contain invalid value {1}";

        public list_of_object_property_references(BaseObject parentObject)
            : base((uint)EnumNetwork.object_property.list_of_object_property_references, "list-of-object-property-references",
                parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            // The property is looked up by Id and may be null; the required check below handles
            // that case.
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Each rule returns early, so this check never reports more than one error.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // Only a validity flag is returned here, so the error text is built locally from Msg1.
            if (!BntDevObjPropListParser.IsValid(bntProperty.Value))
            {
                // Msg1 takes the name and the value. For example, the value "abc" yields "Property
                // list-of-object-property-references contain invalid value abc".
                var err = string.Format(Msg1, Name, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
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
            // The trailing false is passed to the entry-list compiler unchanged.
            PropertyUtils.CompileDevObjPropRefEntryList(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output,false);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,
            uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable,
            List<BaseMapping> mappingList, List<string> Output)
        {
            // Mapping is refused, and the base class records the attempt in Output.
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
