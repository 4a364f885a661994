/*
 * Defines the object with type code 16 and short name PO. A server block registers its property
 * set, the subset used for intrinsic reporting, and the two codes kept in retained memory; a
 * client block registers only status-flags. Check adds DoCheck's count to the base check and
 * Compile forwards to BaseObject. GetSramSize reports a retained-memory size only when the
 * configured object supports intrinsic reporting.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_PO : BaseObject
    {
        public BACnet_PO(Parser.BntObjectInfo blockInfo) : base(16, "PO", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_PO));

            if (blockInfo.IsServer)
            {
                uint[] srvProperty = {
                    0,      // acked-transitions
                    17,     // notification-class
                    28,     // description
                    29,     // description-of-halt
                    35,     // event-enable
                    36,     // event-state
                    48,     // instance-of
                    72,     // notify-type
                    75,     // object-identifier
                    77,     // object-name
                    79,     // object-type
                    81,     // out-of-service
                    90,     // program-change
                    91,     // program-location
                    92,     // program-state
                    100,    // reason-for-halt
                    103,    // reliability
                    111,    // status-flags
                    130,    // event-time-stamps
                    168,    // profile-name
                    351,    // event-message-texts
                    352,    // event-message-texts-config
                    353,    // event-detection-enable
                    357,    // reliability-evaluation-inhibit
                    65555,  // proprietary
                    65556   // proprietary
                };
                // IntrisicReportingProperties and SramProperties are assigned only in this branch.
                // Every SRAM code is also in the intrinsic-reporting list, and both lists are
                // subsets of srvProperty.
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
                // The client list holds a single code, status-flags.
                uint[] cliProperty = {
                    111     // status-flags
                };
                InitProperties(cliProperty, this, CliPropertyList, Log);
            }
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The base count comes first and DoCheck's count is added to it; both are unsigned.
            UInt32 errCount = base.Check(allBntobjects, bntObject, strReport);
            errCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errCount;
        }

        public override void Compile(BACnetBntObject bntObject, DrasaNo.BacServerDeviceBlock serverBlock, Dictionary<object, DrasaNo.BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        // In PO are Intrinsic Reporting Features
        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // The result depends only on whether the configured object supports intrinsic
            // reporting, not on which properties it lists. An object without that support gets 0,
            // and any object with it gets the fixed 28.
            if (!bntObject.SupportsIntrinsicReporting())
            {
                return 0;
            }
            return 28;
        }
    }
}
