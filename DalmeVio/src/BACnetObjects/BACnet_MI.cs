using DrasaNo;
using System.Collections.Generic;
using DalmeVio.BACnetProperties;

namespace DalmeVio.BACnetObjects
{
    /// <summary>
    /// Object definition for type id 13, short name "MI". The layout is shared with MO and MV; only
    /// a few property ids differ between them.
    /// </summary>
    public class BACnet_MI : BaseObject
    {
        public BACnet_MI(Parser.BntObjectInfo blockInfo)
            : base(13, "MI", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_MI));

            if (blockInfo.IsServer)
            {
                // Server list: any property not in this list is rejected by DoCheck. Intrinsic
                // reporting ids must also appear here.
                InitProperties(new uint[] { 
                        0,      //  acked_transitions   REQUIRED	 
                        7,      //  alarm_values
                        17,     //  high_limit
                        28,     //  spm_dsgn   REQUIRED	 
                        31,     //  inactive_text	O	 
                        35,     //  low_limit
                        36,     //  max_pres_value   OPTIONAL	 
                        39,     //  notification_class   O	If intrinsic reporting supported
                        72,     //  event_message_texts   OPTIONAL	 
                        74,     //  notify_type   OPTIONAL	 
                        75,     //  object_identifier   REQUIRED	 
                        77,     //  object_name   REQUIRED	 
                        79,     //  object_type   REQUIRED	 
                        81,     //  out_of_service   REQUIRED	 
                        85,     //  present_value   REQUIRED	 
                        103,    //  min_pres_value   OPTIONAL	 
                        110,    //  units   REQUIRED	 
                        111,    //  reliability   Required if present_value is mapped
                        113,    //  event_time_stamps   REQUIRED	 
                        130,    //  deadband
                        168,    //  object_changed	REQUIRED
                        351,    //  fault_high_limit
                        352,    //  fault_low_limit
                        353,    //  limit_enable
                        354,    //  event_enable
                        355,
                        356,
                        357,
                        65517,  //  value_filter   optional	Manually Set
                        65533,  //  tolerance   optional	The state search tolerance.
                        65555,  // spm_created	REQUIRED
                        65556,  // device_id	REQUIRED
                    }, this, SrvPropertyList, Log);

                // Subset of the server list that belongs to intrinsic reporting. 357 is on the
                // server list but not on this one.
                IntrisicReportingProperties = new uint[]{ 
                        0,      //  acked_transitions   REQUIRED	 
                        7,      //  alarm_values
                        17,     //  high_limit
                        35,     //  low_limit
                        39,     //  notification_class   O	If intrinsic reporting supported
                        72,     //  event_message_texts   OPTIONAL	 
                        113,    //  event_time_stamps   REQUIRED	 
                        130,    //  deadband
                        351,    //  fault_high_limit
                        352,    //  fault_low_limit
                        353,    //  limit_enable
                        354,    //  event_enable
                        355,
                        356,
                        65556,  // device_id	REQUIRED
                   };

                // Properties that take SRAM when intrinsic reporting is on. This list should stay
                // consistent with GetSramSize.
                SramProperties = new uint[]{
                    0,      //  acked_transitions
                    130,    //  deadband
                };
            }
            else
            {
                // client	
                // AI, AO, AV, BI, BO, MI, MO, MV
                InitProperties(new uint[] { 
                        85,     //  present_value   REQUIRED	 
                        81,     //  out_of_service   REQUIRED	 
                        111,    //  reliability   Required if present_value is mapped
                        36,     //  max_pres_value   OPTIONAL	 
                    }, this, CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint errorCount = base.Check(allBntobjects, bntObject, strReport);
            errorCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errorCount;
        }

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock, Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }

        /// <summary>
        /// SRAM is used only when intrinsic reporting is on. Size is 3*4 + 4*4 = 28 bytes, else 0.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            if (bntObject.SupportsIntrinsicReporting())
            {
                return (3 * 4) + (4 * 4);
            }

            return 0;
        }
    }
}
