/*
 * Checks the slave-references property of a calendar object against its sibling properties
 * pcd-calendar-master-reference and pcd-calendar-update-interval, then encodes it as a
 * device/object reference list. CheckSrv looks up both siblings by name and returns at the first
 * problem, so each call adds at most one error and returns 0 or 1. The property may be left out.
 * If it is present, it must not coexist with a master reference, must not be mapped, and must
 * parse as a device/object list. CompileSrv passes the value to the shared list encoder, and Map
 * only reports an error.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class pcd_calendar_slave_references : BaseProperty
    {
        /// <summary>
        /// {0} receives the raw property text, so the report shows exactly the text that failed to
        /// parse.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";

        public pcd_calendar_slave_references(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.pcd_calendar_slave_references //65560
                   , "pcd-calendar-slave-references"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty slaveReferenceProperty = bntObject.getProperty(Id);
            // Siblings are looked up by their text name rather than by Id, and only their presence
            // matters here, not their values.
            bool noUpdateinterval = bntObject.getProperty("pcd-calendar-update-interval") == null;
            bool noMasterReference = bntObject.getProperty("pcd-calendar-master-reference") == null;

            if (slaveReferenceProperty == null)
            {
                // With no slave list there are three outcomes. If neither sibling exists, the
                // result is 0. If the interval exists without a master reference, the error is
                // reported on this property. If a master reference exists, the result is 0
                // whatever the interval is.
                if (noUpdateinterval && noMasterReference)
                    return 0;
                else if (noMasterReference)
                {
                    strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName
                                                         , bntObject.ToString()
                                                         , Name
                                                         , "must be defined when pcd-calendar-update-interval is defined"
                                                         ));
                    return 1;
                }
                return 0;
            }

            // A slave list together with a master reference is rejected before the mapping and
            // syntax checks, so only this one message is reported.
            if (!noMasterReference)
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName
                                                     , bntObject.ToString()
                                                     , Name
                                                     , "pcd-calendar-master-reference and pcd-calendar-slave-references are mutually exclusive"
                                                     ));
                return 1;
            }
            // VerifyIsNotMapped receives the report list itself, so no message is added here, only
            // the return of 1.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, slaveReferenceProperty))
                return 1;

            //value must be a device/obj expression
            if (!BntDevObjListParser.IsValid(slaveReferenceProperty.Value))
            {
                string msg = string.Format(Msg1, slaveReferenceProperty.Value);
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            // The trailing true is the same flag that subordinate_list passes to this encoder.
            PropertyUtils.CompileDevObjRefEntryList(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, true);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
