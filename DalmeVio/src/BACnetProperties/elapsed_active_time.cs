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
    /// The elapsed_active_time.
    /// </summary>
    public class elapsed_active_time : BaseProperty
    {
        /// <summary>
        /// Nothing in this class uses this message; the rule it describes is enforced by
        /// VerifyOptionalUnlessPresent.
        /// </summary>
        private const string Msg1 = "Property is required, because time-of-active-time-reset is defined";

        /// <summary>
        /// Initializes a new instance of the <see cref="elapsed_active_time"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public elapsed_active_time(BaseObject parentObject)
            : base(33, "elapsed-active-time", parentObject)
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

            // Optional, but required once time-of-active-time-reset is defined on the same object.
            // This runs before the null test so that case is still reported.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty,  "time-of-active-time-reset", ref strReport, Name))
            {
                return 1;
            }

            // An absent optional property is valid and needs no more checks.
            if (bntProperty == null)
            {
                return OK;
            }

            if (bntProperty.IsEmpty)
            {
                return OK;
            }

            // A media value is a link to a controller data point, so there is no literal number to
            // validate.
            if (PropertyValue.isMedia(bntProperty))
            {
                return OK;
            }

            string errorMsg;
            // A null result means the text is not an unsigned integer. GetUint supplies the reason
            // in errorMsg.
            if (PropertyValue.GetUint(bntProperty, out errorMsg) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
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
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // The counter is mapped as an Output data point, using the server device instance
            // number.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
        }

        /// <summary>
        /// Bytes of SRAM this property needs. A media value lives in the controller's data point,
        /// so it takes 0; a literal value takes 4, the size of one unsigned 32-bit value.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            return 4;
        }
    }
}
