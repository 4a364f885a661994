/*
 * Checks, compiles and maps the controlled-variable-value property, a real number, for both the
 * server and client sides. The server check stops at its first failure, so it returns only 0 or 1
 * rather than a running count. Server compilation always encodes the real value into the object
 * block. Client compilation adds an entry only for a mapped value. Mapping links the value to the
 * server device as an input.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;
using DalmeVio.Parser.BacTypes;
namespace DalmeVio.BACnetProperties
{
    /// <summary>
    /// Property 21 holds the real value of the controlled variable and maps as an input from the
    /// controller.
    /// </summary>
    public class controlled_variable_value : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public controlled_variable_value(BaseObject parentObject)
            : base(21, "controlled-variable-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            // This call fails the check when the verify fails, like the
            // other read-only checks.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;
            // A mapped value has no literal to parse, so it passes here without the real-number
            // check below.
            if (PropertyV.isMedia(bntProperty)) return 0;
            string errorMsg;
            // A failed parse puts the parser's own message into the report, and the check ends
            // with one error.
            if (!PropertyV.GetReal(bntProperty, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                return 1;
            }
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty property = PropertyV.getProperty(bntObject, Id);
            // This one verify alone decides the client result, so the client check yields only 0
            // or 1 and adds any report lines through that call.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, property, Name)) return 0;
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // The client block gets an entry only when the value is mapped.
            if (PropertyV.isMedia(bntProperty))
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The direction is Input, where average-value uses Output. Only the server device
            // instance is passed on; the client instance is not used.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
