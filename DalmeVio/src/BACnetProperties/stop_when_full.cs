/*
 * Checks and encodes stop-when-full as a required boolean. CheckSrv returns 1 if the property is
 * absent or mapped, and otherwise 1 when VerifyIsBool rejects the value. CompileSrv encodes it
 * with CompileBooleanValue, and Map always reports an error.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetCliProperties;
using DalmeVio.Parser;
using DrasaNo;
using SolviNor;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.BACnetProperties
{
    public class stop_when_full : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public stop_when_full(BaseObject parentObject)
            : base(BacPropertyEnum.StopWhenFull, "stop-when-full", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }
            // Only one counted check follows, so ec ends at 0 or 1.
            int ec = 0;
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }
            return ec;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoded with CompileBooleanValue, the encoding that matches the check VerifyIsBool
            // applies in CheckSrv.
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is not supported, so every call reports an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
