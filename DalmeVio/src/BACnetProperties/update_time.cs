/*
 * Validates and encodes update-time as a BACnet date-time. CheckSrv returns 1 at once if the
 * requirement check fails, and otherwise keeps counting: a mapped property, a writable property
 * and an unparsable date each add one, so the result ranges from 0 to 3. CompileSrv uses the
 * shared date-time encoder, and Map only reports an error. GetSramSize reserves 4 unless the
 * property is media.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class update_time : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public update_time(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.update_time //189
                   , "update-time"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);

            // always required even if not written (require media if not known yet)
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return 1;

            int errCount = 0;
            // Errors are counted instead of returned, so that a property that is mapped, writable
            // and malformed gets all three messages in one pass.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                errCount++;

            if(!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                errCount++;

            BACnetDateTime dateValue;
            string errMsg;
            // The date is parsed only to validate it; dateValue is not used afterwards, and the
            // parser's errMsg is reported as it is.
            if (!BntDateTimeParser.TryParse(bntProperty.Value, out dateValue, out errMsg))
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMsg));
                errCount++;
            }
            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileDateTimeEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // Media-backed properties reserve no space; any other value reserves 4, as
            // value-change-time does.
            if (bntProperty.isMedia())
                return 0;
            else
                return 4;
        }
    }
}
