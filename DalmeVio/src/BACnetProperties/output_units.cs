/*
 * Validates and encodes the required output-units property of a server object as an engineering
 * unit. CheckSrv requires the property and then counts two independent errors: a mapped value, and
 * a value that is neither a long unit name nor an unsigned number. CompileSrv encodes the value
 * through the LongName2Id table, and Map only reports an error.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class output_units : BaseProperty
    {
        private const string Msg2 = "Unit \"{0}\" is not a valid unit";

        public output_units(BaseObject parentObject) :
            base(BacProp.OUTPUT_UNITS, "output-units", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            int nb = 0;
            // Not fatal: checking continues, so a mapped value with a bad unit reports both errors
            // and returns 2.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                ++nb;
            }

            uint unitValue;
            // A name found among Id2LongName's values passes, and so does any text that
            // uint.TryParse reads, such as "62"; "-1" or an unknown name fails.
            if (!BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value) && !uint.TryParse(bntProperty.Value,out unitValue))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg2, bntProperty.Value)));
                ++nb;
            }

            return nb;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BACnetEngineeringUnitsMap.LongName2Id, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
