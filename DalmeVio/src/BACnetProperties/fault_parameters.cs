/*
 * Checks and compiles the fault-parameters property of a server object. CheckSrv treats the
 * property as optional with no presence rule. If there is a value, it must not be mapped and
 * BntFaultParameterParser must accept it. CompileSrv passes the text to
 * PropertyUtils.CompileFaultParameters with the parent's DataEncoder. Map only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class fault_parameters : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        /// <summary>
        /// Gives BaseProperty the identifier 358 and the name fault-parameters.
        /// </summary>
        public fault_parameters(BACnetObjects.BaseObject parentObject)
            : base(358, "fault-parameters", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // No required check runs, so a missing or empty value always passes.
            if (  bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // A mapped value is rejected with one error before the text is parsed.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)){ return 1; }
            // IsValid gives no reason, so the report quotes the raw value through Msg1; for
            // example, a value bad gives Property contain invalid value bad.
            if (! BntFaultParameterParser.IsValid(bntProperty.Value))
            {
                string err = string.Format(Msg1, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                return 1;
            }
            return 0;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            throw new System.NotImplementedException();
        }
        //#############################################################################################
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoding is done in PropertyUtils; CheckSrv has already checked the text with
            // BntFaultParameterParser.
            PropertyUtils.CompileFaultParameters(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, Output);
        }


    }
}
