/*
 * Validates, compiles and sizes property id 0, "acked-transitions". CheckSrv requires the property
 * only when the object supports intrinsic reporting and accepts an absent or empty one. It then
 * requires the property to be read-only. A media value passes without further checks, while any
 * other value must parse to exactly BITS booleans.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class acked_transitions : BaseProperty
    {
        private const string Msg1 = "Invalid {0} {1}";
        private const int BITS = 3;

        public acked_transitions(BACnetObjects.BaseObject parentObject)
            : base(0, "acked-transitions", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            if (!bntObject.VerifyIsRequiredIfSupportIr(ref strReport, bntProperty, Name)) return 1;
            // Reached only after the intrinsic-reporting requirement passed, so a missing property
            // here means it was optional for this object.
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (!bntObject.VerifyMustBeReadonly(ref strReport, bntProperty)) return 1;
            if (bntProperty.isMedia()) return 0;
            string reason;
            var bitFlag = bntProperty.GetBoolArray(out reason);
            if (bitFlag == null || bitFlag.Length != BITS)
            {
                // The ?? keeps a null Value readable in the report as Null.
                string message = string.Format(Msg1, Name, bntProperty.Value ?? "Null");
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, message));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBoolArraylValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // A media value contributes 0; any other value contributes 4 to GetSramSize.
            if (bntProperty.isMedia()) return 0;
            return 4;
        }
    }
}
