/*
 * Checks and compiles the hdlog_entry property, whose form depends on the owning object type. For
 * objects with the short name TR the text must parse to a single HdLogEntry; for TR-M it must
 * parse to an array of them; any other object type is an error. CheckSrv and CompileSrv parse the
 * text the same way. CompileSrv also passes a single TR entry on to a BntHdLogFile that all
 * instances share.
 */
using System.Collections.Generic;
using System.IO;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class hdlog_entry : BaseProperty
    {
        /// <summary>
        /// Static, so every hdlog_entry handler in the process shares one log file object. It is
        /// created on the first CompileSrv call and kept from then on.
        /// </summary>
        private static BntHdLogFile hdLog;
        /// <summary>
        /// Gives BaseProperty the identifier 0x10001 and the name hdlog_entry; unlike the other
        /// handlers, the name uses an underscore.
        /// </summary>
        public hdlog_entry(BACnetObjects.BaseObject parentObject)
            : base(0x10001, "hdlog_entry", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // The property is optional: a missing or empty value passes with no further checks.
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // A mapped value is rejected with one error before the object type is looked at.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) { return 1; }
            string err;
            // The parse depends on the object's short name, so the same text can be valid for TR
            // and invalid for TR-M.
            switch (bntObject.ObjectInfo.ShortName)
            {
                // TR takes one entry; the parsed entry is dropped here and only the pass or fail
                // result is used.
                case "TR":
                    HdLogEntry hdEntry;
                    if (! BntHdLogParser.TryParse(bntProperty.Value,out hdEntry,out err))
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                        return 1;
                    }
                    break;
                // TR-M takes several entries, parsed through the overload that returns an array.
                case "TR-M":
                    HdLogEntry[] hdEntries;
                    if (!BntHdLogParser.TryParse(bntProperty.Value, out hdEntries, out err))
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                        return 1;
                    }
                    break;
                // Any other object type may not carry this property; the report names the object's
                // LongName, for example not valid for followed by that name.
                default:
                    err = string.Format("not valid for {0}",bntObject.LongName);
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                    return 1;
            }
            return 0;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            throw new System.NotImplementedException();
        }
        //#############################################################################################
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // The shared hdLog is built from the directory of the first object's file. Later calls
            // reuse it, even for objects whose files are in other directories.
            if (hdLog == null){ hdLog = new BntHdLogFile(Path.GetDirectoryName(bntObject.FileName)); }
            string err;
            switch (bntObject.ObjectInfo.ShortName)
            {
                case "TR":
                    HdLogEntry hdEntry;
                    if (!BntHdLogParser.TryParse(bntProperty.Value, out hdEntry, out err))
                    {
                        // Parse errors go to the output list, since CompileSrv has no separate
                        // report list, and the method then stops without changing hdLog.
                        output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                        return ;
                    }
                    // Only a TR entry that parsed is passed to hdLog.Process, together with the
                    // property.
                    hdLog.Process(hdEntry,bntProperty);
                    break;
                case "TR-M":
                    HdLogEntry[] hdEntries;
                    if (!BntHdLogParser.TryParse(bntProperty.Value, out hdEntries, out err))
                    {
                        output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                        return;
                    }
                    break;
                default:
                    // For other object types, CompilerErrorReport adds the error instead of an
                    // exception being thrown.
                    CompilerErrorReport(bntObject, bntProperty, output);
                    break;
            }
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
