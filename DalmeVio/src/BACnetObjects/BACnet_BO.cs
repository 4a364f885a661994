/*
 * Describes the binary-output object type (type number 4, tag "BO"). The constructor uses
 * blockInfo.IsServer to register server or client property ids through InitProperties, and a
 * server also records the intrinsic-reporting and SRAM id sets. Check sums the base and DoCheck
 * error counts, and Compile is left to the base class. GetSramSize returns the same fixed 48 as BI
 * and BV for every object.
 */
using System.Collections.Generic;
using log4net;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetProperties;

using DrasaNo;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_BO : BaseObject
    {
        public BACnet_BO(DalmeVio.Parser.BntObjectInfo blockInfo) :
            base(4, "BO", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_BO));

            if (blockInfo.IsServer)
            {
                // Compared with BI, this list drops 6 and 65517 and adds 40, 66, 67, 87
                // (priority-array), 104 (relinquish-default) and 65557.
                uint[] srvProperties = 
                {
                    0,
                    4,	// active-text
                    15,	// change-of-state-count
                    16,	// change-of-state-time
                    17,
                    28,
                    31,
                    33,	// elapsed-active-time
                    35,	// event-enable
                    36,	// event-state
                    40,
                    46,
                    66,
                    67,
                    72,
                    75,
                    77,
                    79,
                    81,	// out-of-service
                    84,
                    85,	// present-value
                    87, // priority-array
                    103, // reliability
                    104, // relinquish-default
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
                    65533,
                    65555,
                    65556,
                    65557
                };
                // The intrinsic-reporting set below holds 40 in the place where BI and BV hold 6
                // (alarm-value). Each of its ids is also in srvProperties.
                InitProperties(srvProperties, this, this.SrvPropertyList, Log);

                // Intrisic Reporting properties are required, only for COV type limit reporting
                this.IntrisicReportingProperties = new uint[] 
                {
                    0,
                    17,
                    35, //event-enable
                    40,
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

                // These SRAM ids are the same seven as in BI and BV.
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
                // Client properties
                uint[] cliProperties =
                {
                    85,  // present-value
                    87,  // priority-array
                    104, // relinquish-default
                    81,  // out-of-service
                    111, // status-flags
                    36,  // event-state
                    40,
                };
                // This list adds 40 to the six ids that AO, AV and BV clients use, which makes BO
                // the only class here with seven client ids.
                InitProperties(cliProperties, this, this.CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint err = base.Check(allBntobjects, bntObject, strReport);
            // The two results are added, so the method returns non-zero when either level reports
            // errors.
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
            // 6+8+8+1+8+8+1+8 gives 48. bntObject is not read, so every BO reports 48.
            uint sramSize = 6 + 8 + 8 + 1 + 8 + 8 + 1 + 8; // based on datablock map
            return sramSize;
        }
    }
}
