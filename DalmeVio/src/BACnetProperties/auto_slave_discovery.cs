/*
 * Validates and compiles the optional auto-slave-discovery property (id 169) as a Boolean array.
 * CheckSrv skips an absent or empty value. It then stops at the first failure among the not-mapped
 * check, the read-only check and parsing with PropertyValue.GetBoolArray. CompileSrv encodes the
 * array through the parent's DataEncoder, and Map only emits an error report.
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
    public class auto_slave_discovery : BaseProperty
    {
        public auto_slave_discovery(BaseObject parentObject) 
            : base(169, "auto-slave-discovery", parentObject)
        { }

        /// <summary>
        /// Returns 0 or 1, and each failing check appends its own message before returning. Because
        /// the read-only check comes before parsing, a writable value that also cannot be parsed
        /// reports only the read-only error.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            // Check: Property is not required
            if (property == null || property.IsEmpty)
            {
                return 0;
            }

            // Verify: Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }

            /*
             * Check: BACnet standard says that this property may be Boolean or Boolean array.
             * Only Boolean array is used here and it must be readonly.
             * 
             * BACnet standard says that this property must be native read-only.
             */
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, property))
            {
                return 1;
            }

            string strError;
            // Only a null result counts as failure. The report does not use strError but quotes
            // the raw property value, so a value of abc yields: property contains invalid value:
            // "abc".
            var tryParseValue = PropertyValue.GetBoolArray(property, out strError);
            if (tryParseValue == null)
            {
                var err = SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format("property contains invalid value: \"{0}\"", property.Value));
                strReport.Add(err);
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanArrayValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
