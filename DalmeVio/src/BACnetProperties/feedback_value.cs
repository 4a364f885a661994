/*
 * Handles the feedback-value property (id 40) on both the server and the client side. The server
 * check accepts an empty or media value and otherwise allows only inactive, active, 0 or 1. The
 * client check returns 0 only when VerifyIfPresentMustBeMapped passes. Client compilation and
 * mapping branch on the object's short name: "BO" uses enumerated or boolean handling and "MO"
 * uses unsigned handling.
 */
using System.Collections.Generic;
using System.Linq;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    public class feedback_value : BaseProperty {

        public feedback_value(BaseObject parentObject)
            : base(40, "feedback-value", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // required if binaryObject intrinsic reporting
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // Media values return before the text check, so a media-supplied value is never
            // compared with the allowed words.
            if (PropertyValue.isMedia(bntProperty))
                return 0;

            // and must be inactive or active
            string[] feedbackValues = { "inactive", "active", "0", "1" };
            // The value is lowercased first, so "Active" or "INACTIVE" pass; any other text, such
            // as "2" or "on", is reported and returns 1.
            if (!feedbackValues.Contains(bntProperty.Value.ToLower())) {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, $"property contains invalid value: \"{bntProperty.Value}\""));
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Returns 0 when VerifyIfPresentMustBeMapped passes; every other outcome returns 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
                return 0;

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            PropertyUtils.CompileFeedBackValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, ref output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output) {
            // Client compilation emits output only for media values; a literal value produces
            // nothing here.
            if (!PropertyValue.isMedia(bntProperty))
                return;  // only media

            // Only "MO" and "BO" objects emit anything; any other short name matches no case and
            // the method ends without output.
            switch (bntObject.ObjectInfo.ShortName) {
                case "MO":
                    CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                    return;

                case "BO":
                    CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                    return;
            }
        }
        
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            switch (bntObject.ObjectInfo.ShortName) {
                case "BO":
                    // "BO" is mapped as a boolean input with useEnum2Bool set, "MO" as an unsigned
                    // input; every other short name goes to MapErrorReport.
                    PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty
                        , PcdDataDirection.Input, symbolTable, mappingList, output, useEnum2Bool: true);
                    return;

                case "MO":
                    PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty
                        , PcdDataDirection.Input, symbolTable, mappingList, output);
                    return;

                default:
                    BaseProperty.MapErrorReport(bntObject, bntProperty, output);
                    return;
            }
        }
    }
}
