/*
 * Validates and compiles the align-intervals property (id 193) of a server object. CheckSrv
 * accepts an absent or empty value unless the object also has time-synchronization-recipients or
 * utc-time-synchronization-recipients. A present value must not be mapped. On objects whose
 * ObjectInfo.ShortName is "DE", the value is warned about and fixed for persistence and must also
 * be writable. CompileSrv encodes the value as a Boolean through the parent object's DataEncoder,
 * and Map only writes an error report.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using DrasaNo.Mapping;
using DrasaNo.PCD;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class align_intervals : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public align_intervals(BaseObject parentObject) 
            : base(193, "align-intervals", parentObject)
        { }


        /// <summary>
        /// Returns 0 or 1 and appends each message to strReport. Every failing branch returns at
        /// once, so a call reports at most one error from its own checks.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            // Check: Property must be defined if time-synchronization-recipients or utc-time-synchronization-recipients are defined
            if (property == null || property.IsEmpty)
            {
                string strRef = "property is required if time-synchronization-recipients or utc-time-synchronization-recipients are defined";
                // The two recipient properties are looked up by name, and only a null result
                // counts as absent. The value of a recipients property that is found is not
                // inspected.
                BACnetBntProperty timeSynchronizationRecipients = PropertyValue.getProperty(bntObject, "time-synchronization-recipients");
                BACnetBntProperty utcTimeSynchronizationRecipients = PropertyValue.getProperty(bntObject, "utc-time-synchronization-recipients");
                if (timeSynchronizationRecipients != null || utcTimeSynchronizationRecipients != null)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, strRef));
                    return 1;
                }
                return 0;
            }

            // Check: Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }
            if (bntObject.ObjectInfo.ShortName == "DE")
            {
                // Persistence is warned about and fixed before the writability check. The fix is
                // applied even when that check then fails and the method returns 1.
                PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, property, 0);
            }
            if (bntObject.ObjectInfo.ShortName == "DE" && !PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, property))
            {
                return 1;
            }
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // mappingList is not passed to MapErrorReport, so this call cannot add a mapping
            // entry.
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
