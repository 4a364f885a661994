/*
 * Holds the property state choice names with their codes and looks them up by code or by name.
 * Both GetState overloads scan the shared states array linearly and return the first match. When
 * nothing matches, they return the default ObjectPropertyType.
 */
using System;
using System.Linq;

namespace SBACnet_Datatype
{
    internal struct BACnetPropertyStates
    {
        /// <summary>
        /// The search matches on the type field. Because the codes run 0 through 11, a code like 12
        /// or -1 finds nothing and yields the default value.
        /// </summary>
        public static ObjectPropertyType GetState(int id)
        {
            return states.FirstOrDefault(type => type.type == id);
        }

        /// <summary>
        /// CompareOrdinal compares characters exactly, with no culture rules and no case folding,
        /// so "Polarity" fails while "polarity" returns the entry with code 3.
        /// </summary>
        public static ObjectPropertyType GetState(string str)
        {
            return states.FirstOrDefault(type => String.CompareOrdinal(type.name, str) == 0);
        }

        /// <summary>
        /// These codes are separate from the object codes: binary-value is 1 here but 5 in
        /// BACnetObjects, so lookups must use the matching table. The codes here are contiguous and
        /// follow the array order.
        /// </summary>
        public static ObjectPropertyType[] states = new[]
                                                        {
                                                            new ObjectPropertyType("boolean-value", 0),
                                                            new ObjectPropertyType("binary-value", 1),
                                                            new ObjectPropertyType("event-type", 2),
                                                            new ObjectPropertyType("polarity", 3),
                                                            new ObjectPropertyType("program-change", 4),
                                                            new ObjectPropertyType("program-state", 5),
                                                            new ObjectPropertyType("reason-for-halt", 6),
                                                            new ObjectPropertyType("reliability", 7),
                                                            new ObjectPropertyType("state", 8),
                                                            new ObjectPropertyType("system-status", 9),
                                                            new ObjectPropertyType("units", 10),
                                                            new ObjectPropertyType("unsigned-value", 11)
                                                        };
    }
}
