/*
 * Validates, compiles and maps the maximum-value property for both server and client objects. On
 * the server side the property must be present and read-only, and unless isMedia is true it must
 * also parse as a real. On the client side a present property must be mapped. Compilation uses the
 * real-value helpers in PropertyUtils for servers and in CliPropertyUtils for clients.
 */
using System;
using System.Collections.Generic;
using SBaclib723;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class maximum_value : BaseProperty
    {

        public maximum_value(BaseObject parentObject)
            : base((UInt32)BacnetPropertyId.MAXIMUM_VALUE, "maximum-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            // A missing required property ends the check at once with one error, so the read-only
            // and value checks only ever see a present entry.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, thisProperty, Name))
            {
                return 1;
            }

            // The read-only failure is counted rather than returned, so it is still reported when
            // the value itself is acceptable.
            int errorCount = 0;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, thisProperty))
            {
                errorCount++;
            }

            // For an isMedia entry the value is not parsed, and only the read-only result is
            // returned.
            if (PropertyValue.isMedia(thisProperty))
            {
                return errorCount;
            }

            string ErrorStr;
            if (!PropertyValue.GetReal(thisProperty, out ErrorStr).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), thisProperty.Name, ErrorStr));
                return 1;
            }

            return errorCount;
        }

        /// <summary>
        /// For client objects only the mapping rule applies: the result is 0 when
        /// VerifyIfPresentMustBeMapped passes and 1 otherwise.
        /// </summary>
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, thisProperty, Name))
            {
                return 0;
            }

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {

            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);

        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Client compilation emits a real value only for an isMedia property, so any other
            // entry adds nothing to the client block.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Server mapping uses Read direction, like maximum-output.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
