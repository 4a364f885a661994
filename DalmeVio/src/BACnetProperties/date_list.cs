namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Parser;
    using DalmeVio.Parser.BacTypes;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The date list.
    /// </summary>
    public class date_list : BaseProperty
    {
        /// <summary>
        /// Format text for an invalid value, with the value as {0}. Nothing in this class uses it;
        /// the parse error text is reported instead.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="date_list"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public date_list(BaseObject parentObject)
            : base(23, "date-list", parentObject)
        {
        }

        /// <summary>
        /// Check server side of property
        /// </summary>
        /// <param name="bntObject">
        /// The BNT object.
        /// </param>
        /// <param name="strReport">
        /// </param>
        /// <returns>
        /// return 1 if error found
        /// </returns>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Null when the object does not define this property at all. VerifyIsRequired gets to
            // handle that case first.
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Date-list is required on every object that gets this check, so a missing property
            // ends the check with one error.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            // A calendar entry list has no data point form, so a mapped value is rejected before
            // any parsing.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            BACnetCalendarEntry[] vCalendarEntry;
            string errorMsg;
            // The parsed entries are thrown away here. Only success matters, and CompileSrv parses
            // the text again.
            if (BntCalendarEntryListParser.TryParse(bntProperty.Value, out vCalendarEntry, out errorMsg))
            {
                // OK is the base-class success code. Every error path in these checks returns 1.
                return OK;
            }

            // The parser's own message is reported, so the engineer sees which entry failed and
            // why.
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorMsg));
            return 1;
        }

        /// <summary>
        /// Check client side of property
        /// </summary>
        /// <param name="bntObject">
        /// The BNT object.
        /// </param>
        /// <param name="strReport">
        /// </param>
        /// <returns>
        /// return 1 if error found
        /// </returns>
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // This property not supported in "Client CBLOCK"
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Compile to binary the server side of property
        /// </summary>
        /// <param name="bntObject">
        /// The BNT object.
        /// </param>
        /// <param name="bntProperty">
        /// The BNT property.
        /// </param>
        /// <param name="objectBlock">
        /// The server CBLOCK object.
        /// </param>
        /// <param name="output">
        /// Compile int CBLOCK object
        /// </param>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // The value is encoded straight into the server object block. This relies on CheckSrv
            // having already accepted the text.
            PropertyUtils.CompileCalendarEntryListValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        /// <summary>
        /// Compile to binary the client side of property
        /// </summary>
        /// <param name="bntObject">
        /// The BNT object.
        /// </param>
        /// <param name="bntProperty">
        /// The BNT property.
        /// </param>
        /// <param name="objectBlock">
        /// The client CBLOCK object.
        /// </param>
        /// <param name="output">
        /// Compile int CBLOCK object
        /// </param>
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // This property not supported in "Client CBLOCK" 
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Compile to binary the server side of property
        /// </summary>
        /// <param name="bntObject">
        /// The BNT object.
        /// </param>
        /// <param name="serverDeviceInstanceNumber">
        /// </param>
        /// <param name="clientDeviceInstanceNumber">
        /// </param>
        /// <param name="bntProperty">
        /// The BNT property.
        /// </param>
        /// <param name="symbolTable">
        /// The symbol table.
        /// </param>
        /// <param name="mappingList">
        /// The BNT mapping list
        /// </param>
        /// <param name="output">
        /// Compile int CBLOCK object
        /// </param>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // This property can never be mapped to controller data points, so any mapping attempt
            // only adds an error to the output.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
