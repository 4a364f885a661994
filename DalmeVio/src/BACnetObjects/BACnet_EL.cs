/*
 * Defines the object with type code 25 and short name EL. In server mode it registers the full
 * property set, then records which of those codes belong to intrinsic reporting and, as a narrower
 * subset, which are kept in retained memory (SramProperties). In client mode it registers only
 * status and record-counter codes and leaves both extra arrays unassigned. Check sums the base
 * checks with DoCheck over both property lists, and Compile defers entirely to BaseObject. TR-M
 * repeats this layout and adds logging properties such as log-interval.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_EL : BaseObject
    {
        public BACnet_EL(Parser.BntObjectInfo blockInfo) : base(25, "EL", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_EL));

            if (blockInfo.IsServer)
            {
                // Covers both arrays assigned below: every intrinsic-reporting code and every
                // retained-memory code also appears in this server list.
                uint[] srvProperty = {
                    0,      // acked-transitions
                    17,     // notification-class
                    28,     // description
                    35,     // event-enable
                    36,     // event-state
                    72,     // notify-type
                    75,     // object-identifier
                    77,     // object-name
                    79,     // object-type
                    103,    // reliability
                    111,    // status-flags
                    126,    // buffer-size
                    130,    // event-time-stamps
                    131,    // log-buffer
                    133,    // enable
                    137,    // notification-threshold
                    140,    // records-since-notification
                    141,    // record-count
                    142,    // start-time
                    143,    // stop-time
                    144,    // stop-when-full
                    145,    // total-record-count
                    168,    // profile-name
                    173,    // last-notify-record
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    354,    // event-algorithm-inhibit
                    355,    // event-algorithm-inhibit-ref
                    357,    // reliability-evaluation-inhibit
                    65555,  // proprietary
                    65556   // proprietary
                };
                // The intrinsic-reporting and SRAM arrays below are plain code lists assigned
                // after registration. They are not passed to InitProperties.
                InitProperties(srvProperty, this, SrvPropertyList, Log);

                // list of intrisic reporting property
                IntrisicReportingProperties = new uint[] {
                    0,      // acked-transitions
                    17,     // notification-class
                    35,     // event-enable
                    72,     // notify-type
                    130,    // event-time-stamps
                    137,    // notification-threshold
                    140,    // records-since-notification
                    173,    // last-notify-record
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    354,    // event-algorithm-inhibit
                    355,    // event-algorithm-inhibit-ref
                    65556   // proprietary
                };

                // list of property in retained memory
                SramProperties = new uint[] {
                    0,      // acked-transitions
                    130,    // event-time-stamps
                    140,    // records-since-notification
                    173     // last-notify-record
                };
            }
            else
            {
                // Client mode exposes only status-flags, event-state, enable and the two record
                // counters. IntrisicReportingProperties and SramProperties are not assigned on
                // this path.
                uint[] cliProperty = {
                    111,    // status-flags
                    36,     // event-state
                    133,    // enable
                    141,    // record-count
                    145     // total-record-count
                };
                InitProperties(cliProperty, this, CliPropertyList, Log);
            }
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Base checks run first and their count is kept. DoCheck's count is added to it, so
            // the result is the total number of problems reported for this object.
            UInt32 errCount = base.Check(allBntobjects, bntObject, strReport);
            errCount += base.DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errCount;
        }

        /// <summary>
        /// There is no EL-specific compile step; the call is forwarded unchanged.
        /// </summary>
        public override void Compile(BACnetBntObject bntObject, DrasaNo.BacServerDeviceBlock serverBlock, Dictionary<object, DrasaNo.BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }
    }
}
