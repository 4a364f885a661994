namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using System.Linq;

    using SolviNor;
    using DalmeVio.BACnetObjects;
    using DalmeVio.BACnetProperties._utils;
    using DalmeVio.Lanverex;
    using DrasaNo;
    using DrasaNo.Mapping;

    /// <summary>
    /// The event_state.
    /// </summary>
    public class event_state : BaseProperty
    {
        private const string Msg1 = "property must be \"normal\" if object does not support intrinsic reporting";

        /// <summary>
        /// Initializes a new instance of the <see cref="event_state"/> class.
        /// </summary>
        /// <param name="parentObject">
        /// The parent Object.
        /// </param>
        public event_state(BaseObject parentObject)
            : base(36, "event-state", parentObject)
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

            // Objects with these short names have event-state only when they support intrinsic
            // reporting. Every other object must have it.
            if (new[] { "PO", "SC", "SC-A", "SC-B", "SC-M" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                // Required only with intrinsic reporting. When it is absent or empty, the
                // read-only and value checks below are skipped.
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
            }
            else if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            // Event state is set by the controller at run time, so the configured value must be
            // read-only.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // A media value refers to a data point, so the value rules below are not checked.
            if (PropertyValue.isMedia(bntProperty))
            {
                return OK;
            }

            string errorMsg;
            // Accepts either a name from BACnetEventStateRev or a plain unsigned number. A null
            // result carries the reason in errorMsg.
            uint? myEnum = PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetEventStateRev, out errorMsg);
            if (myEnum == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                return 1;
            }

            // Without intrinsic reporting, only state 0, which Msg1 calls normal, is allowed; for
            // example 2 is rejected. myEnum is never null here because of the test above.
            if (!bntObject.SupportsIntrinsicReporting() && (myEnum != 0 || myEnum == null))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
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
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // On a client, the property is valid when it is absent or mapped; anything else fails
            // with 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
            {
                return OK;
            }

            return 1;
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
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetEventStateRev, output);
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
            // Only a media value, one that points at a data point, goes into the client block. A
            // literal value adds nothing.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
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
            // Mapped as an Input data point, the opposite direction to the configuration values
            // above, which are Outputs.
            PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
        }
    }
}
