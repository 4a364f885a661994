/*
 * Checks and encodes the time-synchronization-recipients property as a writable, unmapped
 * recipient list. A present value is validated, put through the persistence warning and fix, and
 * then parsed. CompileSrv encodes it as a recipient list, and Map only reports an error.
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
    public class time_synchronization_recipients: BaseProperty
    {
        
        public time_synchronization_recipients(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_SYNCHRONIZATION_RECIPIENTS, "time-synchronization-recipients", parentObject)
        {
        }
        /// <summary>
        /// An absent or empty property passes with 0. Every later gate returns 1 at its first
        /// failure, so one call reports at most one error.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // no stack engineering done so far
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

            // property access type : must be writable
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty)) return 1;

            const string Msg1 = "property contains invalid value: \"{0}\"";
            string err;
            // verify
            if (!BntRecipientListParser.IsValid(bntProperty.Value))
            {
                err = string.Format(Msg1, bntProperty.Value);
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err);
                return 1;
            }

            // check and fix must be persistent 
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);

            BaCnetRecipient[] recipients;
            // The parsed recipients are not used here; the parse only serves to report the
            // parser's reason through err.
            if (!BntRecipientListParser.TryParse(bntProperty.Value, out recipients, out err))
            {
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), Name, err);
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRecipientListValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,  BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
