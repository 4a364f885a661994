/*
 * Validates, encodes and refuses mapping for the optional node-subtype string property of a server
 * object. CheckSrv accepts an absent or empty value and otherwise rejects a value that is mapped
 * or longer than 255 characters. CompileSrv writes the string through the parent object's
 * DataEncoder, and Map only reports an error.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class node_subtype : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public node_subtype(BaseObject parentObject) :
            base(BacProp.NODE_SUBTYPE, "node-subtype", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A null or empty property ends the check with no error, so the later checks never see
            // null.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // Reached only when the mapping check has passed; 255 is the only length bound applied
            // here.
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
