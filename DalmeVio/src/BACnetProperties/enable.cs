/*
 * Describes property 133, "enable", on both the server side and the client side. On a server it is
 * required. A media value passes with no other check. Any other value is warned about and fixed to
 * be persistent, and is then checked as writable and as a boolean. On a client the property must
 * be mapped if it is present. Compilation writes a boolean, on the client side only for media
 * values, and mapping goes through MappingBooleanValue.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using BaseProperty = DalmeVio.BACnetProperties._utils.BaseProperty;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class enable : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public enable(BaseObject parentObject)
          : base(133, "enable", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // A missing property fails at once with 1, and none of the checks below run.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
            {
                return 1;
            }

            // No other check possible on Media
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            // Warn and fix must be persistent
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);

            // Property is writeable
            int errorCount = 0;

            // The writable and boolean checks both run, so a value can add up to 2 to the count.
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }

            // Property is valid boolean
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }

            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // Returns 0 when the check passes and 1 otherwise; the check itself writes any report
            // line.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, this.Name))
            {
                return 0;
            }

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacServerObjectBlock objectBlock,
                                        List<string> output)
        {
            PropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            // Only media values produce client output; any other value compiles to nothing on the
            // client side.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject,
                                 uint serverDeviceInstanceNumber,
                                 uint clientDeviceInstanceNumber,
                                 BACnetBntProperty bntProperty,
                                 SymbolTable symbolTable,
                                 List<BaseMapping> mappingList,
                                 List<string> output)
        {
            // Unlike the other properties here, enable can be mapped; it is mapped as a boolean
            // with PcdDataDirection.None and false as the last argument.
            PropertyUtils.MappingBooleanValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.None, symbolTable, mappingList, output, false);
        }
    }
}
