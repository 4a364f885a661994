/*
 * Validates and compiles the database-revision property (id 155). CheckSrv requires the property,
 * rejects mapping and any writable setting, then requires the value to parse as a 32-bit unsigned
 * integer with PropertyValue.GetUint32. CompileSrv encodes it as an unsigned value via the
 * parent's DataEncoder, and Map only reports an error.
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
    public class database_revision : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public database_revision(BaseObject parentObject) 
            : base(155, "database-revision", parentObject)
        { }

        /// <summary>
        /// Returns 0 or 1. The required, not-mapped and read-only checks each return 1 on failure,
        /// and only the final parse adds to res, so a call reports at most one error.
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

            // Verify; Property is not write
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, property))
            {
                return 1;
            }

            int res = 0;
            string strError;
            // Only a null result counts as failure, and the report uses strError, so the wording
            // of the message is set by GetUint32.
            var tryParseValue = PropertyValue.GetUint32(property, out strError);
            if (tryParseValue == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, strError));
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
            // CompileUnsignedValue is the same encoder used for apdu-timeout. The 32-bit limit on
            // the value comes from the GetUint32 check in CheckSrv.
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// mappingList is not passed to MapErrorReport, so this call never adds a mapping.
        /// </summary>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }

    }
}
