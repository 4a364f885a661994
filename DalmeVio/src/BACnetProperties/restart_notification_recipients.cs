/*
 * Validates and compiles the restart-notification-recipients property, a recipient list that must
 * not be mapped. CheckSrv skips absent or empty values and rejects mapped ones. It then sends the
 * value through BntRecipientListParser twice: IsValid for a syntax check, then TryParse for a full
 * parse whose error text is reported. CompileSrv encodes the list with the recipient-list
 * compiler, and Map answers every mapping request with an error line.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class restart_notification_recipients : BaseProperty
    {
        public restart_notification_recipients (BACnetObjects.BaseObject parentObject) : base(202, "restart-notification-recipients", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            // The mapping check runs before any parsing, so a mapped value never reaches the
            // parser.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

            string localErrMessage;
            // A syntax failure is reported under bntProperty.Name with the raw value quoted. The
            // TryParse failure below is reported under this class's Name with the parser's own
            // message.
            if (!BntRecipientListParser.IsValid(bntProperty.Value))
            {
                localErrMessage = $"property contains invalid value: \"{bntProperty.Value}\"";
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, localErrMessage);
                return 1;
            }

            BaCnetRecipient[] res;
            // The parsed recipients in res are discarded; only the success flag and
            // localErrMessage are used.
            if (!BntRecipientListParser.TryParse(bntProperty.Value, out res, out localErrMessage))
            {
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), Name, localErrMessage);
                return 1;
            }

            return 0;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRecipientListValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Any mapping request on this property adds an error line through MapErrorReport.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
