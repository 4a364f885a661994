namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The daylight_savings_status.
    /// </summary>
    public class daylight_savings_status : BaseProperty
    {
        /// <summary>
        /// Nothing in this class uses this constant; the check only ever warns.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="daylight_savings_status"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public daylight_savings_status(BaseObject parentObject)
            : base(24, "daylight-savings-status", parentObject)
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
            // The value is not validated. A warning is always added so the engineer knows it went
            // unchecked, and the check never fails.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("TODO no checking for {0} {1}", Name, string.Empty)));
            // The result is OK even with the warning, so a wrong value first shows up when
            // CompileSrv encodes it.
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
            // Only server objects have this property. Calling the client check throws rather than
            // reporting.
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
            // The value is written as a boolean. An invalid value is caught only by the encoder,
            // because CheckSrv does no validation.
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // This status cannot be mapped to a data point, so mapping only adds an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
