/*
 * Validates, compiles and maps the log-device-object-property of a server object, and picks how to
 * read its value from the owning object's short name. CheckSrv first requires the property to be
 * present and not mapped. It then parses the value with a single-reference parser for "TR" objects
 * and a list parser for "TR-M" objects. CompileSrv makes the same split when it encodes the value
 * into the object block. Any other object kind is reported as an error in both passes, and Map
 * always reports an error.
 */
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
    public class log_device_object_property : BaseProperty
    {
        /// <summary>
        /// Filled with the property name and the rejected raw value, so the report shows exactly
        /// which text failed to parse.
        /// </summary>
        private const string Msg1 = "Property {0} contain invalid value {1}";

        public log_device_object_property(BaseObject parentObject)
            : base(132u, "log-device-object-property", parentObject)
        {
        }

        //------------------------------------------------------------
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Each precondition returns 1 at once on failure, so a missing or mapped property
            // gives exactly one error and the value parsing below is never reached.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            string Msg;
            // The same short-name split appears in CompileSrv, and both switches must stay in
            // step. A kind added to only one of them would pass checking but fail compilation, or
            // the reverse.
            switch (bntObject.ObjectInfo.ShortName)
            {
                case "TR":
                    if (!BntDevObjPropParser.IsValid(bntProperty.Value))
                    {
                        Msg = string.Format(Msg1, Name, bntProperty.Value);
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg));
                        return 1;
                    }
                    break;
                case "TR-M":
                    if (!BntDevObjPropListParser.IsValid(bntProperty.Value))
                    {
                        Msg = string.Format(Msg1, Name, bntProperty.Value);
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg));
                        return 1;
                    }
                    break;
                default:
                    // Any object kind other than the two above is rejected with an error instead
                    // of being accepted unchecked, so the result is 1 for it.
                    Msg = string.Format("TODO no checking for {0} {1}", Name, bntObject.LongName);
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg));
                    return 1;
            }
            return 0;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Mirrors the switch in CheckSrv, so a value validated there as a single reference or
            // as a list is encoded the same way here.
            switch (bntObject.ObjectInfo.ShortName)
            {
                case "TR":
                    PropertyUtils.CompileDevObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                    return;
                case "TR-M":
                    // The list form is the only caller that passes the trailing true.
                    PropertyUtils.CompileDevObjPropRefEntryList(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, true);
                    return;
                default:
                    BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
                    return;
            }
        }

        //------------------------------------------------------------
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not supported for this property, so every call adds an error through
            // MapErrorReport.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
