/*
 * Handles the communication_status property across checking, compiling and mapping. Server-side
 * checking and compiling only report an error. The client side requires the property to be mapped
 * when present and compiles a media-reference value as an unsigned integer. Mapping uses the
 * OUTPUT direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;


namespace DalmeVio.BACnetProperties
{
    public class communication_status : BaseProperty
    {
        private const string Msg1 = "Property not implemented in the server";

        public communication_status(BaseObject parentObject)
            : base((uint)EnumNetwork.object_property.communication_status, "communication_status", parentObject)
        {
        }

        /// <summary>
        /// The server check always adds one error line and returns 1, with no inspection of the
        /// object.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
            return 1;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // bntProperty is null when the object lacks this property; the helper decides how that
            // case is reported.
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Returns 0 when the helper accepts the property and 1 otherwise, so a caller summing
            // results counts at most one error here.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
            {
                return 0;
            }
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {

            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Only a media-reference value is compiled, and unlike communication_enabled no
            // writable flag is set first.
            if(PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }

        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The mapping direction is OUTPUT only, and no extra flag argument is passed to the
            // helper.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.OUTPUT,
                symbolTable, mappingList, output);
        }
    }
}
