/*
 * Lists the six device status names with their codes, 0 through 5, as one static table.
 */
namespace SBACnet_Datatype
{
    internal struct BACnetDeviceStatus
    {
        /// <summary>
        /// Entries are stored in code order with no gaps, so an entry's index equals its code; for
        /// example Status[4] is non-operational. Keep the codes contiguous and in order to preserve
        /// that match.
        /// </summary>
        public static ObjectPropertyType[] Status = new[]
                                                              {
                                                                  new ObjectPropertyType("operational", 0),
                                                                  new ObjectPropertyType("operational-read-only", 1),
                                                                  new ObjectPropertyType("download-required", 2),
                                                                  new ObjectPropertyType("download-in-progress", 3),
                                                                  new ObjectPropertyType("non-operational", 4),
                                                                  new ObjectPropertyType("backup-in-progress", 5),
                                                              };
    }
}
