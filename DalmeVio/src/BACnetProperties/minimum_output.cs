/*
 * Validates, compiles and maps the minimum-output property of a server object. An absent, empty or
 * isMedia entry passes CheckSrv unchecked, and any other entry must be readable as a real by
 * GetReal. Compilation and mapping both go through the real-value helpers of PropertyUtils, with
 * mapping in the Read direction.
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
    public class minimum_output : BaseProperty
    {

        public minimum_output(BaseObject parentObject)
            : base((UInt32)BacnetPropertyId.MINIMUM_OUTPUT, "minimum-output", parentObject)
        {
        }

        /// <summary>
        /// Yields 0 when the property passes and 1 when its value cannot be read as a real.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var thisProperty = PropertyValue.getProperty(bntObject, this.Id);

            if (thisProperty == null || thisProperty.IsEmpty)
            {
                return 0;
            }

            // isMedia entries skip value parsing entirely and count as valid.
            if (PropertyValue.isMedia(thisProperty))
            {
                return 0;
            }

            string ErrorStr;
            // A null result from GetReal means the text is not a real, and ErrorStr holds the
            // message that is added to the report.
            if (!PropertyValue.GetReal(thisProperty, out ErrorStr).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), thisProperty.Name, ErrorStr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {

            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);

        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The direction is fixed to Read, and only the server device instance number reaches
            // the helper.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
