/*
 * Validates and compiles the required list-of-group-members property of a server object. A missing
 * property fails at once. A present one must not be mapped and must parse as a read-access list,
 * and each failure counts separately. Compiling hands the text to the read-access-list encoder,
 * and mapping is refused.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.BACEncoder;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class list_of_group_members : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public list_of_group_members(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.list_of_group_members, "list-of-group-members", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A missing required property returns 1 immediately, and the code below relies on this
            // when it reads bntProperty.Value.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            // From here on the checks accumulate, so the result is 0, 1 or 2.
            var errorCount = 0;

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }
            string err;
            BacReadAccessRef[] properties;
            // Only the success of the parse matters here, because the parsed references in
            // properties are discarded. On failure, the parser's err text is reported under this
            // property's name.
            if (!BntReadAccessListParser.TryParse(bntProperty.Value, out properties, out err))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                errorCount++;
            }
            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty,
            BacServerObjectBlock objectBlock, List<string> output)
        {
            // The read-access list is compiled from the raw text, which CheckSrv has already
            // confirmed parses.
            PropertyUtils.CompileReadAccessList(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // Mapping is not allowed for this property, and the base class reports it into output.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
