/*
 * Describes the event enrollment object type. The constructor fills either the server list
 * together with intrinsic-reporting and SRAM property sets, or a two-entry client list that reads
 * status flags and event state. Check combines the base duplicate check with DoCheck. Compile
 * differs from the other object types here: it clears the intrinsic-reporting set before handing
 * off to the base, so the reporting check on this instance sees no set from then on.
 */
using DalmeVio.Parser;
using System.Collections.Generic;
using DrasaNo;
using SolviNor;
using log4net;

namespace DalmeVio.BACnetObjects {
    public class BACnet_EE : BaseObject {
        public BACnet_EE(BntObjectInfo blockInfo)
            : base((uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_EVENT_ENROLLMENT, "EE", blockInfo) {

            Log = LogManager.GetLogger(typeof(BACnet_EE));
            if (blockInfo.IsServer) {
                // The order of this array sets the order of SrvPropertyList and so the order of
                // the CheckSrv calls in DoCheck. An id the factory rejects is logged and left out
                // by InitProperties.
                uint[] srvProps = {
                (uint) BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                (uint) BACnetEnums.BACnetPropertyEnum.NotificationClass,
                (uint) BACnetEnums.BACnetPropertyEnum.Description,
                (uint) BACnetEnums.BACnetPropertyEnum.EventEnable,
                (uint) BACnetEnums.BACnetPropertyEnum.EventState,
                (uint) BACnetEnums.BACnetPropertyEnum.EventType,
                (uint) BACnetEnums.BACnetPropertyEnum.NotifyType,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectIdentifier,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectName,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectPropertyReference,
                (uint) BACnetEnums.BACnetPropertyEnum.ObjectType,
                (uint) BACnetEnums.BACnetPropertyEnum.EventParameters,
                (uint) BACnetEnums.BACnetPropertyEnum.Reliability,
                (uint) BACnetEnums.BACnetPropertyEnum.StatusFlags,
                (uint) BACnetEnums.BACnetPropertyEnum.EventTimeStamps,
                (uint) BACnetEnums.BACnetPropertyEnum.Profile_Name,
                (uint) BACnetEnums.BACnetPropertyEnum.EventMessageTexts,
                (uint) BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig,
                (uint) BACnetEnums.BACnetPropertyEnum.EventDetectionEnable,
                (uint) BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit,
                (uint) BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef,
                (uint) BACnetEnums.BACnetPropertyEnum.TimeDelayNormal,
                (uint) BACnetEnums.BACnetPropertyEnum.ReliabilityEvaluationInhibit,
                (uint) BACnetEnums.BACnetPropertyEnum.FaultParameters,
                (uint) BACnetEnums.BACnetPropertyEnum.FaultType,
                (uint) BACnetEnums.BACnetPropertyEnum.Proprietary_65555,
                (uint) BACnetEnums.BACnetPropertyEnum.Proprietary_65556
            };

                InitProperties(srvProps, this, SrvPropertyList, Log);
                // SupportsIntrinsicReporting consults this set while checking. Compile later sets
                // the field to null on this instance.
                IntrisicReportingProperties = new uint[] {
                    (uint) BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                    (uint) BACnetEnums.BACnetPropertyEnum.NotificationClass,
                    (uint) BACnetEnums.BACnetPropertyEnum.EventEnable,
                    (uint) BACnetEnums.BACnetPropertyEnum.NotifyType,
                    (uint) BACnetEnums.BACnetPropertyEnum.EventTimeStamps,
                    (uint) BACnetEnums.BACnetPropertyEnum.EventDetectionEnable,
                    (uint) BACnetEnums.BACnetPropertyEnum.Proprietary_65556
                    };
                // Only the acknowledgement and timestamp properties are listed. The server list of
                // this type holds no PresentValue.
                SramProperties = new uint[] {
                    (uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventTimeStamps
                };
            }
            else {
                // StatusFlags and EventState are the only properties a client enrollment object
                // can carry without a DoCheck warning. ObjectType and ObjectIdentifier are the
                // exception, because the client check ignores them.
                uint[] cliProps = {
                    (uint) BACnetEnums.BACnetPropertyEnum.StatusFlags,
                    (uint) BACnetEnums.BACnetPropertyEnum.EventState
                };

                InitProperties(cliProps, this, CliPropertyList, Log);
            }
        }
        /// <summary>
        /// Adds DoCheck's per-property results to the base duplicate-instance count, which is 0 for
        /// client objects.
        /// </summary>
        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            uint err = base.Check(allBntobjects, bntObject, strReport);

            err += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return err;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock,
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output) {

            // With the set gone, SupportsIntrinsicReporting on this object returns false for this
            // call and every later one. A second Compile, or a later check on the same instance,
            // therefore also sees no reporting support.
            IntrisicReportingProperties = null;
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);

        }
    }
}
