namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Parser;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The event enable.
    /// </summary>
    public class event_enable : BaseProperty
    {
        /// <summary>
        /// {0} is the property name and {1} the text that was rejected.
        /// </summary>
        private const string Msg1 = "Invalid {0} {1}";

        /// <summary>
        /// Three flags. Nothing in this class uses the constant; the regex and the Map array each
        /// hard-code 3.
        /// </summary>
        private const int BITS = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="event_enable"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public event_enable(BaseObject parentObject)
            : base(35, "event-enable", parentObject)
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

            // Required only when the object supports intrinsic reporting.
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

            // A media value refers to data points, so there are no literal flags to check.
            if (PropertyValue.isMedia(bntProperty))
            {
                return OK;
            }

            // Accepts three flags such as (T,F,1), each 0, 1, T or F in either case with no
            // spaces. The match is not anchored, so text around the flags is still accepted.
            Regex regexObj = new Regex(@"\([01TF],[01TF],[01TF]\)", RegexOptions.IgnoreCase);

            if (!regexObj.IsMatch(bntProperty.Value))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(Msg1, Name, bntProperty.Value)));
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
            // Compiled as an array of boolean flags, one per item in the parenthesised list.
            PropertyUtils.CompileBoolArraylValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
            // One direction for each of the three flags, and all three are Outputs. The length has
            // to stay in step with the flag count.
            PcdDataDirection[] pcdDataDirList = { PcdDataDirection.Output, PcdDataDirection.Output, PcdDataDirection.Output };
            PropertyUtils.MappingFlagArrayValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, pcdDataDirList, symbolTable, mappingList, output);
        }
    }
}
