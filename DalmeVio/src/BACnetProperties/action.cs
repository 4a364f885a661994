/*
 * Checks, compiles and maps the action property for the two object kinds that accept it, switching
 * on the owning object's short name. For CO the value must be unmapped and parse as an action
 * list, and it compiles as action reference entries. For LO it is an enum-or-number value that
 * compiles as an enum, and this is the only case that maps. Any other object is reported as an
 * error when checked and as a warning when compiled or mapped.
 */
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using SolviNor;
using DrasaNo;

namespace DalmeVio.BACnetProperties
{
    public partial class action : BaseProperty
    {
        private const string Msg1 = "Property Not supported for this object";

        public action(BACnetObjects.BaseObject parentObject) : base(BacPropertyEnum.BACnetPropertyIdentifierEnum.action, "action", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A failed requirement returns 1 at once and skips the per-object checks.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;

            int errCnt = 0;

            switch (bntObject.ObjectInfo.ShortName)
            {
                case "CO":
                    // A mapped value returns 1 immediately, so the parse below runs only for
                    // unmapped values.
                    if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;
                    // Switch sections share one scope, so this is also the variable the LO section
                    // passes as out.
                    string strErrorMsg;
                    BACEncoder.BacActionRefEntry[][] value;
                    // Only success matters here; the parsed entries are not used further.
                    if (!Parser.BntActionListParser.TryParse(bntProperty.Value, out value, out strErrorMsg))
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, strErrorMsg));
                        ++errCnt;
                    }
                    break;
                case "LO":
                    // A media value is not checked here.
                    if (PropertyValue.isMedia(bntProperty)) break;
                    var val = PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetBACnetActionRev, out strErrorMsg); if (!val.HasValue)
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, strErrorMsg));
                        ++errCnt;
                    }
                    break;
                default:
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
                    ++errCnt;
                    break;
            }

            return errCnt;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            switch (bntObject.ObjectInfo.ShortName)
            {
                case "CO":
                    PropertyUtils.CompileActionRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, ref output);
                    break;
                case "LO":
                    PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetBACnetActionRev, output);
                    break;
                default:
                    CompilerErrorReport(bntObject, bntProperty, output);
                    break;
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            switch (bntObject.ObjectInfo.ShortName)
            {
                case "LO":
                    // Only LO maps, as a boolean with direction Write and final flag true; CO and
                    // every other kind fall to the warning.
                    PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output, true);
                    break;
                default:
                    MapErrorReport(bntObject, bntProperty, output);
                    break;
            }
        }
    }
}
