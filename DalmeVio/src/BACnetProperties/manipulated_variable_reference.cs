/*
 * Validates and compiles the required manipulated-variable-reference property of a server object.
 * The check stops at the first broken rule: the property must be present, must not be mapped, and
 * must be a valid object-property reference. It compiles as a single object-property reference
 * entry, and mapping is refused.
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
    public class manipulated_variable_reference : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public manipulated_variable_reference(BaseObject parentObject)
            : base(
                (uint) EnumNetwork.object_property.manipulated_variable_reference, "manipulated-variable-reference",
                parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            // bntProperty is null when the object does not declare the property; the required
            // check deals with that.
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A missing required property returns 1 before the value is read.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            // A mapped value also returns 1 at once, so the reference parser runs only on unmapped
            // text.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // A value that fails here counts as an error and adds a line to strReport.
            if (!BntObjPropRefParser.IsValid(bntProperty.Value, false))
            {
                // Msg1 quotes the raw value. For example, "foo" is reported as "Property contain
                // invalid value foo" under this property's name.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(Msg1, bntProperty.Value)));
                return 1;
            }
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacServerObjectBlock objectBlock, List<string> Output)
        {
            // Compiled as one object-property reference entry from the text that CheckSrv has
            // validated.
            PropertyUtils.CompileObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, Output);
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
            // Mapping is not supported, and the base class writes the error into Output.
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
