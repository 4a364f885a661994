/*
 * Defines the object with type code 17 and short name SC, plus three subclasses that inherit its
 * property lists unchanged. A server block registers the full set with its intrinsic-reporting
 * subset and two retained-memory codes; a client block registers present-value, out-of-service and
 * status-flags. Check sums base and DoCheck errors, Compile forwards to BaseObject, and
 * GetSramSize returns a fixed size only when intrinsic reporting is supported. The subclasses
 * differ from SC only in the logger they assign after the base constructor has run.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace DalmeVio.BACnetObjects
{
    /// <summary>
    /// Declared without an access modifier, so this class and its subclasses are internal to the
    /// assembly, unlike the public object classes.
    /// </summary>
    class BACnet_SC : BaseObject
    {
        public BACnet_SC(Parser.BntObjectInfo blockInfo) : base(17, "SC", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_SC));

            if (blockInfo.IsServer)
            {
                uint[] srvProperty = {
                    0,      // acked-transitions
                    17,     // notification-class
                    28,     // description
                    32,     // effective-period
                    35,     // event-enable
                    36,     // event-state
                    38,     // exception-schedule
                    54,     // list-of-object-property-references
                    72,     // notify-type
                    75,     // object-identifier
                    77,     // object-name
                    79,     // object-type
                    81,     // out-of-service
                    85,     // present-value
                    88,     // priority-for-writing
                    103,    // reliability
                    111,    // status-flags
                    123,    // weekly-schedule
                    130,    // event-time-stamps
                    168,    // profile-name
                    174,    // schedule-default
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    357,    // reliability-evaluation-inhibit
                    65513,  // proprietary
                    65514,  // proprietary
                    65555,  // proprietary
                    65556   // proprietary
                };
                // Besides 65555 and 65556, which it shares with the other event-capable objects,
                // this server list also carries the proprietary codes 65513 and 65514.
                InitProperties(srvProperty, this, SrvPropertyList, Log);

                // list of intrisic reporting property
                IntrisicReportingProperties = new uint[] {
                    0,      // acked-transitions
                    17,     // notification-class
                    35,     // event-enable
                    36,     // event-state
                    72,     // notify-type
                    130,    // event-time-stamps
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    65556   // proprietary
                };

                // list of property in retained memory
                SramProperties = new uint[]{
                    0,      // acked-transitions
                    130     // event-time-stamps
                };
            }
            else
            {
                // Client blocks register only these three codes.
                uint[] cliProperty = {
                    85,     // present-value
                    81,     // out-of-service
                    111     // status-flags
                };
                InitProperties(cliProperty, this, CliPropertyList, Log);
            }
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            UInt32 errCount = base.Check(allBntobjects, bntObject, strReport);
            errCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errCount;

        }

        public override void Compile(BACnetBntObject bntObject, DrasaNo.BacServerDeviceBlock serverBlock, Dictionary<object, DrasaNo.BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        // In SC are Intrinsic Reporting Features
        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // Same rule as PO: 0 without intrinsic reporting, otherwise the fixed 28.
            if (!bntObject.SupportsIntrinsicReporting())
            {
                return 0;
            }
            return 28;
        }
    }

    class BACnet_SC_M : BACnet_SC
    {
        /// <summary>
        /// base(blockInfo) runs the whole SC constructor first, including its logger assignment, so
        /// the line below replaces that logger.
        /// </summary>
        public BACnet_SC_M(Parser.BntObjectInfo blockInfo) : base(blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_SC_M));
        }
    }

    class BACnet_SC_B : BACnet_SC
    {
        public BACnet_SC_B(Parser.BntObjectInfo blockInfo) : base(blockInfo)
        {
            // This assigns the BACnet_SC logger again, so messages from this subclass stay under
            // the SC logger name.
            Log = log4net.LogManager.GetLogger(typeof(BACnet_SC));
        }
    }

    class BACnet_SC_A : BACnet_SC
    {
        public BACnet_SC_A(Parser.BntObjectInfo blockInfo) : base(blockInfo)
        {
            // Replaces the SC logger with one named after BACnet_SC_A.
            Log = log4net.LogManager.GetLogger(typeof(BACnet_SC_A));
        }
    }
}
