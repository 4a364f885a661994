/*
 * Checks, encodes and maps a single unsigned property for which zero is not accepted. CheckSrv
 * does not stop at the first problem but counts them, so a property that is both mapped and zero
 * or unparsable yields 2. CompileSrv hands encoding to a shared PropertyUtils helper. Map does
 * nothing but call MapErrorReport.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class cov_int_process_id : BaseProperty
    {
        public cov_int_process_id(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.cov_int_process_id
                   , "cov_int_process_id"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // An absent or empty property is not checked at all and adds no errors.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            int errCount = 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                errCount++;

            string errMsg;
            uint? propValue = bntProperty.GetUint(out errMsg);
            // GetUint can return 0, so zero is turned into an error here by replacing the message.
            // The next test then reports either this text or the parser's own message. For
            // example, "0" gives one report reading "value cannot be 0", while unparsable text
            // gives the parser's message.
            if (propValue == 0)
                errMsg = "value cannot be 0";
            if (propValue == null || propValue == 0)
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMsg));
                errCount++;
            }

            // The result is 0, 1 or 2: one for the mapped check plus one for a null or zero value.
            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileUnsignedNotZeroValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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

    }
}
