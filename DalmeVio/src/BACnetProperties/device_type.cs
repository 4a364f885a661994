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
    /// The device_type.
    /// </summary>
    public class device_type : BaseProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="device_type"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public device_type(BaseObject parentObject)
            : base(31, "device-type", parentObject)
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

            // Device type is optional; absent or empty is valid.
            if (bntProperty == null)
            {
                return OK;
            }

            if (bntProperty.IsEmpty)
            {
                return OK;
            }

            // This is a string kept in the object block, so a mapped value is rejected.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // The string may be at most 64 characters, so it fits the encoding CompileSrv uses for
            // it.
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64))
            {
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
            // Encoded as a character string. The length was already capped at 64 by CheckSrv.
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
