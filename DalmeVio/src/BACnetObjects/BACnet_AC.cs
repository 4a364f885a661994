/*
 * Describes the accumulator object type for checking and compiling. The constructor picks a server
 * or a client property set from the object info, and Check and Compile hand that set to the shared
 * logic in BaseObject. A server instance fills SrvPropertyList and also fixes which property ids
 * mark intrinsic reporting and which are listed as SRAM properties. A client instance gets only a
 * short CliPropertyList and leaves those two arrays null. Check adds the per-property results from
 * DoCheck to the base duplicate-instance count, and GetSramSize reports a fixed size.
 */
using DalmeVio.Parser;
using System.Collections.Generic;
using DrasaNo;
using SolviNor;
using log4net;

namespace DalmeVio.BACnetObjects {
    public class BACnet_AC : BaseObject {

        /// <summary>
        /// The base constructor runs first. It sets the type id and the short name "AC", looks up
        /// the long name and creates two empty property lists. The body below then replaces the
        /// BaseObject logger with one named for this class, so that InitProperties messages are
        /// tagged with it.
        /// </summary>
        public BACnet_AC(BntObjectInfo blockInfo)
            : base((uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_ACCUMULATOR, "AC", blockInfo) {
            Log = LogManager.GetLogger(typeof(BACnet_AC));
            // The two branches exclude each other. Only one of the property lists is filled, and
            // the other stays empty for the life of the object.
            if (blockInfo.IsServer) {
                // The order of this array is the order of SrvPropertyList, and so the order in
                // which DoCheck calls CheckSrv on each property.
                uint[] srvProps = {
                (uint)(BACnetEnums.BACnetPropertyEnum.AckedTransitions),
                (uint)(BACnetEnums.BACnetPropertyEnum.NotificationClass),
                (uint)(BACnetEnums.BACnetPropertyEnum.Description),
                (uint)(BACnetEnums.BACnetPropertyEnum.DeviceType),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventEnable),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventState),
                (uint)(BACnetEnums.BACnetPropertyEnum.HighLimit),
                (uint)(BACnetEnums.BACnetPropertyEnum.LimitEnable),
                (uint)(BACnetEnums.BACnetPropertyEnum.LowLimit),
                (uint)(BACnetEnums.BACnetPropertyEnum.MaxPresValue),
                (uint)(BACnetEnums.BACnetPropertyEnum.NotifyType),
                (uint)(BACnetEnums.BACnetPropertyEnum.ObjectIdentifier),
                (uint)(BACnetEnums.BACnetPropertyEnum.ObjectName),
                (uint)(BACnetEnums.BACnetPropertyEnum.ObjectType),
                (uint)(BACnetEnums.BACnetPropertyEnum.OutOfService),
                (uint)(BACnetEnums.BACnetPropertyEnum.PresentValue),
                (uint)(BACnetEnums.BACnetPropertyEnum.Reliability),
                (uint)(BACnetEnums.BACnetPropertyEnum.StatusFlags),
                (uint)(BACnetEnums.BACnetPropertyEnum.TimeDelay),
                (uint)(BACnetEnums.BACnetPropertyEnum.Units),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventTimeStamps),
                (uint)(BACnetEnums.BACnetPropertyEnum.Profile_Name),
                (uint)(BACnetEnums.BACnetPropertyEnum.LimitMonitoringInterval),
                (uint)(BACnetEnums.BACnetPropertyEnum.LoggingObject),
                (uint)(BACnetEnums.BACnetPropertyEnum.Prescale),
                (uint)(BACnetEnums.BACnetPropertyEnum.PulseRate),
                (uint)(BACnetEnums.BACnetPropertyEnum.Scale),
                (uint)(BACnetEnums.BACnetPropertyEnum.ValueBeforeChange),
                (uint)(BACnetEnums.BACnetPropertyEnum.ValueSet),
                (uint)(BACnetEnums.BACnetPropertyEnum.ValueChangeTime),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventMessageTexts),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventDetectionEnable),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit),
                (uint)(BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef),
                (uint)(BACnetEnums.BACnetPropertyEnum.TimeDelayNormal),
                (uint)(BACnetEnums.BACnetPropertyEnum.ReliabilityEvaluationInhibit),
                (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65512),
                (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65527),
                (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65533),
                (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65555),
                (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65556)

            };
                // The factory may reject an id with BaCnetPropertyException; that id is logged and
                // left out, so a file that uses it gets a "not part of" warning from DoCheck. An
                // id missing from the factory's table makes InitProperties throw, which ends the
                // constructor.
                InitProperties(srvProps, this, SrvPropertyList, Log);


                // One of these ids in a parsed object is enough for the base
                // SupportsIntrinsicReporting to return true. Each id here also appears in the
                // server list above.
                IntrisicReportingProperties = new uint[] {
                    (uint)(BACnetEnums.BACnetPropertyEnum.AckedTransitions),
                    (uint)(BACnetEnums.BACnetPropertyEnum.NotificationClass),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventEnable),
                    (uint)(BACnetEnums.BACnetPropertyEnum.HighLimit),
                    (uint)(BACnetEnums.BACnetPropertyEnum.LimitEnable),
                    (uint)(BACnetEnums.BACnetPropertyEnum.LowLimit),
                    (uint)(BACnetEnums.BACnetPropertyEnum.NotifyType),
                    (uint)(BACnetEnums.BACnetPropertyEnum.TimeDelay),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventTimeStamps),
                    (uint)(BACnetEnums.BACnetPropertyEnum.LimitMonitoringInterval),
                    (uint)(BACnetEnums.BACnetPropertyEnum.PulseRate),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventMessageTexts),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventMessageTextsConfig),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventDetectionEnable),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibit),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventAlgorithmInhibitRef),
                    (uint)(BACnetEnums.BACnetPropertyEnum.TimeDelayNormal),
                    (uint)(BACnetEnums.BACnetPropertyEnum.Proprietary_65556)
                    };
                // Set only on the server branch. Client instances keep the null assigned by the
                // base constructor.
                SramProperties = new uint[] {
                    (uint)(BACnetEnums.BACnetPropertyEnum.AckedTransitions),
                    (uint)(BACnetEnums.BACnetPropertyEnum.PresentValue),
                    (uint)(BACnetEnums.BACnetPropertyEnum.EventTimeStamps),
                    (uint)(BACnetEnums.BACnetPropertyEnum.ValueBeforeChange),
                    (uint)(BACnetEnums.BACnetPropertyEnum.ValueSet),
                    (uint)(BACnetEnums.BACnetPropertyEnum.ValueChangeTime)

                };
            }
            else {
                uint[] cliProps = {
                    (uint) BACnetEnums.BACnetPropertyEnum.PresentValue,
                    (uint) BACnetEnums.BACnetPropertyEnum.OutOfService,
                    (uint) BACnetEnums.BACnetPropertyEnum.StatusFlags,
                    (uint) BACnetEnums.BACnetPropertyEnum.EventState
                };

                // Only these ids are accepted for a client accumulator. Any other property in a
                // client object, apart from ObjectType and ObjectIdentifier, draws a warning from
                // DoCheck.
                InitProperties(cliProps, this, CliPropertyList, Log);
            }

        }

        /// <summary>
        /// The base part counts duplicate server instances and returns 0 for clients. DoCheck then
        /// adds whatever each property check returns, so a client object can still report errors.
        /// </summary>
        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            uint err = base.Check(allBntobjects, bntObject, strReport);

            err += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return err;
        }

        /// <summary>
        /// Adds nothing to the base compile; the override only delegates.
        /// </summary>
        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock,
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output) {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        /// <summary>
        /// Returns 44 for every accumulator, whether or not the parsed object has reporting
        /// properties. The loop type, by contrast, returns 0 without them.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject) {
            return 44;
        }
    }
}
