/*
 * Checks, compiles and maps the high-limit property. The object's short name decides whether the
 * value is handled as unsigned or as real. CheckSrv adds an error line to strReport and returns 1
 * at the first failure, or returns 0. CompileSrv and Map pass the parent object's DataEncoder to
 * the PropertyUtils helpers to emit the value. Each method builds the same one-entry short-name
 * list, so all three choose the type the same way.
 */
using System.Collections.Generic;
using System.Linq;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties {
    /// <summary>
    /// Handles high-limit (id 45), which is unsigned for "AC" objects and real for all others.
    /// </summary>
    public class high_limit : BaseProperty {

        public high_limit(BaseObject parentObject)
            : base(45, "high-limit", parentObject) {

        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            // The lookup result is tested for null further down, so an absent property reaches the
            // required check as null.
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Required only when the object supports intrinsic reporting; otherwise an empty value
            // passes.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
                return 1;

            // An absent or empty property that got past the required check passes without any
            // parsing.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;

            // Media values return 0 before the numeric parse, so only constant values are
            // type-checked here.
            if (PropertyValue.isMedia(bntProperty))
                return 0;

            string errorMsg;
            // This list must match the ones in CompileSrv and Map, or the check, the compiled type
            // and the mapped type will disagree.
            string[] CheckUnsignedOn = { "AC" };
            if (CheckUnsignedOn.Contains(bntObject.ObjectInfo.ShortName)) {
                // The parsed value is discarded; only whether it parses matters at this stage.
                uint? unsignedValue = PropertyValue.GetUint(bntProperty, out errorMsg);
                if (!unsignedValue.HasValue) {
                    // The message text comes from the parser through errorMsg, tagged with the
                    // file, the object and the property name.
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                    return 1;
                }
            } else {
                // Every other short name, such as "AI", must parse as a real.
                float? realValue = PropertyValue.GetReal(bntProperty, out errorMsg);
                if (!realValue.HasValue) {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Unlike CheckSrv, no empty or media test runs here, so the chosen helper receives
        /// whatever property is passed.
        /// </summary>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output) {
            string[] CheckUnsignedOn = { "AC" };
            if (CheckUnsignedOn.Contains(bntObject.ObjectInfo.ShortName)) {
                PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                return;
            }

            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        /// <summary>
        /// Both branches use the Input direction and differ only in the helper, and so in the value
        /// type.
        /// </summary>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            string[] CheckUnsignedOn = { "AC" };
            if (CheckUnsignedOn.Contains(bntObject.ObjectInfo.ShortName)) {
                PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
                return;
            }

            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
