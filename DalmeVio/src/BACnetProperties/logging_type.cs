/*
 * Validates and encodes logging-type, an enumerated property read through the BaCnetLoggingTypeRev
 * table. CheckSrv requires the property and accepts a media-bound value without looking at its
 * text. Otherwise it reports the message the parser returns. CompileSrv and Map use the same
 * table, and Map registers the property as a writing mapping. log_interval reads this same
 * property to choose its own access rule.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetCliProperties;
using DalmeVio.Parser;
using DrasaNo;
using SolviNor;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.BACnetProperties
{
    public class logging_type : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public logging_type(BaseObject parentObject)
            : base(BacPropertyEnum.LoggingType, "logging-type", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            // A media-bound value is accepted without parsing its text. log_interval also skips
            // its comparison in that case.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            String ErrorMsg;
            // A null result means the value is neither a table name nor an unsigned number.
            // ErrorMsg then holds the text that is reported.
            if (PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BaCnetLoggingTypeRev, out ErrorMsg) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, ErrorMsg));
                return 1;
            }

            return 0;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, 
                    BacPropertyEnum.BaCnetLoggingTypeRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Uses the server device instance number with E_FOR_WRITING_MAPPING; the client
            // instance number is not passed on.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                    PcdDataDirection.E_FOR_WRITING_MAPPING, symbolTable, mappingList, output);
        }
    }
}
