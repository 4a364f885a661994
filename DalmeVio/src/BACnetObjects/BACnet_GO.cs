/*
 * Defines the group object with type code 11 and short name GO. Unlike the objects that branch on
 * IsServer, the constructor always registers the server property set and then an empty client
 * list, so client mode has no properties to check. No intrinsic-reporting list is defined. Check
 * and Compile add nothing beyond the shared BaseObject logic.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_GO : BaseObject
    {
        public BACnet_GO(Parser.BntObjectInfo blockInfo) : base(11, "GO", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_GO));

            // Group properties that are present in server mode
            uint[] srvProperty = {
                28,     // description
                53,     // list-of-group-members
                75,     // object-identifier
                77,     // object-name
                79,     // object-type
                168,    // profile-name
                65555   // proprietary
            };
            // This also runs for client blocks. The following call then registers an empty client
            // list rather than leaving it unset.
            InitProperties(srvProperty, this, SrvPropertyList, Log);

            // Group properties that are present in client mode
            InitProperties(new uint[] { }, this, CliPropertyList, Log);

            // list of intrisic reporting property
            IntrisicReportingProperties = null;
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            UInt32 errCount = base.Check(allBntobjects, bntObject, strReport);
            errCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);
            return errCount;
        }

        public override void Compile(BACnetBntObject bntObject, DrasaNo.BacServerDeviceBlock serverBlock, Dictionary<object, DrasaNo.BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }
    }
}
