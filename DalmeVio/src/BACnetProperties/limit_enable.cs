/*
 * Validates, compiles and maps the limit-enable property (id 52) as a pair of flags. CheckSrv
 * applies the intrinsic-reporting requirement and accepts an absent or media value. Any other
 * value must contain a parenthesised two-flag text. CompileSrv encodes the pair with the
 * boolean-array helper, and Map maps each flag with its own entry in a direction array.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class limit_enable : BaseProperty {
        const string Msg1 = "Invalid {0} {1}";

        const int BITS = 2;

        public limit_enable(BaseObject parentObject)
            : base(52, "limit-enable", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // Media values return before the pattern test, so they are never checked as text.
            if (PropertyValue.isMedia(bntProperty))
                return 0;

            // Each flag may be 0, 1, T or F in either case, e.g. "(1,F)" or "(t,0)"; spaces are
            // not allowed. The pattern is unanchored, so text that merely contains such a pair
            // also passes.
            Regex boolPattern = new Regex(@"\([01TF],[01TF]\)", RegexOptions.IgnoreCase);
            if (!boolPattern.IsMatch(bntProperty.Value)) {
                var msg = string.Format(Msg1, Name, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileBoolArraylValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            // Holds one direction per flag, both Input, matching the two flags the pattern in
            // CheckSrv accepts.
            PcdDataDirection[] invertedMapping = { PcdDataDirection.Input, PcdDataDirection.Input };
            PropertyUtils.MappingFlagArrayValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, invertedMapping, symbolTable, mappingList, output);
        }
    }
}
