/*
 * Validates and compiles the pcd-calendar-master-reference property, id 65559, of a server object
 * against two sibling properties that are looked up by name. The property is required when
 * pcd-calendar-update-interval is present and pcd-calendar-slave-references is absent, and it may
 * not coexist with pcd-calendar-slave-references. A present entry must also be unmapped and pass
 * BntDevObjParser.IsValid. CompileSrv writes it as a device-object reference, and Map calls
 * MapErrorReport rather than building a mapping.
 */
using System.Collections.Generic;
using DrasaNo.Mapping;
using SBaclib723;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Parser;
using DrasaNo;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class pcd_calendar_master_reference : BaseProperty
    {
        // Messages
        private const string Msg1 = "Property contain invalid value {0}";

        public pcd_calendar_master_reference(BaseObject parentObject)
            : base(65559u, "pcd-calendar-master-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // Both flags are true when the named property is absent, not when it is present.
            var isPropUpdateInt = PropertyValue.getProperty(bntObject, "pcd-calendar-update-interval") == null;
            var isPropSlaveRef = PropertyValue.getProperty(bntObject, "pcd-calendar-slave-references") == null;

            if (thisProperty == null)
            {
                // Example: with update-interval present and slave-references absent, the flags are
                // false and true, so a missing master reference is one error. If both siblings are
                // absent, or slave-references is present, the method returns 0.
                if (isPropUpdateInt == false && isPropSlaveRef == true)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "must be defined when pcd-calendar-update-interval is defined"));
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // A present master reference together with slave references is rejected before the
                // mapping and value checks run.
                if (isPropSlaveRef == false)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "pcd-calendar-master-reference and pcd-calendar-slave-references are mutually exclusive"));
                    return 1;
                }
            }

            // Each failure from here on returns 1 at once, so at most one error is reported per
            // call.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, thisProperty))
            {
                return 1;
            }

            // The value is only validated here, and the parsed reference is not kept.
            if (!BntDevObjParser.IsValid(thisProperty.Value))
            {
                string msg = string.Format(Msg1, thisProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileDevObjRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
