/*
 * Validates and compiles the apdu-timeout property (id 11), which CheckSrv treats as required.
 * After the required and not-mapped checks, the value is tested as an unsigned integer against the
 * bounds 1000 and 60000. CompileSrv emits it as an unsigned value through the parent's
 * DataEncoder, and Map writes an error report instead of a mapping.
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
    public class apdu_timeout : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public apdu_timeout(BaseObject parentObject) 
            : base(11, "apdu-timeout", parentObject)
        { }

        /// <summary>
        /// The required check runs first, so the mapping and range checks run only after
        /// VerifyIsRequired accepts the property. Each of the first two checks returns 1 on
        /// failure.
        /// </summary>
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

            int res = 0;
            // A range failure adds one to res, giving a return of 1. A value such as 3000, which
            // lies between 1000 and 60000, leaves res at 0.
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, property, 1000, 60000))
            {
                res++;
            }

            return res;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
             PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
