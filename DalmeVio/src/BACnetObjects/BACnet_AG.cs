/*
 * Describes the averaging object type. The constructor fills either the server or the client
 * property list, and Check and Compile pass straight through to BaseObject. No intrinsic-reporting
 * or SRAM property set is defined. So this object's SupportsIntrinsicReporting returns false, and
 * GetSramSize falls back to the base value of 0.
 */
using DalmeVio.Parser;
using System.Collections.Generic;
using DrasaNo;
using SolviNor;
using DalmeVio.BACnetProperties;
using log4net;

namespace DalmeVio.BACnetObjects {
    public class BACnet_AG : BaseObject {
        public BACnet_AG(BntObjectInfo blockInfo)
            : base((uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_AVERAGING, "AG", blockInfo) {

            Log = LogManager.GetLogger(typeof(BACnet_AG));
            if (blockInfo.IsServer) {
                uint[] srvProps = {
                (uint) BACnetEnums.BACnetPropertyEnum.Description,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectIdentifier,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectName,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectPropertyReference,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectType,
                (uint) BACnetEnums.BACnetPropertyEnum.AttemptedSamples,
                (uint) BACnetEnums.BACnetPropertyEnum.AverageValue,
                (uint) BACnetEnums.BACnetPropertyEnum.MaximumValue,
                (uint) BACnetEnums.BACnetPropertyEnum.MinimumValue,
                (uint) BACnetEnums.BACnetPropertyEnum.ValidSamples,
                (uint) BACnetEnums.BACnetPropertyEnum.WindowInterval,
                (uint) BACnetEnums.BACnetPropertyEnum.WindowSamples,
                (uint) BACnetEnums.BACnetPropertyEnum.MaximumValueTimestamp,
                (uint) BACnetEnums.BACnetPropertyEnum.MinimumValueTimestamp,
                (uint) BACnetEnums.BACnetPropertyEnum.VarianceValue,
                (uint) BACnetEnums.BACnetPropertyEnum.Profile_Name,
                (uint) BACnetEnums.BACnetPropertyEnum.Proprietary_65555
            };

                InitProperties(srvProps, this, SrvPropertyList, Log);
                // This field is already null from the base constructor. Setting it again keeps the
                // base SupportsIntrinsicReporting false for every averaging object.
                IntrisicReportingProperties = null;
            }
            else {
                // A client reads only the computed statistics. Any other property in a client
                // object, apart from ObjectType and ObjectIdentifier, draws a DoCheck warning.
                uint[] cliProps = {
                (uint) BACnetEnums.BACnetPropertyEnum.MinimumValue,
                (uint) BACnetEnums.BACnetPropertyEnum.AverageValue,
                (uint) BACnetEnums.BACnetPropertyEnum.MaximumValue,
                (uint) BACnetEnums.BACnetPropertyEnum.AttemptedSamples,
                (uint) BACnetEnums.BACnetPropertyEnum.ValidSamples
            };

                InitProperties(cliProps, this, CliPropertyList, Log);
            }
        }


        /// <summary>
        /// Runs the duplicate-instance check from the base, which covers servers only, plus the
        /// per-property checks for whichever list this instance filled.
        /// </summary>
        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            uint err = base.Check(allBntobjects, bntObject, strReport);
            err += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return err;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock,
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output) {
            // The override only delegates; averaging objects compile like any base object.
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }
    }
}
