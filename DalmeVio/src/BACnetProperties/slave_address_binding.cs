/*
 * Validates and compiles the slave-address-binding property, a list of address bindings. CheckSrv
 * skips absent or empty values. It then requires the property to be unmapped and writable before
 * checking the value with BntAddressBindingListParser, first by IsValid and then by TryParse. Only
 * the first check that fails is reported. CompileSrv encodes the list through the address-binding
 * compiler, and Map always writes an error line.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class slave_address_binding : BaseProperty
    {
        public slave_address_binding(BACnetObjects.BaseObject parentObject) : base(171, "slave-address-binding", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;
            // This property must be writable, unlike the read-only ones nearby. Both checks run
            // before the value is parsed, so a value that is both mapped and read-only gets only
            // the mapping error.
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty)) return 1;

            string localErrMessage;
            // The IsValid failure quotes the raw value, while the TryParse failure below reports
            // the parser's own message.
            if (!BntAddressBindingListParser.IsValid(bntProperty.Value))
            {
                localErrMessage = $"property contains invalid value: \"{bntProperty.Value}\"";
                strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, localErrMessage);
                return 1;
            }

            BACnetAddressBinding[] res;
            // The parsed bindings in res are not used; the parse only has to succeed.
            if (!BntAddressBindingListParser.TryParse(bntProperty.Value, out res, out localErrMessage))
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
            PropertyUtils.CompileAddressBindingListValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Every mapping request writes an error line instead of a mapping.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
