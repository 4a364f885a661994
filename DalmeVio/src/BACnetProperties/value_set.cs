/*
 * Validates, encodes and maps value-set as a 32-bit unsigned value. CheckSrv skips absent, empty
 * and media properties and otherwise reports a parse failure, returning 0 or 1. It makes no mapped
 * or writable check, although the requirements of value-before-change and value-change-time depend
 * on this property's writable flag. Map uses the unsigned mapping helper with 0 in the slot where
 * valid-samples passes PcdDataDirection.Bnt2Pcd. GetSramSize reserves 4 unless the property is
 * media.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class value_set : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public value_set(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.value_set
                   , "value-set"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // A property flagged as media is accepted without parsing.
            if (bntProperty.isMedia())
                return 0;

            string errMsg;
            // A null result means the text did not parse as a 32-bit unsigned value, and errMsg
            // carries the reason.
            uint? propValue = bntProperty.GetUint32(out errMsg);
            if (propValue == null)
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
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                                               bntProperty, 0, symbolTable, mappingList, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // Media properties reserve nothing; any other value reserves 4.
            if (bntProperty.isMedia())
                return 0;
            else
                return 4;
        }
    }
}
