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
    /// The deadband.
    /// </summary>
    public class deadband : BaseProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="deadband"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public deadband(BaseObject parentObject)
            : base(25, "deadband", parentObject)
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
            // Required only when the object supports intrinsic reporting. Otherwise absence is
            // fine and the null test below handles it.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            if (bntProperty == null)
            {
                return OK;
            }

            if (bntProperty.IsEmpty)
            {
                return OK;
            }

            // A media value refers to a data point, so there is no literal REAL to parse.
            if (PropertyValue.isMedia(bntProperty))
            {
                return OK;
            }

            string errorMsg;
            // A null result means the text is not a REAL. GetReal explains why in errorMsg.
            if (PropertyValue.GetReal(bntProperty, out errorMsg) == null)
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
            // Written as a REAL. This relies on CheckSrv having accepted the text as a number.
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // The deadband is mapped as an Output data point, just like cov-increment.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
        }
    }
}
