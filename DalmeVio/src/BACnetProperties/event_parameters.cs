/*
 * Checks and compiles the event-parameters property of a server object. CheckSrv requires the
 * property, rejects a mapped value, and asks BntEventParameterParser whether the text is valid.
 * CompileSrv passes the text to PropertyUtils.CompileEventParameters with the parent's
 * DataEncoder. Map only reports an error, so this property cannot be bound to a data point.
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
    public class event_parameters : BaseProperty
    {
        /// <summary>
        /// Format text for the report; {0} is filled with the raw property value.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";
        public event_parameters(BACnetObjects.BaseObject parentObject)
            : base(83, "event-parameters", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Required and not mapped are checked first; each returns one error at once, so at
            // most one error is reported.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            { return 1; }
            // IsValid only answers yes or no, so the report repeats the whole raw value instead of
            // a reason from the parser.
            if (! BntEventParameterParser.IsValid(bntProperty.Value))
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
            // CheckSrv has already checked the text with BntEventParameterParser; the encoding
            // itself is done in PropertyUtils.
            PropertyUtils.CompileEventParameters(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, Output);
        }

    }
}
