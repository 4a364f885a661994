/*
 * Handles the communication_enabled property in the check, compile and map passes. On the server
 * side both checking and compiling only report an error. On the client side the property must be
 * mapped when present, and it is compiled as a writable boolean only when its value is a media
 * reference. Mapping uses a two-way direction.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;


namespace DalmeVio.BACnetProperties
{
    public class communication_enabled: BaseProperty
    {
        private const string Msg1 = "Property not implemented in the server";

        public communication_enabled(BaseObject parentObject)
            : base((uint)EnumNetwork.object_property.communication_enabled, "communication_enabled", parentObject)
        {
        }

        /// <summary>
        /// Every server-side check adds exactly one error line and returns 1, whatever the object
        /// contains.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
            return 1;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The lookup is by this property's Id, so bntProperty may be null when the object does
            // not declare it; the helper below receives it as is.
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A true result from the helper means the rule holds, which counts as zero errors; any
            // other outcome counts as one.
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

            // Values that are not media references produce no client output at all.
            if(PropertyValue.isMedia(bntProperty))
            {
                // The writable flag is set on the same property object before it is handed to the
                // boolean compiler.
                bntProperty.Flags.WritableFlag = true;   
                CliPropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }


        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The direction here is BOTH, and the trailing false is passed through to the helper
            // unchanged.
            PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.BOTH,
                symbolTable, mappingList, output, false);
        }
    }
}
