/*
 * Describes the analog-input object type (type number 0, tag "AI") for either a server or a client
 * block. The constructor uses blockInfo.IsServer to pick a property set and hands the ids to
 * InitProperties. A server block also records which properties intrinsic reporting and the SRAM
 * area need. Check adds DoCheck errors to the base checks, Compile defers wholly to the base
 * class, and GetSramSize reserves room only when intrinsic reporting is on.
 */
using System.Collections.Generic;
using log4net;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetProperties;

using DrasaNo;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_AI : BaseObject
    {
        public BACnet_AI(DalmeVio.Parser.BntObjectInfo blockInfo) :
            base(0, "AI", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_AI));

            // The constructor fills only one of SrvPropertyList or CliPropertyList, chosen by this
            // flag.
            if (blockInfo.IsServer)
            {
                // Compared with the AO server list, this one has 118 (update-interval) and 65517,
                // and lacks 87, 104 and 65557.
                uint[] srvProperties =
                {
                    0,
                    17,
                    22,
                    25,
                    28,
                    31,
                    35,
                    36,  // event-state
                    45,
                    52,
                    59,
                    65,
                    69,
                    72,
                    75,
                    77,
                    79,  // object-type
                    81,  // out-of-service
                    85,  // present-value
                    103, // reliability
                    106,
                    111, // status-flags
                    113,
                    117, // unit
                    118, // update-interval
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
                // Log is assigned above because InitProperties takes it as an argument. Every id
                // in the intrinsic-reporting and SRAM sets assigned below also appears in
                // srvProperties.
                InitProperties(srvProperties, this, this.SrvPropertyList, Log);

                // Intrisic Reporting properties are required, only for COV type limit reporting.
                this.IntrisicReportingProperties = new uint[]
                {
                    0,
                    17,
                    25,
                    35,
                    45,
                    52,
                    59,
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

                // required for pcd update frequency
                this.SramProperties = new uint[] { 0, 130 };
            }
            else
            {
                // Client dynamic properties
                uint[] cliProperties =
                {
                    85,  // present-value
                    81,  // out-of-service
                    111, // status-flags
                    36,  // event-state
                };
                // A client object gets no intrinsic-reporting or SRAM id sets, only these four
                // dynamic ids.
                InitProperties(cliProperties, this, this.CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint err = base.Check(allBntobjects, bntObject, strReport);
            // The two error counts are summed. DoCheck is given both lists, although the
            // constructor filled only the one for this block kind.
            err += this.DoCheck(allBntobjects, bntObject, strReport, this.SrvPropertyList, this.CliPropertyList);
            return err;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock, Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // Example: without intrinsic reporting an AI reserves 0, and with it a fixed 28,
            // whatever properties are present.
            if (!bntObject.SupportsIntrinsicReporting())
                return 0;

            uint sramSize = 28;
            return sramSize;
        }
    }
}
