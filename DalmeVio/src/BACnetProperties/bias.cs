/*
 * Describes the optional bias property (id 14), a real number. CheckSrv treats an absent, empty or
 * mapped entry as valid; otherwise it requires the text to parse as a real, so it reports at most
 * one error. CompileSrv encodes the real value and Map binds it as an input. No client-side
 * methods are overridden here.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;

namespace DalmeVio.BACnetProperties
{
    public class bias : BaseProperty
    {
        public bias(BaseObject parentObject)
            : base(14, "bias", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty property = PropertyV.getProperty(bntObject, Id);
            // The property is optional: no entry, or an empty one, is not an error, so no required
            // check is made.
            if (property == null || property.IsEmpty) return 0;
            if (PropertyV.isMedia(property)) return 0;
            string errorMsg;
            
            // When GetReal cannot read a literal, its message is reported and the check returns 1.
            if (!PropertyV.GetReal(property, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, errorMsg));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoded with the same real-value helper as average-value.
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                    PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
