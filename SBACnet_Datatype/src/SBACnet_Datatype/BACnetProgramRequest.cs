/*
 * Lists the six program request names, with codes 0 through 5.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetProgramRequest
    {
        /// <summary>
        /// Entries follow code order with no gaps, so Request[4] is restart with code 4. Any new
        /// entry must take the next free code at the end to keep the index equal to the code.
        /// </summary>
        public static ObjectPropertyType[] Request = new[]
                                                              {
                                                                  new ObjectPropertyType("ready", 0),
                                                                  new ObjectPropertyType("load", 1),
                                                                  new ObjectPropertyType("run", 2),
                                                                  new ObjectPropertyType("halt", 3),
                                                                  new ObjectPropertyType("restart", 4),
                                                                  new ObjectPropertyType("unload", 5),
                                                              };
    }
}
