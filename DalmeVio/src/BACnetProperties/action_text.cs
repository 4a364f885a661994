/*
 * Handles action-text for server objects. The check accepts an absent or empty property and
 * rejects a mapped one outright. It then requires a valid string array whose element count equals
 * the number of entries in the object's action list. The property compiles as a string array and
 * never maps.
 */
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public partial class action_text : BaseProperty
    {

        public action_text(BACnetObjects.BaseObject parentObject)
            : base(BacPropertyEnum.BACnetPropertyIdentifierEnum.action_text, "action-text", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            const string msg1 = "Property contain invalid value {0}";
            const string msg2 = "Property must contain the same number of element as action";
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // if the property is not present, checks are passed
            if (bntProperty == null || bntProperty.IsEmpty) return 0;

            int errCount = 0;

            // check if is not mapped
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) return 1;

            // verify string
            if (!Parser.BntStringArrayParser.IsValid(bntProperty.Value, -1, false))
            {
                var strStatus = string.Format(msg1, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, strStatus));
                ++errCount;
            }

            // verify action and action text has the same number of actions
            var bntActionList = PropertyValue.getProperty(bntObject, BacPropertyEnum.BACnetPropertyIdentifierEnum.action);
            string strErrorMsg;
            // A missing action property leaves value null, which is reported as a count mismatch
            // below.
            var value = bntActionList == null ? null : Parser.BntActionListParser.Parse(bntActionList.Value, out strErrorMsg);
            var strList = Parser.BntStringArrayParser.Parse(bntProperty.Value, -1, true);
            // The count check runs even when the string check above failed, so one property can
            // add up to two errors. For example, an action list with 3 entries and 2 strings gives
            // one mismatch error.
            if (value == null || strList.Length != value.Length)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg2));
                ++errCount;
            }

            // Returns 0, 1 or 2.
            return errCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, DrasaNo.BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringArrayValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, false);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // Always warns; action-text has no mapping.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
