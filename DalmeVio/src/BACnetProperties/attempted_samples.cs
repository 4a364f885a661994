/*
 * Describes the attempted-samples property (id 124) on both the server and the client side.
 * CheckSrv and CheckCli validate a parsed object's entry and return how many errors they added to
 * the report. CompileSrv and CompileCli emit the encoded unsigned value, and Map binds it as an
 * input. The server compile and map steps expect what CheckSrv enforces: a required, writable
 * entry holding either an unsigned literal or a mapped value.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;
namespace DalmeVio.BACnetProperties
{
    public class attempted_samples : BaseProperty
    {
        public attempted_samples(BaseObject parentObject)
            : base(124, "attempted-samples", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            int errorCount = 0;
            // A missing required entry stops here with exactly one error, so none of the later
            // checks run.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty)) errorCount++;
            // A mapped value has no literal to parse, so only the writable error, if any, is
            // returned; for example, a mapped but read-only entry gives 1.
            if (PropertyV.isMedia(bntProperty)) return errorCount;
            string errorMsg;
            if (!PropertyV.GetUint(bntProperty, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                // Both failures add up, so a read-only entry whose text is not an unsigned number
                // returns 2.
                return errorCount + 1;
            }
            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty property = PropertyV.getProperty(bntObject, Id);
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, property, Name)) return 0;
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Only a mapped value is compiled for the client; a literal value leaves the client
            // output unchanged.
            if (PropertyV.isMedia(bntProperty))
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The direction here is Input, unlike average-value, which maps as Output.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
