/*
 * Checks and compiles the exception-schedule property of a server object. CheckSrv applies a
 * presence rule tied to weekly-schedule, accepts a missing value once that rule passes, rejects a
 * mapped value, and parses the text into special-event entries with BntSpecialEventParser.
 * CompileSrv passes the text to PropertyUtils.CompileExceptionSchedule. Map only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.BACEncoder;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class exception_schedule : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public exception_schedule(BACnetObjects.BaseObject parentObject)
            : base(38, "exception-schedule", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Whether this property may be absent depends on weekly-schedule; if that rule fails,
            // one error is returned.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "weekly-schedule", ref strReport, Name))
            { return 1; }
            // Missing or empty values end the check here with no error, after the presence rule
            // has passed.
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            { return 1; }
            BacSpecialEventEntry[] specialEventEntries;
            string err;
            // The parsed entries are not used; the parse only decides pass or fail. The last
            // argument, false, is passed as is to the parser.
            if(!BntSpecialEventParser.TryParse(bntProperty.Value,
               out specialEventEntries, out err, false))
            {
                // The parser's error text is reported, with the handler's Name as the property
                // name.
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
            // output is passed by ref to CompileExceptionSchedule, which also gets the parent's
            // DataEncoder and the object block.
            PropertyUtils.CompileExceptionSchedule(Parent.DataEncoder, bntObject, bntProperty, objectBlock, ref output);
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
