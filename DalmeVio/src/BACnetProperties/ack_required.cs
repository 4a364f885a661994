/*
 * Validates and compiles property id 1, "ack-required", of a server object as a fixed-length
 * boolean array. CheckSrv runs its checks in order and stops at the first failure, returning 1 for
 * it and 0 when all pass. CompileSrv encodes the value through PropertyUtils with the parent
 * object's DataEncoder.
 */
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class ack_required : BaseProperty
    {
        private const string Msg1 = "Invalid {0} {1}";
        /// <summary>
        /// Exact number of flags GetBoolArray must return; both a shorter and a longer array fail
        /// CheckSrv.
        /// </summary>
        private const int BITS = 3;

        public ack_required(BACnetObjects.BaseObject parentObject)
            : base(1, "ack-required", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            if (!bntObject.VerifyIsRequired(ref strReport, bntProperty, Name)) return 1;
            if (!bntObject.VerifyIsNotMapped(ref strReport, bntProperty)) return 1;
            string reason;
            var bitFlag = bntProperty.GetBoolArray(out reason);
            // A null array means parsing failed. The reason is not reported; the message shows the
            // raw value instead.
            if (bitFlag == null || bitFlag.Length != BITS)
            {
                string message = string.Format(Msg1, Name, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, message));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBoolArraylValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        /// <summary>
        /// No mapping is built; the property only goes to MapErrorReport.
        /// </summary>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
