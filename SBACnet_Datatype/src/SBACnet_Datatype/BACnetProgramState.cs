/*
 * Lists the six program state names, with codes 0 through 5.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetProgramState
    {
        /// <summary>
        /// The index equals the code because the codes run from 0 without gaps, so State[4] is
        /// halted. An entry inserted mid-array would shift every later index away from its code.
        /// </summary>
        public static ObjectPropertyType[] State = new[]
                                                              {
                                                                  new ObjectPropertyType("idle", 0),
                                                                  new ObjectPropertyType("loading", 1),
                                                                  new ObjectPropertyType("running", 2),
                                                                  new ObjectPropertyType("waiting", 3),
                                                                  new ObjectPropertyType("halted", 4),
                                                                  new ObjectPropertyType("unloading", 5),
                                                              };
    }
}
