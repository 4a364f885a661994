/*
 * Checks, encodes and maps the units property of an object. The value is accepted either as a long
 * unit name found in BACnetEngineeringUnitsMap.Id2LongName or as an unsigned number. CompileSrv
 * turns it into an enumeration through LongName2Id, and Map ties it to process data in the Write
 * direction.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class units:BaseProperty
    {
        private const string Msg2 = "Unit \"{0}\" is not a valid unit";
        public units(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_UNITS, "units", parentObject)
        {
        }

        /// <summary>
        /// The property is required, so a missing one returns 1, and a media-bound value skips the
        /// value check with 0.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name)) { return 1; }
            if (PropertyValue.isMedia(bntProperty)) { return 0; }
            uint spid;
            // Both tests must fail before an error is reported. For example, "42" passes because
            // it parses as an unsigned number even if no unit has that number, while a name that
            // is not among Id2LongName's values and is not a number gives one error and 1.
            if (!BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value) && !uint.TryParse(bntProperty.Value, out spid)) { strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg2, bntProperty.Value))); return 1; }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // The encoder gets the long-name-to-id table, the reverse of the table the check
            // searched.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BACnetEngineeringUnitsMap.LongName2Id, output);
        }

        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingEnumValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, 
                bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output);
        }
    }
}
