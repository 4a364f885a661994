/*
 * Lists the five program error names, with codes 0 through 4.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetProgramError
    {
        /// <summary>
        /// The codes are contiguous and follow the array order, so Error[2] is internal with code
        /// 2. Appending code 5 at the end keeps that match.
        /// </summary>
        public static ObjectPropertyType[] Error = new[]
                                                              {
                                                                  new ObjectPropertyType("normal", 0),
                                                                  new ObjectPropertyType("load-failed", 1),
                                                                  new ObjectPropertyType("internal", 2),
                                                                  new ObjectPropertyType("program", 3),
                                                                  new ObjectPropertyType("other", 4),
                                                              };
    }
}
