/*
 * Validates and compiles the required application-software-version property (id 12). CheckSrv
 * rejects a mapped value, checks the string length against a maximum of 64, and requires the
 * property to be read-only. CompileSrv encodes it as a string via the parent's DataEncoder, and
 * Map only reports an error.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using DrasaNo.Mapping;
using DrasaNo.PCD;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class application_software_version : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public application_software_version(BaseObject parentObject) 
            : base(12, "application-software-version", parentObject)
        { }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            // Verify: Property is required
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, property, Name))
            {
                return 1;
            }
 
            // Verify: Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }

            // The length and read-only checks both run, and each adds 1 to res. A value that is
            // too long and also writable returns 2, while a required or mapping failure returns 1
            // at once.
            int res = 0;

            // Verify: Property has string with max lenght 64
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, property, 64))
            {
                res++;
            }

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, property))
            {
                res++;
            }

            return res;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The string is compiled from bntProperty as given; the 64-character limit is enforced
        /// only by CheckSrv.
        /// </summary>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
