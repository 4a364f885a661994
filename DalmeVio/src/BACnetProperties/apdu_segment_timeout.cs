/*
 * Validates and compiles the optional apdu-segment-timeout property (id 10). CheckSrv accepts an
 * absent or empty value and rejects a mapped one. Otherwise it checks the unsigned value against
 * the bounds 5 and 10000. CompileSrv encodes it as an unsigned value via the parent's DataEncoder,
 * while Map only emits an error report.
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
    public class apdu_segment_timeout : BaseProperty
    {
        public apdu_segment_timeout(BaseObject parentObject) 
            : base(10, "apdu-segment-timeout", parentObject)
        { }

        /// <summary>
        /// Returns 0 when every check passes and 1 for either a mapping or a range failure. A
        /// mapped value returns before the range check, so both errors never appear in the same
        /// call.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            if (property == null || property.IsEmpty)
            {
                return 0;
            }

            // Verify: Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }

            // res counts failures of the remaining checks. With a single range check it ends as 0
            // or 1, for example 1 when Verify_minmaxuint rejects the value against the bounds 5
            // and 10000.
            int res = 0;
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, property, 5, 10000))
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
