/*
 * Handles polarity (id 84) of server objects. CheckSrv requires the property and, unless it is a
 * media address, accepts only a value that GetEnumOrUint reads through BACnetPolarityRev.
 * CompileSrv encodes it with that same table, and Map links a mapped polarity as an input through
 * a helper dedicated to polarity values.
 */
using System.Collections.Generic;
using DalmeVio.Lanverex.LabelUtilities;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class polarity : BaseProperty
    {
        public polarity(BaseObject parentObject)
            : base(84, "polarity", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            // A media address is accepted without the enum test; that form is handled by Map.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            string err;
            // A null result means the value could not be read through the table, and err explains
            // the reason that goes into the report.
            if (PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetPolarityRev, out err) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetPolarityRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingPolarityValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.PcdInput, symbolTable, mappingList, output);
        }
    }
}
