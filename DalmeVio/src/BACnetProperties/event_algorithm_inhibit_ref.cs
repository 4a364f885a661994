/*
 * Checks, encodes and refuses mapping for the event-algorithm-inhibit-ref property of a server
 * object. CheckSrv first applies the rule named VerifyIsRequiredIfSupportIr. For a present value
 * it then rejects mapping and parses the text with BntObjPropRefParser. CompileSrv encodes the
 * value as an object-property-reference entry through the parent's DataEncoder, and Map only
 * reports an error.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class event_algorithm_inhibit_ref : BaseProperty
    {
        public event_algorithm_inhibit_ref(BaseObject parentObject) :
            base(BacProp.EVENT_ALGORITHM_INHIBIT_REF, "event-algorithm-inhibit-ref", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Runs before the null and empty test and receives the property even when it is null,
            // so a missing property can still fail when the object's settings make it required.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // false is passed to the parser; a failure is reported and counts as one error.
            if (!BntObjPropRefParser.IsValid(bntProperty.Value, false))
            {
                // The message is built inline from the raw value; for example, a value "abc"
                // yields "Property contain invalid value abc".
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("Property contain invalid value {0}", bntProperty.Value)));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> Output)
        {
            PropertyUtils.CompileObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, Output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
