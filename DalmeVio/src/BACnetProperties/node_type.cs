/*
 * Validates and encodes the required node-type property of a server object as an enumeration.
 * CheckSrv requires the property and rejects a mapped value. It then resolves the text through
 * GetEnumOrUint with the BACnetNodeTypeRev table. CompileSrv encodes the value with the same table
 * through the parent's DataEncoder, and Map only reports an error.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class node_type : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public node_type(BaseObject parentObject) :
            base(BacProp.NODE_TYPE, "node-type", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Each failure returns 1 at once, so only the first problem is reported.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            string descr;
            // GetEnumOrUint returns null when the text cannot be resolved and sets descr to the
            // reason. Checking against the same table that CompileSrv encodes with keeps the
            // checked values and the encoded values in step.
            if (PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetNodeTypeRev, out descr)==null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, descr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetNodeTypeRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
