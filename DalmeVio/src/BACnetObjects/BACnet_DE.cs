using DrasaNo;
using System.Collections.Generic;
using DalmeVio.BACnetProperties;

namespace DalmeVio.BACnetObjects
{
    /// <summary>
    /// Object definition for type id 8, short name "DE".
    /// </summary>
    public class BACnet_DE : BaseObject
    {
        public BACnet_DE(Parser.BntObjectInfo blockInfo)
            : base(8, "DE", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_DE));

            if (blockInfo.IsServer)
            {
                // Ids 10 and 11 have no comment in the list but are still accepted as server
                // properties.
                InitProperties(new uint[] { 
                        10,
                        11,
                        12, //   action   REQUIRED	 
                        28, //  spm_dsgn   REQUIRED	 
                        58, //   event_time_stamps   REQUIRED	 
                        62, //   event_type	OPTIONAL	
                        63, //   exception_schedule	OPTIONAL	 
                        64, //   executes	OPTIONAL	 
                        70, //   go_to_de_groups	OPTIONAL	go_to_de-groups (only */4,5/DE#**)
                        73, //   initial_state	O	 
                        75, //   object_identifier   REQUIRED	 
                        77, //  object_name   REQUIRED	 
                        79, //  object_type   REQUIRED	 
                        112,    //   remaining_time	O	 
                        116,    //   require_all_states	O	 
                        153,    //   time_delay	OPTIONAL	time-delay. If specified in the Notification Class object, this property is ignored
                        155,    //   time_of_state_count_reset	OPTIONAL	
                        168,    //  object_changed	REQUIRED
                        169,    //   state_force_select	-	
                        170,    //   state_force_enable	-	
                        172,    //   force_state_count	-	
                        193,    //  go_to_de_group	O	Mäpping maximal für eine Gruppe, wie oben spezifiziert
                        195,    //   schedule_mapping	OPTIONAL	
                        202,    //   go_to_de	O	
                        204,    //   action_expression	O	
                        206,    //  reference	(MÄPP) O	 
                        209,    //  schedule_ref	(MÄPP) O	 
                        65515,  //  de_jump_statement_performed  O	  
                        65516,  //   de_jump_statement_pending  O	  
                        65530,  //  range_check_error   optional	 
                        65531,  //  startup_phase   optional	 
                        65532,  //  jump_mode   optional	 
                        65555,	// spm_created	REQUIRED
                    }, this, SrvPropertyList, Log);

                IntrisicReportingProperties = null;
                // Only property 196 is listed as using SRAM. GetSramSize below returns a fixed 16
                // bytes whatever the definition holds.
                SramProperties = new uint[]{
                    196, // DE.196 	L 00 30 	sram_mapping_1024
                };
            }
            else
            {
                // client
                InitProperties(new uint[] { 
                        112,	// remaining_time	O	
                        120,    //  spm_dest   REQUIRED	dest (only for generic device)
                        196,	// sram_mapping_1024	O	Mapping maximal für eine Gruppe
                        203,	// go_to_de	O	
                        65528,	// jump (Client) O	jump (only */4,5/DE#**)
                        65529,	// sjump (Client) O	jump (only */4,5/DE#**)
                        65541,	// start_event (Client) O	start_event (only for generic device)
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
        /// Fixed size that does not depend on the definition, so a DE object always reserves 16
        /// bytes.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject)
        {
            return 16;
        }
    }
}
