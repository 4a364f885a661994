using System.Linq;

namespace SBACnet_Datatype
{
    /// <summary>
    /// BACnetVTClass
    /// </summary>
    struct BACnetVTClass
    {
        /// <summary>
        /// Positions in this array carry no meaning: both lookups search by type or name, so the
        /// ids 0 to 6 do not have to match an index. The array is public and can be changed, and
        /// lookups see the change.
        /// </summary>
        public static ObjectPropertyType[] vtclass = {
                                                        new ObjectPropertyType("default-terminal",  0),
                                                        new ObjectPropertyType("ansi-x3-64",        1),
                                                        new ObjectPropertyType("dec-vt52",          2),
                                                        new ObjectPropertyType("dec-vt100",         3),
                                                        new ObjectPropertyType("dec-vt220",         4),
                                                        new ObjectPropertyType("hp-700-94",         5),
                                                        new ObjectPropertyType("ibm-3130",          6),
                                                    };

        #region Public Methods ...

        /// <summary>
        /// retrieves the VT Class
        /// </summary>
        /// <param name="id">VT Class ID</param>
        /// <returns>the VT class with the given ID, or null if not found</returns>
        public static ObjectPropertyType GetClass(int id)
        {
            // Linear scan. When two entries share an id, the first one wins.
            foreach (ObjectPropertyType type in vtclass)
                if (type.type == id)
                    return type;

            return null;
        }

        /// <summary>
        /// retrieves the VT Class
        /// </summary>
        /// <param name="str">class tokenName</param>
        /// <returns>the VT class with the given name, or null if not found</returns>
        public static ObjectPropertyType GetClass(string str)
        {
            // The name match is ordinal, so it is case-sensitive. A null or unknown name gives
            // null.
            return vtclass.FirstOrDefault(type => string.CompareOrdinal(type.name, str) == 0); 
        }

        #endregion //Public Methods
    }
}
