/*
 * Describes the analog-value object type (type number 2, tag "AV") in the same shape as the AO
 * class. Server blocks register a full property set plus intrinsic-reporting and SRAM id lists,
 * while client blocks register only the dynamic ids. Check adds DoCheck errors to the base count,
 * Compile defers to the base class, and GetSramSize returns 28 or 0 depending on
 * intrinsic-reporting support.
 */
using System.Collections.Generic;
using log4net;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetProperties;

using DrasaNo;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_AV : BaseObject
    {
        public BACnet_AV(DalmeVio.Parser.BntObjectInfo blockInfo) :
            base(2, "AV", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_AV));

            if (blockInfo.IsServer)
            {
                // This server list matches the AO one except that 31 is absent.
                uint[] srvProperties =
                {
                    0,
                    17,
                    22,
                    25,
                    28,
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
                    87,  // priority-array
                    103, // reliability
                    104, // relinquish-default
                    106,
                    111, // status-flags
                    113,
                    117, // unit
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
                // The intrinsic-reporting and SRAM sets assigned after this call are the same as
                // for AI and AO, and every id in them is also in srvProperties.
                InitProperties(srvProperties, this, this.SrvPropertyList, Log);

                // Intrisic Reporting properties are required, only for COV type limit reporting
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
                    87,  // priority-array
                    104, // relinquish-default
                    81,  // out-of-service
                    111, // status-flags
                    36,  // event-state
                };
                // The client ids are the same six as AO, priority-array and relinquish-default
                // included.
                InitProperties(cliProperties, this, this.CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint err = base.Check(allBntobjects, bntObject, strReport);
            // The base count comes first and DoCheck's count is added, so the total covers both
            // checks.
            err += this.DoCheck(allBntobjects, bntObject, strReport, this.SrvPropertyList, this.CliPropertyList);
            return err;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock, Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            // Example: an AV without intrinsic reporting reserves 0, and one with it reserves 28,
            // the same as AI and AO.
            if (!bntObject.SupportsIntrinsicReporting())
                return 0;

            uint sramSize = 28;
            return sramSize;
        }
    }
}
