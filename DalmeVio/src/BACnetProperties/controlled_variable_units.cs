/*
 * Describes property 20, "controlled-variable-units", for server objects. The property is
 * required. Its value must be a known engineering unit long name or an unsigned number, and a
 * media value adds one to the count. Compilation encodes the value as an enumeration through
 * BACnetEngineeringUnitsMap.LongName2Id. Mapping is reported as an error.
 */
using System;
using System.Collections.Generic;
using log4net;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Interface;
using DalmeVio.Lanverex;
using Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class controlled_variable_units : BaseProperty
    {
        private const string Msg2 = "Unit \"{0}\" is not a valid unit";

        public controlled_variable_units(BaseObject parentObject)
          : base(20, "controlled-variable-units", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // A missing required property returns 1 straight away; the checks below count their
            // errors instead of stopping.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
            {
                return 1;
            }

            int errorCount = 0;

            // A media value adds to the count without a message of its own, and the unit check
            // still runs afterward, so one value can count twice.
            if (PropertyValue.isMedia(bntProperty))
            {
                errorCount++;
            }

            // Ugly: Check for BACNET Engineering value or number value (allow fault)
            uint unitsValue;
            // The text passes if it is one of the long names in Id2LongName or if it parses as an
            // unsigned number, even one that is not a known unit id; for example "12" passes as a
            // number.
            if (!BACnetEngineeringUnitsMap.Id2LongName.ContainsValue(bntProperty.Value) && !uint.TryParse(bntProperty.Value, out unitsValue))
            {
                // The message quotes the value exactly as it appears in the file.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg2, bntProperty.Value)));
                errorCount++;
            }

            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacServerObjectBlock objectBlock,
                                        List<string> output)
        {
            // The same LongName2Id map turns a long name into its id while compiling.
            PropertyUtils.CompileEnumValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, BACnetEngineeringUnitsMap.LongName2Id, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// controlled-variable-units cannot be mapped; any call adds an error.
        /// </summary>
        public override void Map(BACnetBntObject bntObject,
                                 uint serverDeviceInstanceNumber,
                                 uint clientDeviceInstanceNumber,
                                 BACnetBntProperty bntProperty,
                                 SymbolTable symbolTable,
                                 List<BaseMapping> mappingList,
                                 List<string> output)
        {
            // No mapping exist
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
