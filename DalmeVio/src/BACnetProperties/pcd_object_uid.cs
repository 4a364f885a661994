/*
 * Validates and compiles the pcd_object_uid property, id 65555, which holds an unsigned number
 * that must be unique across server objects. CheckSrv rejects a mapped entry and reports a value
 * that does not parse as UInt32. It then scans every server object in allBntobjects for the same
 * property and counts equal values. CompileSrv writes the value with the unsigned helper, and Map
 * calls MapErrorReport instead of adding a mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBaclib723;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class pcd_object_uid : BaseProperty
    {
        /// <summary>
        /// Format text for a value that UInt32.TryParse rejects, where {0} is the raw value.
        /// </summary>
        private const string Msg1 = "Value \"{0}\" is not a valid unit";

        public pcd_object_uid(BaseObject parentObject)
            : base(65555u, "pcd_object_uid", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            if (thisProperty == null || thisProperty.IsEmpty)
            {
                return 0;
            }

            // A mapped entry returns 1 at once, so neither parsing nor the uniqueness scan runs.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, thisProperty))
            {
                return 1;
            }

            int errorCount = 0;
            uint thisPropertyValue;
            // A parse failure is counted but does not end the check, so the uniqueness scan still
            // runs afterwards.
            if (!UInt32.TryParse(thisProperty.Value, out thisPropertyValue))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), thisProperty.Name, string.Format(Msg1, thisProperty.Value)));
                errorCount++;
            }

            uint cnt = 0; // Indicates how many properties have the property equals with this property
            // Only server objects that carry this property are scanned, and the literal 65555u
            // must stay equal to the id given to the base constructor.
            foreach (BACnetBntProperty property in allBntobjects

                .Where(obj => obj.ObjectInfo.IsServer)
                .Select(obj => PropertyValue.getProperty(obj, 65555u))
                .Where(p => p != null))
            {
                uint propertyValue;
                // Values that do not parse as UInt32 are skipped and are never counted.
                if (UInt32.TryParse(property.Value, out propertyValue))
                {
                    // Example: if two server objects both hold 7, then when either one is checked,
                    // cnt reaches 2 and one error is added.
                    if (propertyValue == thisPropertyValue)
                    {
                        cnt++;
                    }
                }
            }

            // Object UID must be unique
            if (cnt > 1)
            {
                errorCount++;
                // The report names the object by its short name and instance number and leaves the
                // property field empty.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, string.Format("{0} {1}", bntObject.ObjectInfo.ShortName, bntObject.ObjectInfo.ObjInstanceNumber), string.Empty, string.Format("pcd_object_uid = {0} is multiple defined", thisPropertyValue)));
            }

            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {

            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);

        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
