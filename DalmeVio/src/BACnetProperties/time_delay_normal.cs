/*
 * Validates and encodes time-delay-normal as an unsigned value. CheckSrv runs the conditional
 * requirement check first, even when the property is null, so a missing property can still fail
 * there. After that, absent, empty or media-flagged values pass, and anything else must parse as
 * an unsigned integer, giving a result of 0 or 1. CompileSrv and Map pass the value to the shared
 * unsigned encode and map helpers.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class time_delay_normal : BaseProperty
    {
        public time_delay_normal(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.time_delay_normal //356
                   , "time-delay-normal"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);

            // This must come before the null test below; otherwise a missing property would return
            // 0 without the requirement ever being checked.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            if (bntProperty.isMedia())
                return 0;

            string errMsg;
            // A parse failure reports the parser's errMsg. Zero is a valid value here.
            if (bntProperty.GetUint(out errMsg) == null)
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMsg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> output)
        {
            // The argument of 0 matches the other unsigned properties, not the Bnt2Pcd passed by
            // valid_samples.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                                               bntProperty, 0, symbolTable, mappingList, output);
        }
    }
}
