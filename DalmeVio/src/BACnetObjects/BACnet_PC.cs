/*
 * Describes the pulse converter object type. The constructor fills either a full server list or a
 * short client list, and Check and Compile hand the work to BaseObject. For servers it also
 * defines which property ids mark intrinsic reporting and which are listed as SRAM properties;
 * client instances leave both arrays null. The count properties, Count, CountBeforeChange,
 * CountChangeTime and UpdateTime, appear in the SRAM set next to PresentValue. GetSramSize returns
 * one fixed value for every pulse converter.
 */
using DalmeVio.Parser;
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaNo;
using SolviNor;
using log4net;

namespace DalmeVio.BACnetObjects {
    public class BACnet_PC : BaseObject {

        /// <summary>
        /// The base constructor runs first with the type id and short name "PC" and creates the
        /// empty lists. Only then does this body swap in a class-specific logger and fill one of
        /// them.
        /// </summary>
        public BACnet_PC(BntObjectInfo blockInfo)
            : base((uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_PULSE_CONVERTER, "PC", blockInfo) {

            Log = LogManager.GetLogger(typeof(BACnet_PC));
            if (blockInfo.IsServer) {
                // The server list adds the counting and scaling properties (AdjustValue, Count,
                // ScaleFactor, InputReference, CovPeriod and related ones) to the usual status,
                // limit and event properties. The order here becomes the order of CheckSrv calls
                // in DoCheck.
                uint[] srvProps = {
                (uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                (uint)BACnetEnums.BACnetPropertyEnum.NotificationClass,
                (uint)BACnetEnums.BACnetPropertyEnum.CovIncrement,
                (uint)BACnetEnums.BACnetPropertyEnum.Deadband,
                (uint)BACnetEnums.BACnetPropertyEnum.Description,
                (uint)BACnetEnums.BACnetPropertyEnum.EventEnable,
                (uint)BACnetEnums.BACnetPropertyEnum.EventState,
                (uint)BACnetEnums.BACnetPropertyEnum.HighLimit,
                (uint)BACnetEnums.BACnetPropertyEnum.LimitEnable,
                (uint)BACnetEnums.BACnetPropertyEnum.LowLimit,
                (uint)BACnetEnums.BACnetPropertyEnum.NotifyType,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectIdentifier,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectName,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectType,
                (uint)BACnetEnums.BACnetPropertyEnum.OutOfService,
                (uint)BACnetEnums.BACnetPropertyEnum.PresentValue,
                (uint)BACnetEnums.BACnetPropertyEnum.Reliability,
                (uint)BACnetEnums.BACnetPropertyEnum.StatusFlags,
                (uint)BACnetEnums.BACnetPropertyEnum.TimeDelay,
                (uint)BACnetEnums.BACnetPropertyEnum.Units,
                (uint)BACnetEnums.BACnetPropertyEnum.EventTimeStamps,
                (uint)BACnetEnums.BACnetPropertyEnum.Profile_Name,
                (uint)BACnetEnums.BACnetPropertyEnum.AdjustValue,
                (uint)BACnetEnums.BACnetPropertyEnum.Count,
                (uint)BACnetEnums.BACnetPropertyEnum.CountBeforeChange,
                (uint)BACnetEnums.BACnetPropertyEnum.CountChangeTime,
                (uint)BACnetEnums.BACnetPropertyEnum.CovPeriod,
                (uint)BACnetEnums.BACnetPropertyEnum.InputReference,
                (uint)BACnetEnums.BACnetPropertyEnum.ScaleFactor,
                (uint)BACnetEnums.BACnetPropertyEnum.UpdateTime,
                (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTexts,
                (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig,
                (uint)BACnetEnums.BACnetPropertyEnum.EventDetectionEnable,
                (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit,
                (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef,
                (uint)BACnetEnums.BACnetPropertyEnum.TimeDelayNormal,
                (uint)BACnetEnums.BACnetPropertyEnum.ReliabilityEvaluationInhibit,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65533,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65555,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65556
             };

                // An id the factory rejects with BaCnetPropertyException is logged and left out,
                // so a file using it gets a "not part of" warning. An id unknown to the factory
                // aborts the constructor.
                InitProperties(srvProps, this, SrvPropertyList, Log);

                // Holds the limit properties (HighLimit, LowLimit, LimitEnable, Deadband) and the
                // event properties. One of them in a parsed object makes the base
                // SupportsIntrinsicReporting return true.
                IntrisicReportingProperties = new uint[] {
                    (uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                    (uint)BACnetEnums.BACnetPropertyEnum.NotificationClass,
                    (uint)BACnetEnums.BACnetPropertyEnum.Deadband,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventEnable,
                    (uint)BACnetEnums.BACnetPropertyEnum.HighLimit,
                    (uint)BACnetEnums.BACnetPropertyEnum.LimitEnable,
                    (uint)BACnetEnums.BACnetPropertyEnum.LowLimit,
                    (uint)BACnetEnums.BACnetPropertyEnum.NotifyType,
                    (uint)BACnetEnums.BACnetPropertyEnum.TimeDelay,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventTimeStamps,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTexts,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventDetectionEnable,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef,
                    (uint)BACnetEnums.BACnetPropertyEnum.TimeDelayNormal,
                    (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65556
                    };
                // Set only on the server branch. Client instances keep the null from the base
                // constructor.
                SramProperties = new uint[] {
                    (uint)(BACnetEnums.BACnetPropertyEnum.AckedTransitions),
                    (uint)(BACnetEnums.BACnetPropertyEnum.PresentValue),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventTimeStamps),
                    (uint)(BACnetEnums.BACnetPropertyEnum.Count),
                    (uint)(BACnetEnums.BACnetPropertyEnum.CountBeforeChange),
                    (uint)(BACnetEnums.BACnetPropertyEnum.CountChangeTime),
                    (uint)(BACnetEnums.BACnetPropertyEnum.UpdateTime)

                };
            }
            else {
                // A client pulse converter reads only the present value and status properties.
                // Other properties in a client object, apart from ObjectType and ObjectIdentifier,
                // produce DoCheck warnings.
                uint[] cliProps = {
                    (uint)BACnetEnums.BACnetPropertyEnum.PresentValue,
                    (uint)BACnetEnums.BACnetPropertyEnum.OutOfService,
                    (uint)BACnetEnums.BACnetPropertyEnum.StatusFlags,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventState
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

        /// <summary>
        /// The override only delegates to the base compile.
        /// </summary>
        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock,
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output) {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        /// <summary>
        /// Returns 48 regardless of the parsed object's properties, so a pulse converter without
        /// reporting properties still gets this size.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject) {
            return 48;
        }
    }
}
