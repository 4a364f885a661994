namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The event message text.
    /// </summary>
    [System.Obsolete]
    public class event_message_text : BaseProperty
    {
        /// <summary>
        /// Nothing in this class uses this message; VerifyMustBeReadonly writes its own report.
        /// </summary>
        private const string Msg1 = "property must be readonly";

        /// <summary>
        /// Shown when the value is not written as three quoted strings, with the value as {0}.
        /// </summary>
        private const string Msg2 = "Must be a array of 3 strings {0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="event_message_text"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public event_message_text(BaseObject parentObject)
            : base(351, "event_message_text", parentObject)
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
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Absent or empty means nothing to validate, and both count as valid.
            if (bntProperty == null)
            {
                return OK;
            }

            if (bntProperty.IsEmpty)
            {
                return OK;
            }

            // Message texts cannot be mapped to data points, so a mapped value is rejected before
            // the read-only check.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // This class fails when VerifyMustBeReadonly returns false, as event_message_texts does,
            // so the two classes give the same result for the same value.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // Checks the form ("a","b","c") with three non-empty quoted parts. IsMatch is not
            // anchored, so text around the match is still accepted.
            Regex regexObj = new Regex(@"\("".+"","".+"","".+""\)");
            if (!regexObj.IsMatch(bntProperty.Value))
            {
                string errorMsg = string.Format(Msg2, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorMsg));
                return 1;
            }

            return OK;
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
            // Even a value that passes the check is never encoded, so compiling always adds an
            // error.
            CompilerErrorReport(bntObject, bntProperty, output);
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
            // The property cannot be mapped, so mapping only adds an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
