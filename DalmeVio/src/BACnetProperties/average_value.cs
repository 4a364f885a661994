/*
 * Describes the average-value property (id 125), a real number that the server checks require to
 * be present and read-only. CheckSrv counts errors as it goes and stops early only for a missing
 * entry or a mapped value. CheckCli requires any client entry to be mapped. Both compile methods
 * encode the real value, the client one only when the value is mapped, and Map binds it with
 * Output direction.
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
using DalmeVio.Parser.BacTypes;
namespace DalmeVio.BACnetProperties
{
    public class average_value : BaseProperty
    {
        public average_value(BaseObject parentObject)
            : base(125, "average-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            int errorCount = 0;
            // Returning 1 here skips the read-only and value checks, so a missing entry always
            // reports exactly one error.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            // A writable entry counts one error, but checking goes on, so the parse below can add
            // a second error.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errorCount++;
            // A mapped value skips the real-number parse, and the result is just the read-only
            // error count, either 0 or 1.
            if (PropertyV.isMedia(bntProperty)) return errorCount;
            string errorMsg;
            // GetReal gives a null result and fills errorMsg when it cannot read the text; that
            // message is reported together with the file and the object.
            if (!PropertyV.GetReal(bntProperty, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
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
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Client output is produced only for a mapped value; a literal real leaves the output
            // unchanged.
            if (PropertyV.isMedia(bntProperty))
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }
        
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
        BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Output direction, unlike the Input used by attempted-samples and bias.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.Output, symbolTable, mappingList, output);
        }
    }
}
