/*
 * Lists the five event state names with codes 0 through 4.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetEventState
    {
        /// <summary>
        /// The codes run from 0 without gaps, so State[3] is high-limit with code 3. Adding an
        /// entry out of order would break that index-to-code match.
        /// </summary>
        public static ObjectPropertyType[] State = new[]
                                                              {
                                                                  new ObjectPropertyType("normal", 0),
                                                                  new ObjectPropertyType("fault", 1),
                                                                  new ObjectPropertyType("offnormal", 2),
                                                                  new ObjectPropertyType("high-limit", 3),
                                                                  new ObjectPropertyType("low-limit", 4)
                                                              };
    }
}
