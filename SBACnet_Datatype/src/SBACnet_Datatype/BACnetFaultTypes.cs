/*
 * Lists three fault type names, whose codes are 0, 4 and 5.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetFaultTypes
    {
        /// <summary>
        /// The codes are not contiguous, so FaultTypes[1] holds fault-state with code 4; find
        /// entries by code, not by index.
        /// </summary>
        public static ObjectPropertyType[] FaultTypes = new[]
                                                       {
                                                           new ObjectPropertyType("null", 0),
                                                           new ObjectPropertyType("fault-state", 4),
                                                           new ObjectPropertyType("fault-status-flags", 5)
                                                       };
    }
}
