/*
 * Defines the object with type code 27 for trend logging by interval or trigger. A server block
 * registers the full set with extra logging properties such as log-device-object-property,
 * log-interval, logging-type and trigger, plus the intrinsic-reporting subset and four
 * retained-memory codes. A client block registers status-flags, event-state, enable and the two
 * record counters. Check sums base and DoCheck errors, Compile forwards to BaseObject, and
 * GetSramSize returns a fixed size only when intrinsic reporting is supported.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_TRM : BaseObject
    {
        /// <summary>
        /// The short name is "TR-M" with a hyphen, unlike the class name. A switch on ShortName,
        /// like the one in action, needs that exact spelling to match.
        /// </summary>
        public BACnet_TRM(Parser.BntObjectInfo blockInfo) : base(27, "TR-M", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_TRM));

            // server mode
            if (blockInfo.IsServer)
            {
                // list of server property for TRM object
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
                    132,    // log-device-object-property
                    133,    // enable
                    134,    // log-interval
                    137,    // notification-threshold
                    140,    // records-since-notification
                    141,    // record-count
                    142,    // start-time
                    143,    // stop-time
                    144,    // stop-when-full
                    145,    // total-record-count
                    168,    // profile-name
                    173,    // last-notify-record
                    193,    // align-intervals
                    195,    // interval-offset
                    197,    // logging-type
                    205,    // trigger
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    354,    // event-algorithm-inhibit
                    355,    // event-algorithm-inhibit-ref
                    357,    // reliability-evaluation-inhibit
                    65537,  // proprietary
                    65555,  // proprietary
                    65556   // proprietary
                };
                // The intrinsic-reporting list below leaves out event-state and reliability,
                // although both are server properties here; PO and SC do include event-state in
                // theirs.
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
            // client mode
            else
            {
                uint[] cliProperty = {
                    111,    // status-flags
                    36,     // event-state
                    133,    // enable
                    141,    // record-count
                    145     // total-record-count
                };
                // In client mode this constructor leaves IntrisicReportingProperties and
                // SramProperties unassigned.
                InitProperties(cliProperty, this, CliPropertyList, Log);

            }
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The returned total is the base count plus DoCheck's count over both lists.
            UInt32 errCount = base.Check(allBntobjects, bntObject, strReport);
            errCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errCount;
        }

        public override void Compile(BACnetBntObject bntObject, DrasaNo.BacServerDeviceBlock serverBlock, Dictionary<object, DrasaNo.BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        // In TR-M are Intrinsic Reporting Features
        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // Returns 36 rather than the 28 used by PO and SC. As there, the value depends only on
            // whether the object supports intrinsic reporting.
            if (!bntObject.SupportsIntrinsicReporting())
            {
                return 0;
            }
            return 36;
        }
    }
}
