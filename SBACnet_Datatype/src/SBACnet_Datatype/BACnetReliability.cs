/*
 * Lists the eleven reliability names with codes 0 through 10 as one static table.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetReliability
    {
        /// <summary>
        /// Entries are in code order with no gaps, so the array index equals the code; for example
        /// Reliability[5] is shorted-loop and Reliability[10] is configuration-error. A new entry
        /// should take code 11 and go at the end to keep that match. As with the other tables, the
        /// array is public and not readonly, so changes made through it are seen by every user of
        /// the table.
        /// </summary>
        public static ObjectPropertyType[] Reliability = new[]
                                                              {
                                                                  new ObjectPropertyType("no-fault-detected", 0),
                                                                  new ObjectPropertyType("no-sensor", 1),
                                                                  new ObjectPropertyType("over-range", 2),
                                                                  new ObjectPropertyType("under-range", 3),
                                                                  new ObjectPropertyType("open-loop", 4),
                                                                  new ObjectPropertyType("shorted-loop", 5),
                                                                  new ObjectPropertyType("no-output", 6),
                                                                  new ObjectPropertyType("unreliable-other", 7),
                                                                  new ObjectPropertyType("process-error", 8),
                                                                  new ObjectPropertyType("multi-state-fault", 9),
                                                                  new ObjectPropertyType("configuration-error", 10)
                                                              };
    }
}
