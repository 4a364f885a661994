/*
 * Turns an object type into a concrete BaseObject subclass. Two overloads resolve a name to a
 * numeric id through BACnetObjectMap, using ShortName2Id for the block info's ShortName or
 * LongName2Id for a given long name. They then hand the id to the numeric overload, whose switch
 * constructs the matching class with the same block info. Each path throws BACObjectException when
 * a name is not in its map or an id has no case, so callers get either a new object or an
 * exception, never null.
 */
using SolviNor;
using DalmeVio.Parser;
using System;

namespace DalmeVio.BACnetObjects
{
    public static class ObjectFactory
    {
        public static BaseObject CreateObject(uint id, BntObjectInfo blockInfo)
        {
            // Ids are not contiguous: 10, 21, 22, 26, 28, 30 to 99 and anything above 102 have no
            // case and fall to default.
            switch (id)
            {
                case 0://"AI":
                    return new BACnet_AI(blockInfo);
                case 1://"AO":
                    return new BACnet_AO(blockInfo);
                case 2://"AV":
                    return new BACnet_AV(blockInfo);
                case 3://"BI":
                    return new BACnet_BI(blockInfo);
                case 4://"BO":
                    return new BACnet_BO(blockInfo);
                case 5://"BV":
                    return new BACnet_BV(blockInfo);
                case 6://"CA":
                    return new BACnet_CA(blockInfo);
                case 7://"CO":
                    return new BACnet_CO(blockInfo);
                case 8://"DE":
                    return new BACnet_DE(blockInfo);
                case 9://"EE":
                    return new BACnet_EE(blockInfo);
                case 11://"GO":
                    return new BACnet_GO(blockInfo);
                case 12://"LO":
                    return new BACnet_LO(blockInfo);
                case 13://"MI":
                    return new BACnet_MI(blockInfo);
                case 14://"MO":
                    return new BACnet_MO(blockInfo);
                case 15://"NC":
                    return new BACnet_NC(blockInfo);
                case 16://"PO":
                    return new BACnet_PO(blockInfo);
                case 17://"SC":
                    return new BACnet_SC(blockInfo);
                case 18://"AG":
                    return new BACnet_AG(blockInfo);
                case 19://"MV":
                    return new BACnet_MV(blockInfo);
                case 20://"TR":
                    return new BACnet_TR(blockInfo);
                case 23://"AC":
                    return new BACnet_AC(blockInfo);
                case 24://"PC":
                    return new BACnet_PC(blockInfo);
                case 25://"EL":
                    return new BACnet_EL(blockInfo);
                case 27://"TRM":
                    return new BACnet_TRM(blockInfo);
                case 29://"SV":
                    return new BACnet_SV(blockInfo);
                case 100://"SC_A":
                    return new BACnet_SC_A(blockInfo);
                case 101://"SC_B":
                    return new BACnet_SC_B(blockInfo);
                case 102://"SC_M":
                    return new BACnet_SC_M(blockInfo);
                default:
                    // The id is formatted twice, decimal then hex, so id 26 yields "BACnet Object
                    // 26(1A) not implemented".
                    throw new BACObjectException(string.Format("BACnet Object {0}({0:X}) not implemented", id));
            }
        }

        public static BaseObject CreateObject(BntObjectInfo blockInfo)
        {
            uint objId;
            // A short name absent from ShortName2Id throws here. A name that is in the map but
            // whose id has no case throws from the switch instead.
            if (!BACnetObjectMap.ShortName2Id.TryGetValue(blockInfo.ShortName, out objId))
            {
                throw new BACObjectException(string.Format("Object {0} not implemented", blockInfo.ShortName));
            }

            return CreateObject(objId, blockInfo);
        }

        /// <summary>
        /// Same lookup as above, but keyed by an explicit long name; blockInfo is only passed
        /// through to the constructor.
        /// </summary>
        public static BaseObject CreateObject(string longName, BntObjectInfo blockInfo)
        {
            uint objId;
            if (!BACnetObjectMap.LongName2Id.TryGetValue(longName, out objId))
            {
                throw new BACObjectException(string.Format("Object {0} not implemented", longName));
            }

            return CreateObject(objId, blockInfo);
        }
    }
}
