/*
 * Describes the loop object type. Server instances get the full property list plus sets for
 * intrinsic reporting and SRAM properties. Client instances get a list that reads the present
 * value and status together with the controlled value and the setpoint. Check adds DoCheck's
 * per-property results to the base duplicate-instance check, and Compile passes straight to
 * BaseObject. GetSramSize is the one size in these types that depends on the parsed object: it is
 * 0 unless that object reports intrinsic-reporting support.
 */
using DalmeVio.Parser;
using System;
using System.Collections.Generic;
using DrasaNo;
using SolviNor;
using log4net;

namespace DalmeVio.BACnetObjects {
    public class BACnet_LO : BaseObject {
        public BACnet_LO(BntObjectInfo blockInfo)
            : base((uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_LOOP, "LO", blockInfo) {
            // Replaces the logger that the BaseObject field initializer assigned, before
            // InitProperties uses it.
            Log = LogManager.GetLogger(typeof(BACnet_LO));
            //wenn server

            if (blockInfo.IsServer) {
                // Besides the common status and event properties, this list holds the controlled
                // and manipulated variable references, the three control constants with their
                // units, and the Bias, Setpoint and output limits. The listing order is the order
                // in which CheckSrv runs in DoCheck.
                uint[] srvProps = {(uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                (uint)BACnetEnums.BACnetPropertyEnum.Action,
                (uint)BACnetEnums.BACnetPropertyEnum.Bias,
                (uint)BACnetEnums.BACnetPropertyEnum.NotificationClass,
                (uint)BACnetEnums.BACnetPropertyEnum.ControlledVariableReference,
                (uint)BACnetEnums.BACnetPropertyEnum.ControlledVariableUnits,
                (uint)BACnetEnums.BACnetPropertyEnum.ControlledVariableValue,
                (uint)BACnetEnums.BACnetPropertyEnum.CovIncrement,
                (uint)BACnetEnums.BACnetPropertyEnum.Deadband,
                (uint)BACnetEnums.BACnetPropertyEnum.DerivativeConstant,
                (uint)BACnetEnums.BACnetPropertyEnum.DerivativeConstantUnits,
                (uint)BACnetEnums.BACnetPropertyEnum.Description,
                (uint)BACnetEnums.BACnetPropertyEnum.ErrorLimit,
                (uint)BACnetEnums.BACnetPropertyEnum.EventEnable,
                (uint)BACnetEnums.BACnetPropertyEnum.EventState,
                (uint)BACnetEnums.BACnetPropertyEnum.IntegralConstant,
                (uint)BACnetEnums.BACnetPropertyEnum.IntegralConstantUnits,
                (uint)BACnetEnums.BACnetPropertyEnum.ManipulatedVariableReference,
                (uint)BACnetEnums.BACnetPropertyEnum.MaximumOutput,
                (uint)BACnetEnums.BACnetPropertyEnum.MinimumOutput,
                (uint)BACnetEnums.BACnetPropertyEnum.NotifyType,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectIdentifier,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectName,
                (uint)BACnetEnums.BACnetPropertyEnum.ObjectType,
                (uint)BACnetEnums.BACnetPropertyEnum.OutOfService,
                (uint)BACnetEnums.BACnetPropertyEnum.OutputUnits,
                (uint)BACnetEnums.BACnetPropertyEnum.PresentValue,
                (uint)BACnetEnums.BACnetPropertyEnum.PriorityForWriting,
                (uint)BACnetEnums.BACnetPropertyEnum.ProportionalConstant,
                (uint)BACnetEnums.BACnetPropertyEnum.ProportionalConstantUnits,
                (uint)BACnetEnums.BACnetPropertyEnum.Reliability,
                (uint)BACnetEnums.BACnetPropertyEnum.Setpoint,
                (uint)BACnetEnums.BACnetPropertyEnum.SetpointReference,
                (uint)BACnetEnums.BACnetPropertyEnum.StatusFlags,
                (uint)BACnetEnums.BACnetPropertyEnum.TimeDelay,
                (uint)BACnetEnums.BACnetPropertyEnum.UpdateInterval,
                (uint)BACnetEnums.BACnetPropertyEnum.EventTimeStamps,
                (uint)BACnetEnums.BACnetPropertyEnum.Profile_Name,
                (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTexts,
                (uint)BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig,
                (uint)BACnetEnums.BACnetPropertyEnum.EventDetectionEnable,
                (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit,
                (uint)BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef,
                (uint)BACnetEnums.BACnetPropertyEnum.TimeDelayNormal,
                (uint)BACnetEnums.BACnetPropertyEnum.ReliabilityEvaluationInhibit,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65533,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65539,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65540,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65555,
                (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65556
                };

                // A property rejected by the factory with BaCnetPropertyException is logged and
                // skipped. An id unknown to the factory throws out of the constructor.
                InitProperties(srvProps, this, SrvPropertyList, Log);

                // Deadband and ErrorLimit are in this set as well. A loop whose file sets only one
                // of them still counts as supporting intrinsic reporting in the base check, since
                // one matching id is enough.
                IntrisicReportingProperties = new uint[] {
                    (uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                    (uint)BACnetEnums.BACnetPropertyEnum.NotificationClass,
                    (uint)BACnetEnums.BACnetPropertyEnum.Deadband,
                    (uint)BACnetEnums.BACnetPropertyEnum.ErrorLimit,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventEnable,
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

                // Set only for servers. Unlike the accumulator and pulse converter sets, this one
                // holds no PresentValue.
                SramProperties = new uint[] { 
                    (uint)BACnetEnums.BACnetPropertyEnum.AckedTransitions,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventTimeStamps};

            }
            else {
                // Besides the status values used by other client objects, a client loop also reads
                // ControlledVariableValue and Setpoint. Any other property, apart from ObjectType
                // and ObjectIdentifier, draws a DoCheck warning.
                uint[] cliProps = {
                    (uint)BACnetEnums.BACnetPropertyEnum.PresentValue,
                    (uint)BACnetEnums.BACnetPropertyEnum.OutOfService,
                    (uint)BACnetEnums.BACnetPropertyEnum.StatusFlags,
                    (uint)BACnetEnums.BACnetPropertyEnum.EventState,
                    (uint)BACnetEnums.BACnetPropertyEnum.ControlledVariableValue,
                    (uint)BACnetEnums.BACnetPropertyEnum.Setpoint
                };

                InitProperties(cliProps, this, CliPropertyList, Log);
            }
        }

        /// <summary>
        /// The base part returns 0 for client objects. DoCheck still runs their client property
        /// checks, so errors can come from either side.
        /// </summary>
        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            uint err = base.Check(allBntobjects, bntObject, strReport);

            err += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return err;
        }

        /// <summary>
        /// The override only delegates; nothing loop-specific happens at compile time.
        /// </summary>
        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock,
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output) {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);

        }

        /// <summary>
        /// The result is 28 when bntObject reports intrinsic-reporting support and 0 otherwise.
        /// With the base SupportsIntrinsicReporting, for example, a server loop whose file sets
        /// EventEnable gets 28, and one with none of the ids in IntrisicReportingProperties gets 0.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject) {
            if (!bntObject.SupportsIntrinsicReporting()) return 0;
            return 28;
        }
    }
}
