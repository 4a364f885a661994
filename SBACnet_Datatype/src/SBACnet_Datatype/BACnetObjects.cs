/*
 * Holds the table of object type names and their numeric codes, with lookups in both directions
 * and a name list. Both GetObject overloads scan the shared objects array linearly and return the
 * first match. If nothing matches they return the default value of ObjectPropertyType, not a table
 * entry. GetObjects copies the names out in array order.
 */
using System;
using System.Linq;

namespace SBACnet_Datatype
{
    internal struct BACnetObjects
    {
        /// <summary>
        /// Compares each entry's type field with id in array order. An unknown code such as 21
        /// finds no entry and yields the default value, so callers must check the result.
        /// </summary>
        public static ObjectPropertyType GetObject(int id)
        {
            return objects.FirstOrDefault(type => type.type == id);
        }

        /// <summary>
        /// String.Compare with no options is case-sensitive and uses the current culture, so
        /// "Device" does not find device.
        /// </summary>
        public static ObjectPropertyType GetObject(string str)
        {
            return objects.FirstOrDefault(type => String.Compare(type.name, str) == 0);
        }

        /// <summary>
        /// Builds a fresh array on each call, so changing the returned array leaves the table
        /// intact. The names keep the table's order, so the first one is accumulator and not
        /// analog-input.
        /// </summary>
        public static String[] GetObjects()
        {
            var strs = new string[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                strs[i] = objects[i].name;
            }
            return strs;
        }


        /// <summary>
        /// Ordered by name rather than by code, with codes 21, 22, 26 and 28 absent, so an index
        /// never stands for a code; use GetObject(int) for lookups by code.
        /// </summary>
        public static ObjectPropertyType[] objects = new[] {
                new ObjectPropertyType("accumulator", 23),
                new ObjectPropertyType("analog-input", 0),
                new ObjectPropertyType("analog-output", 1),
                new ObjectPropertyType("analog-value", 2),
                new ObjectPropertyType("averaging", 18),
                new ObjectPropertyType("binary-input", 3),
                new ObjectPropertyType("binary-output", 4),
                new ObjectPropertyType("binary-value", 5),
                new ObjectPropertyType("calendar", 6),
                new ObjectPropertyType("command", 7),
                new ObjectPropertyType("device", 8),
                new ObjectPropertyType("event-enrollment", 9),
                new ObjectPropertyType("file", 10),
                new ObjectPropertyType("group", 11),
                new ObjectPropertyType("loop", 12),
                new ObjectPropertyType("multi-state-input", 13),
                new ObjectPropertyType("multi-state-output", 14),
                new ObjectPropertyType("multi-state-value", 19),
                new ObjectPropertyType("notification-class", 15),
                new ObjectPropertyType("program", 16),
                new ObjectPropertyType("pulse-converter", 24),
                new ObjectPropertyType("schedule", 17),
                new ObjectPropertyType("trend-log", 20),
                new ObjectPropertyType("event-log", 25),
                new ObjectPropertyType("trend-log-multiple", 27),
                new ObjectPropertyType("structured-view", 29)
            };
    }
}
