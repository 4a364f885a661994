/*
 * Handles number-of-states (id 74). CheckSrv requires the property and, unless it is a media
 * address, requires that it read as an unsigned number greater than zero. CompileSrv encodes it as
 * unsigned, and Map links a mapped value as an unsigned input, so both literal and media forms are
 * accepted.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class number_of_states : BaseProperty
    {
        const string Msg1 = "property cannot be 0";

        public number_of_states(BaseObject parentObject)
            : base(74, "number-of-states", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            // A media address is accepted without reading a number from it.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            string err;
            // A null result means the text is not an unsigned number, and err says why.
            uint? updateIntervalValue = PropertyValue.GetUint(bntProperty, out err);
            if (updateIntervalValue == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                return 1;
            }
            else if (updateIntervalValue == 0)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg1));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // The mapped value is linked as an unsigned input at the server device instance.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.PcdInput, symbolTable, mappingList, output);
        }
    }
}
