/*
 * Lists the event type names with their numeric codes, which skip 6 through 8.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetEventTypes
    {
        /// <summary>
        /// Because of the gap after out-of-range, the array index stops matching the code from
        /// position 6 on: EventTypes[6] is extended with code 9, and EventTypes[8] is
        /// unsigned-range with code 11. To find an entry by code, search the type field rather than
        /// indexing.
        /// </summary>
        public static ObjectPropertyType[] EventTypes = new[]
                                                       {
                                                           new ObjectPropertyType("change-of-bitstring", 0),
                                                           new ObjectPropertyType("change-of-state", 1),
                                                           new ObjectPropertyType("change-of-value", 2),
                                                           new ObjectPropertyType("command-failure", 3),
                                                           new ObjectPropertyType("floating-limit", 4),
                                                           new ObjectPropertyType("out-of-range", 5),
                                                           new ObjectPropertyType("extended", 9),
                                                           new ObjectPropertyType("buffer-ready", 10),
                                                           new ObjectPropertyType("unsigned-range", 11)
                                                       };
    }
}
