/*
 * Describes the optional cov-period property (id 180), an unsigned value. CheckSrv accepts an
 * absent or empty entry. Otherwise it applies the change-of-value requirement check and the uint
 * parse and returns the error total, which is at most 2. CompileSrv encodes the value and Map
 * binds it as an input.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo.Blocks;
using DrasaNo;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;

namespace DalmeVio.BACnetProperties
{
    public class cov_period : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public cov_period(BaseObject parentObject)
            : base(180, "cov-period", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty property = PropertyV.getProperty(bntObject, Id);
            // An absent or empty entry returns 0 before any other check runs.
            if (property == null || property.IsEmpty) return 0;
            int errorCount = 0; ;
            // A failure here is counted but does not stop the checks below.
            if (!PropertyCheck.VerifyIsRequiredIfSupportCov(bntObject, ref strReport, property, Name)) errorCount++;
            // A mapped value is valid here, and is not passed on to the uint parse
            // below.
            if (PropertyV.isMedia(property)) return errorCount;
            string errorMsg;
            // A literal that GetUint cannot read adds its own error; if the check above also
            // failed, the result is 2.
            if (!PropertyV.GetUint(property, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, errorMsg));
                errorCount++;
            }
            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Input direction, the same as attempted-samples and bias.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                 PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
