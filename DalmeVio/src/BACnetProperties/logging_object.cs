/*
 * Checks and compiles the optional logging-object property of a server object. A missing or empty
 * value passes. Otherwise the property must not be mapped and must parse as an object identifier,
 * and the check stops at the first failure. The value compiles as an object identifier, and
 * mapping is refused.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class logging_object : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public logging_object(BaseObject parentObject)
            : base((uint) EnumNetwork.object_property.logging_object, "logging-object", parentObject)
        {
        }


        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // An optional property that is missing or empty adds no error.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }
            // A mapped value returns 1 straight away, so the identifier is not parsed in that
            // case.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            uint[] values;
            string err;
            // The parsed values are discarded; only success matters. On failure, err goes into the
            // report under the property's name.
            if (!BntObjectIdentifierParser.TryParse(bntProperty.Value, out values, out err))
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
            // The object identifier is compiled from the raw text that CheckSrv has accepted.
            PropertyUtils.CompileObjectIndentifier(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // Mapping this property is reported as an error by the base class.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
