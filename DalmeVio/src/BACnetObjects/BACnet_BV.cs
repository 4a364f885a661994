/*
 * Describes the binary-value object type (type number 5, tag "BV"). Depending on
 * blockInfo.IsServer, the constructor registers a server or a client property set through
 * InitProperties. A server also keeps lists of the ids needed for intrinsic reporting and for
 * SRAM. Check sums base and DoCheck errors, and Compile defers to the base class. Like BI and BO,
 * GetSramSize returns a fixed 48 for every object.
 */
using System.Collections.Generic;
using log4net;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetProperties;

using DrasaNo;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_BV : BaseObject
    {
        public BACnet_BV(DalmeVio.Parser.BntObjectInfo blockInfo) :
            base(5, "BV", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_BV));

            if (blockInfo.IsServer)
            {
                // Compared with the BO server list, this one adds 6 (alarm-value) and has none of
                // 31, 40 or 84.
                uint[] srvProperties = 
                {
                    0,
                    4,
                    6, //alarm-value
                    15, //change-of-state-count
                    16, //change-of-state-time
                    17,
                    28, //Description
                    33, //elapsed-active-time
                    35,
                    36, //event-state
                    46,
                    66,
                    67,
                    72,
                    75,
                    77,
                    79,
                    81, //out-of-service
                    85, //present-value
                    87, //priority-array
                    103, // reliability
                    104,
                    111, //status-flag
                    113,
                    114, //time-of-active-time-reset
                    115, //time-of-state-count-reset
                    130,
                    168, // profile-name
                    351,
                    352,
                    353,
                    354,
                    355,
                    356,
                    357,
                    65533,
                    65555,
                    65556,
                    65557
                };
                // The intrinsic-reporting set below is the same as BI's, built around 6
                // (alarm-value), and each of its ids is also in srvProperties.
                InitProperties(srvProperties, this, this.SrvPropertyList, Log);

                // Intrisic Reporting properties are required, only for COV type limit reporting
                this.IntrisicReportingProperties = new uint[] 
                {
                    0,
                    6, //alarm-value 
                    17,
                    35,
                    72,
                    113,
                    130,
                    351,
                    352,
                    353,
                    354,
                    355,
                    356,
                    65556
                };
                // These SRAM ids match BI and BO exactly.
                this.SramProperties = new uint[] 
                { 
                    0,
                    15, // change-of-state-count
                    16, // change-of-state-time
                    33, // elapsed-active-time
                    114, // time-of-active-time-reset
                    115,// time-of-state-count-reset
                    130
                };
            }
            else
            {
                // Client dynamic properties
                uint[] cliProperties =
                {
                    85,  // present-value
                    87,  // priority-array
                    104, // relinquish-default
                    81,  // out-of-service
                    111, // status-flags
                    36,  // event-state
                };
                // The client ids are the same six as AO and AV, without the 40 that BO adds.
                InitProperties(cliProperties, this, this.CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint err = base.Check(allBntobjects, bntObject, strReport);
            // DoCheck gets both lists, but only the one filled by the constructor for this block
            // kind has entries from it.
            err += this.DoCheck(allBntobjects, bntObject, strReport, this.SrvPropertyList, this.CliPropertyList);
            return err;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock, 
            Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, 
            List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // The sum is 48 whatever bntObject holds, unlike the analog classes, which return 0
            // when intrinsic reporting is off.
            uint sramSize = 6 + 8 + 8 + 1 + 8 + 8 + 1 + 8; // based on datablock map
            return sramSize;
        }
    }
}
