/*
 * Handles the system-status property on both the server and the client side. On the server side
 * the value must be accepted by GetEnumOrUint against the BACnetSystemStatusBitsRev table, is
 * encoded as an enumeration with that same table, and is mapped in the Read direction. On the
 * client side the property only has to be mapped when present, and only a media-bound value is
 * compiled. The check methods return how many errors they added to the report.
 */
using System.Collections.Generic;

using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;


namespace DalmeVio.BACnetProperties
{
    public class system_status: BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public system_status(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_SYSTEM_STATUS, "system-status", parentObject)
        {
        }

        /// <summary>
        /// The property is required, so a missing one returns 1 at once. A media-bound value skips
        /// every further check. Otherwise the enumeration lookup and the read-only rule are counted
        /// separately, so the result is 0, 1 or 2.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) { return 1; }
            if (PropertyValue.isMedia(bntProperty)) { return 0; }
            int errCount = 0;
            string err;
            // GetEnumOrUint returns a nullable value; no value means the text was not accepted,
            // and err then holds the reason that goes into the report.
            if (!PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetSystemStatusBitsRev, out err).HasValue) { strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err)); errCount++; }
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) { errCount++; }
            return errCount;
        }

        /// <summary>
        /// Returns 0 when the present-must-be-mapped rule holds and 1 otherwise; the helper writes
        /// the report entry through strReport itself.
        /// </summary>
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) { return 0; }
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetSystemStatusBitsRev, output);

        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Values that are not media-bound produce no client output here.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The Read direction matches the read-only rule that CheckSrv enforces for this
            // property.
            PropertyUtils.MappingEnumValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
