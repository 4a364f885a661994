/*
 * Describes the object built for type 6, short name "CA". Its constructor picks the property ids
 * this object accepts, depending on whether the block is a server or a client, and its Check and
 * Compile hooks delegate to BaseObject. The server side registers the full list into
 * SrvPropertyList and clears IntrisicReportingProperties; the client side registers only
 * present_value into CliPropertyList.
 */
using DrasaNo;
using System.Collections.Generic;
using DalmeVio.BACnetProperties;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_CA : BaseObject
    {
        public BACnet_CA(Parser.BntObjectInfo blockInfo)
            : base(6, "CA", blockInfo)
        {
            // Set first because every InitProperties call below is passed Log.
            Log = log4net.LogManager.GetLogger(typeof(BACnet_CA));

            if (blockInfo.IsServer)
            {
                InitProperties(new uint[] { 
                        23,     //  spm_casc   REQUIRED	 
                        28,     //  spm_dsgn   REQUIRED	 
                        75,     //  object_identifier   REQUIRED	 
                        77,     //  object_name   REQUIRED	 
                        79,     //  object_type   REQUIRED	 
                        85,     //  present_value   REQUIRED	 
                        168,    //  object_changed	REQUIRED
                        65555,  //  spm_created	REQUIRED
                        65558,  //  spm_device_id	REQUIRED
                        65559,  //  cli_device_id	REQUIRED
                        65560,  //  spm_token	REQUIRED
                    }, this, SrvPropertyList, Log);

                IntrisicReportingProperties = null;
            }
            else
            {
                InitProperties(new uint[] { 
                        85,     //  present_value   REQUIRED	 
                    }, this, CliPropertyList, Log);
            }
        }

        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // The result is the base check count plus the DoCheck count over both property lists;
            // for example, 1 from the base and 2 from DoCheck report 3.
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
