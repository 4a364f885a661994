/*
 * Describes the object built for type 15, short name "NC". Unlike the other object types in this
 * document, its constructor ignores IsServer and always fills both property lists: the server list
 * gets the ids below and the client list gets none. Check adds the base and DoCheck error counts,
 * and Compile only calls the base.
 */
using DrasaNo;
using System.Collections.Generic;
using DalmeVio.BACnetProperties;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_NC : BaseObject
    {
        public BACnet_NC(Parser.BntObjectInfo blockInfo)
            : base(15, "NC", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_NC));

            InitProperties(new uint[] { 
                    1,      //  ack_required   REQUIRED	 
                    28,     //  spm_dsgn   REQUIRED	 
                    75,     //  object_identifier   REQUIRED	
                    77,     //  object_name   REQUIRED	 
                    79,     //  object_type   REQUIRED	 
                    86,     //  priority   REQUIRED	 
                    102,    //  recipient_list   REQUIRED	 
                    168,    //  object_changed	REQUIRED
                    65555,  //  spm_created	REQUIRED
                    65561,  // extended SpM	cli_obj_id	O	
                    65562,  // extended SpM	spm_dev_id	O	
                }, this, SrvPropertyList, Log);

            // An empty id array, so this class registers no ids in CliPropertyList.
            InitProperties(new uint[] { 
                }, this, CliPropertyList, Log);

            // Set to null on every construction, since there is no server or client branch here.
            IntrisicReportingProperties = null;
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
    }
}
