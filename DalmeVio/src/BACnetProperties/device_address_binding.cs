namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Parser;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The device_address_binding.
    /// </summary>
    public class device_address_binding : BaseProperty
    {
        /// <summary>
        /// Nothing in this class uses this constant.
        /// </summary>
        private const string Msg1 = "Property contain invalid value {0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="device_address_binding"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public device_address_binding(BaseObject parentObject)
            : base(30, "device-address-binding", parentObject)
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
            // The binding list is not validated. A warning is always added and OK is returned, so
            // this check never blocks a build.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, string.Format("TODO no checking for {0} {1}", Name, string.Empty)));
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
            // Only server objects have this property, and the client path is not supported.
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
            // Even a value that passes the check cannot be compiled into the block, so compiling
            // always adds an error.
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
            // Only server objects have this property, and the client path is not supported.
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
            // The property cannot be mapped, so any mapping attempt only adds an error.
            MapErrorReport(bntObject, bntProperty, output);
        }
    }
}
