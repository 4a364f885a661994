/*
 * Names the two binary present values, inactive as code 0 and active as code 1.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetBinaryPV
    {
        /// <summary>
        /// Each entry pairs a name with a numeric code, and here the array index equals the code.
        /// </summary>
        public static ObjectPropertyType[] Binary = new[]
                                                              {
                                                                  new ObjectPropertyType("inactive", 0),
                                                                  new ObjectPropertyType("active", 1)
                                                              };
    }
}
