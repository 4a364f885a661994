/*
 * Maps the boolean names F and T to the codes 0 and 1.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetBoolean
    {
        /// <summary>
        /// The index matches the code, so Boolean[1] is the T entry with code 1.
        /// </summary>
        public static ObjectPropertyType[] Boolean = new[]
                                                              {
                                                                  new ObjectPropertyType("F", 0),
                                                                  new ObjectPropertyType("T", 1)
                                                              };
    }
}
