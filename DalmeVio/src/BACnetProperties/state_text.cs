/*
 * Validates and compiles the state-text property, whose entries have to agree with the object's
 * number-of-states property. CheckSrv skips absent or empty values and rejects a mapped one. It
 * then looks up number-of-states by name, reads it as an unsigned count and checks state-text with
 * BntStringArrayParser against that count. A media number-of-states ends the check with success
 * before any count is read. CompileSrv encodes the value as a string array, and Map reports
 * mapping as an error.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class state_text : BaseProperty
    {
        private const string Msg1 = "Property number-of-states ({0} must match the state-text count {1}";
        /// <summary>
        /// Reported when the object has no number-of-states property. The lookup is by name, and
        /// only null is tested, not emptiness.
        /// </summary>
        private const string Msg2 = "Property number-of-states must be defined";

        public state_text(BACnetObjects.BaseObject parentObject) : base(110, "state-text", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

            BACnetBntProperty bntPropertyNumberOfStates = bntObject.GetPropertyByName("number-of-states");
            if (bntPropertyNumberOfStates == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg2));
                return 1;
            }
            // The media test applies to number-of-states, not to state-text itself, so a media
            // count ends the check with 0 before any comparison.
            if (PropertyValue.isMedia(bntPropertyNumberOfStates)) return 0;

            // Узнать кол-во из свойства number-of-states.
            string errMessage;
            // A count that does not read as unsigned is reported under state-text with GetUint's
            // message.
            uint? count = PropertyValue.GetUint(bntPropertyNumberOfStates, out errMessage);
            if (count == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMessage));
                return 1;
            }

            // For example, number-of-states 3 means IsValid is called with count 3, cast to int,
            // and the true flag.
            if (!BntStringArrayParser.IsValid(bntProperty.Value, (int)count, true))
            {
                // Msg1 is filled with the count and the raw state-text value.
                string errMsg1 = string.Format(Msg1, count.Value, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errMsg1));
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Passes false as the last flag, while CheckSrv passed true to the parser.
            PropertyUtils.CompileStringArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, false);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
