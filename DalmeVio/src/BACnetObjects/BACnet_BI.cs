/*
 * Describes the binary-input object type (type number 3, tag "BI"). Depending on
 * blockInfo.IsServer, the constructor registers through InitProperties either a server property
 * set, with intrinsic-reporting and SRAM id lists, or a short client list. Check and Compile
 * follow the analog classes. GetSramSize differs: it returns a fixed summed size whether or not
 * intrinsic reporting is supported.
 */
using System.Collections.Generic;
using log4net;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetProperties;

using DrasaNo;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_BI : BaseObject
    {
        public BACnet_BI(DalmeVio.Parser.BntObjectInfo blockInfo) :
            base(3, "BI", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_BI));

            if (blockInfo.IsServer)
            {
                // Unlike the analog lists, this one carries the state-change and active-time ids
                // (4, 6, 15, 16, 33, 114, 115) and 84, and has no unit or priority-array.
                uint[] srvProperties = 
                {
                    0,
                    4,	// active-text
                    6,	// alarm-value
                    15,	// change-of-state-count
                    16,	// change-of-state-time
                    17,
                    28,
                    31,
                    33,	// elapsed-active-time
                    35,	// event-enable
                    36,	// event-state
                    46,
                    72,
                    75,
                    77,
                    79,
                    81,	// out-of-service
                    84,
                    85,	// present-value
                    103, // reliability
                    111, // status-flags
                    113,
                    114, // time-of-active-time-reset
                    115, // time-of-state-count-reset
                    130,
                    168, // profile-name
                    351,
                    352,
                    353,
                    354,
                    355,
                    356,
                    357,
                    65517,
                    65533,
                    65555,
                    65556
                };
                // InitProperties is given the logger set above. The intrinsic-reporting set below
                // holds 6 (alarm-value) where the analog sets hold 25, 45, 52 and 59.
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

                // Beside 0 and 130, this lists the five count and time properties, which the
                // analog classes do not keep in their SRAM sets.
                this.SramProperties = new uint[] 
                { 
                    0,
                    15, // change-of-state-count
                    16, // change-of-state-time
                    33, // elapsed-active-time
                    114, // time-of-active-time-reset
                    115, // time-of-state-count-reset
                    130
                };
            }
            else
            {
                // Client dynamic properties
                uint[] cliProperties =
                {
                    85, // present-value
                    81, // out-of-service
                    111, // status-flags
                    36, // event-state
                };
                // A client records only these four ids, the same as an AI client.
                InitProperties(cliProperties, this, this.CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint err = base.Check(allBntobjects, bntObject, strReport);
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
            // The terms sum to 48. Every BI returns that value, because no
            // SupportsIntrinsicReporting test is made here.
            uint sramSize = 6 + 8 + 8 + 1 + 8 + 8 + 1 + 8; // based on datablock map
            return sramSize;
        }
    }
}
