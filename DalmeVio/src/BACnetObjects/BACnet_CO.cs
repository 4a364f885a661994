/*
 * Describes the object with type code 7 and short name CO to the property framework. The
 * constructor fills either the server or the client property list from fixed property codes,
 * chosen by the block's IsServer flag, and sets no intrinsic-reporting properties. Check adds this
 * object's DoCheck errors to the base checks, and Compile passes straight through to BaseObject.
 */
using System;
using System.Collections.Generic;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_CO : BaseObject
    {
        public BACnet_CO(Parser.BntObjectInfo blockInfo) : base(7, "CO", blockInfo)
        {
            Log = log4net.LogManager.GetLogger(typeof(BACnet_CO));

            // The constructor fills only one of the two property lists per instance: a server
            // block gets no client codes here, and a client block gets no server codes.
            if (blockInfo.IsServer)
            {
                // Server codes are listed in ascending order, and each client code in the else
                // branch also appears here.
                uint[] srvProperty = {
                    2,      // action
                    3,      // action-text
                    9,      // all-writes-successful
                    28,     // description
                    47,     // in-process
                    75,     // object-identifier
                    77,     // object-name
                    79,     // object-type
                    85,     // present-value
                    168,    // profile-name
                    65555   // proprietary
                };
                InitProperties(srvProperty, this, SrvPropertyList, Log);

                // list of intrisic reporting property
                IntrisicReportingProperties = null;
            }
            else
            {
                uint[] cliProperty = {
                    85,     // present-value
                    47,     // in-process
                    9       // all-writes-successful
                };
                InitProperties(cliProperty, this, CliPropertyList, Log);
            }
        }

        public override UInt32 Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Both counts are unsigned and simply added. DoCheck receives both lists even though
            // this constructor filled only one of them.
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
