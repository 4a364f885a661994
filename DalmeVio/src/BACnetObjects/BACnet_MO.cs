using DrasaNo;
using System.Collections.Generic;
using DalmeVio.BACnetProperties;

namespace DalmeVio.BACnetObjects
{
    /// <summary>
    /// Object definition for type id 14, short name "MO". It uses notification_class id 40 where MI
    /// and MV use 39, and it adds priority_array and relinquish_default.
    /// </summary>
    public class BACnet_MO : BaseObject
    {
        public BACnet_MO(Parser.BntObjectInfo blockInfo)
            : base(14, "MO", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_MO));

            if (blockInfo.IsServer)
            {
                InitProperties(new uint[] { 
                        0,      //  acked_transitions   REQUIRED	 
                        17,     //  high_limit
                        28,     //  spm_dsgn   REQUIRED	 
                        31,     //  inactive_text	O	 
                        35,     //  low_limit
                        36,     //  max_pres_value   OPTIONAL	 
                        40,     //  notification_class   O	If intrinsic reporting supported
                        72,     //  event_message_texts   OPTIONAL	 
                        74,     //  notify_type   OPTIONAL	 
                        75,     //  object_identifier   REQUIRED	 
                        77,     //  object_name   REQUIRED	 
                        79,     //  object_type   REQUIRED	 
                        81,     //  out_of_service   REQUIRED	 
                        85,     //  present_value   REQUIRED	 
                        87,     //  priority_array   OPTIONAL	
                        103,    //  min_pres_value   OPTIONAL	 
                        104,    //  relinquish_default    OPTIONAL	 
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
                        65533,  // tolerance   optional
                        65555,  // spm_created	REQUIRED
                        65556,  // device_id	REQUIRED
                        65557,
                    }, this, SrvPropertyList, Log);

                // Intrinsic reporting subset. Unlike MI and MV it has no alarm_values (7), and it
                // uses 40 in place of 39.
                IntrisicReportingProperties = new uint[]{ 
                        0,      //  acked_transitions   REQUIRED	 
                        17,     //  high_limit
                        35,     //  low_limit
                        40,     //  notification_class   O	If intrinsic reporting supported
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
                        87,     //  priority_array   OPTIONAL	 
                        104,    //  relinquish_default    OPTIONAL	 
                        81,     //  out_of_service   REQUIRED	 
                        111,    //  reliability   Required if present_value is mapped
                        36,     //  max_pres_value   OPTIONAL	 
                        40,     //  notification_class   O	If intrinsic reporting supported.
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
        /// Same sizing as MI: 28 bytes with intrinsic reporting, 0 without.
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
