/*
 * Describes the controlled-variable-reference property (id 19), whose value is an object-property
 * reference. CheckSrv requires the entry, rejects a mapped one, and then checks the reference
 * syntax through BntObjPropRefParser. Each failure returns at once with one error. CompileSrv
 * encodes the reference entry, while Map only reports an error, because this property cannot be
 * bound.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Blocks;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;
using DalmeVio.Parser.BacTypes;
namespace DalmeVio.BACnetProperties
{
    public class controlled_variable_reference : BaseProperty
    {
        /// <summary>
        /// Format text for the invalid-value report; {0} receives the raw property text.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";

        public controlled_variable_reference(BaseObject parentObject)
            : base(19, "controlled-variable-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty property = PropertyV.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, property, Name)) return 1;
            // A mapped reference is rejected before parsing, which matches Map, since Map only
            // reports an error for this property.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property)) return 1;
            // An invalid reference is reported and counts as one error.
            if (!BntObjPropRefParser.IsValid(property.Value, false))
            {
                // This report uses Name, while the other checks in these files report
                // bntProperty.Name.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(Msg1, property.Value)));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> Output)
        {
            PropertyUtils.CompileObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, Output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Any attempt to map this property ends in this error report; mappingList is not
            // passed on, so no mapping is added.
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
