/*
 * Handles the boolean in-process property on both the server and the client side. The server check
 * requires a read-only boolean unless the value is a media reference. The client check requires a
 * present value to be mapped. CompileSrv encodes the boolean, while CompileCli writes client code
 * only for media values. Map binds the value with the RO_STATE direction.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class in_process : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        /// <summary>
        /// Gives BaseProperty the identifier 47 and the name in-process.
        /// </summary>
        public in_process(BACnetObjects.BaseObject parentObject) : base(47, "in-process", parentObject)
        {}

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A missing required value returns one error at once.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            // For a media value (as isMedia reports) the read-only and boolean checks are skipped.
            if (PropertyValue.isMedia(bntProperty)) { return 0; }
            // The read-only and boolean checks both run and add up, so a writable value that is
            // not a boolean gives 2.
            int errorcount = 0;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) { errorcount++; }
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty)) {errorcount++;}

            return errorcount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // VerifyIfPresentMustBeMapped makes the whole client check pass or fail, so the result
            // is either 0 or 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
            {return 0;}
            return 1;
        }
        //#############################################################################################
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder,bntObject, bntProperty, objectBlock, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Client code is written only when isMedia holds; any other value compiles to nothing
            // here.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty,objectBlock, output);
            }
        }
        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Maps the boolean for the server device instance with the RO_STATE direction. The
            // last argument, false, is passed as is to MappingBooleanValue.
            PropertyUtils.MappingBooleanValue(Parent.DataEncoder,bntObject,serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.RO_STATE, symbolTable,mappingList,output, false);

        }


    }
}
