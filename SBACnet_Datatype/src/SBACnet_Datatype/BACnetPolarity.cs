/*
 * Names the two polarity values, normal as code 0 and reverse as code 1.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetPolarity
    {
        /// <summary>
        /// The index equals the code, so Polarity[1] is the reverse entry.
        /// </summary>
        public static ObjectPropertyType[] Polarity = new[]
                                                              {
                                                                  new ObjectPropertyType("normal", 0),
                                                                  new ObjectPropertyType("reverse", 1)
                                                              };
    }
}
