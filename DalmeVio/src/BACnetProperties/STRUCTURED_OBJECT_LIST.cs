/*
 * Checks, encodes and refuses to map the structured-object-list property of a BACnet object
 * description. CheckSrv returns an error count that the caller can add up. It stops at the first
 * failing gate (absent, mapped, writable) and otherwise counts value errors. CompileSrv encodes
 * the value as an array of object identifiers into the server object block. Map only reports an
 * error, so this property is never tied to process data.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class structured_object_list: BaseProperty
    {
        public structured_object_list(BaseObject parentObject) : base(BacnetPropertyIdentifier.PROP_STRUCTURED_OBJECT_LIST, "structured-object-list", parentObject)
        {
        }

        /// <summary>
        /// An absent or empty property is accepted with 0. A mapped or writable property stops the
        /// check with 1 before the value is read. The value checks after that add to errCount, so
        /// one call can report up to two errors; an unreadable list, for example, fails both the
        /// validity test and the parse.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (bntProperty == null || bntProperty.IsEmpty)
            {
				return 0;
            }
			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

			/*********** PROPERTY ACCESS TYPE ***********/
			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;

            // Errors from the value checks below are counted here, and the method returns that count
            // after reporting them.
            int errCount = 0;
            const string Msg1 = "property contains invalid value: \"{0}\"";
            string err;
            // verify
            if (!BntObjectIndentifierListParser.IsValid(bntProperty.Value))
            {
                err = string.Format(Msg1,bntProperty.Value);
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err);
                errCount++;
            }

            BntObjectIndentifier[] objectArray;
            // The parse runs even when IsValid already failed, so one bad value can be counted
            // twice. If the parse fails there is no array to inspect, so the count is returned at
            // once.
            if (!BntObjectIndentifierListParser.TryParse(bntProperty.Value, out objectArray, out err))
            {
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), Name, err);
                errCount++;
                return errCount;
            }
            // Only the first entry whose object type is neither structured-view nor
            // life-safety-zone is reported, because the break keeps a list with many wrong entries
            // at one error.
            foreach (var obj in objectArray)
            {
                if (!(obj.ObjectName == "structured-view" || obj.ObjectName == "life-safety-zone"))
                {
                    const string Msg3 = "property must be structured-view or life-safety-zone";
                    strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), Name, Msg3);
                    errCount++;
                    break;
                }
            }
            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileObjectIndentifierArray(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList,
            List<string> output)
        {
           // No mapping list is passed on here, so nothing is added to mappingList for this
           // property.
           MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
