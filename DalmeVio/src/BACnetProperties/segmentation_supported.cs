/*
 * Validates, compiles and maps the segmentation-supported property, which every object checked
 * here must carry. CheckSrv requires the property and accepts media values as they are. Any other
 * value must resolve through GetEnumOrUint against the BACnetSegmentationSupportedRev table.
 * CompileSrv encodes with the same table, and Map builds an enum mapping in the Input direction.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class segmentation_supported : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public segmentation_supported(BACnetObjects.BaseObject parentObject) : base(107, "segmentation-supported", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // isMedia and GetEnumOrUint are reached only when VerifyIsRequired returned true.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return 1;
            if (PropertyValue.isMedia(bntProperty)) return 0;

            string errMessage;
            // A null result means the value did not resolve against the table, and the report
            // carries GetEnumOrUint's own errMessage.
            var Res = PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetSegmentationSupportedRev, out errMessage);
            if (Res == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errMessage));
                return 1;
            }

            return 0;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Checking and compiling use the same BACnetSegmentationSupportedRev table, so a value
            // accepted by CheckSrv is resolved against that table here too.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetSegmentationSupportedRev, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Maps in the Input direction, while relinquish-default maps as Output.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
