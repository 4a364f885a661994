/*
 * Validates and encodes the required object-property-reference property of a server object.
 * CheckSrv requires the property, rejects a mapped value and parses the text with
 * BntDevObjPropParser. CompileSrv encodes the value with CompileDevObjPropRefEntry through the
 * parent's DataEncoder, and Map only reports an error.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class object_property_reference : BaseProperty
    {
        /// <summary>
        /// Format string for the parse error, filled in with the raw property text.
        /// </summary>
        const string Msg1 = "Property contain invalid value {0}";

        public object_property_reference(BaseObject parentObject) :
            base(BacProp.OBJECT_PROPERTY_REFERENCE, "object-property-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // Parses the value with BntDevObjPropParser, which matches the reference form that
            // CompileDevObjPropRefEntry encodes in CompileSrv. A failure adds Msg1 with the raw
            // text and counts as one error.
            if (!BntDevObjPropParser.IsValid(bntProperty.Value))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format(Msg1, bntProperty.Value)));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileDevObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
