/*
 * Defines the object with type code 29 and short name SV. Like GO, it does not branch on IsServer:
 * it always registers its server property set, including the node and subordinate properties, and
 * an empty client list. It defines no intrinsic-reporting properties. Check and Compile reuse the
 * BaseObject logic with this object's lists.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_SV : BaseObject
    {
        public BACnet_SV(Parser.BntObjectInfo blockInfo) : base(29, "SV", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_SV));

            // server property for SV object
            uint[] srvProperty = {
                28,     // description
                75,     // object-identifier
                77,     // object-name
                79,     // object-type
                168,    // profile-name
                207,    // node-subtype
                208,    // node-type
                210,    // subordinate-annotations
                211,    // subordinate-list
                65555   // proprietary
            };
            // Client blocks pass through here as well, and the next call leaves them an empty
            // property list.
            InitProperties(srvProperty, this, SrvPropertyList, Log);

            // client property for SV object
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
