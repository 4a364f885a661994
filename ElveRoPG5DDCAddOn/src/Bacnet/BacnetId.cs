/*
 * Identifies a BACnet object by a type name and an unsigned index, and parses identifiers from
 * "Name,Index" table text. It compares by value, so instances can serve as dictionary or set keys.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet
{
    public class BacnetId
    {
        internal BacnetId(string type, uint index)
        {
            Type = type;
            Index = index;
        }

        /// <summary>
        /// Type and Index are set only in the constructor, so the hash code cannot change while an
        /// instance is stored in a hash-based collection.
        /// </summary>
        internal string Type { get; private set; }
        internal uint Index { get; private set; }

        public override string ToString()
        {
            return string.Format("{0},{1}", Type, Index);
        }

        protected bool Equals(BacnetId other)
        {
            return string.Equals(Type, other.Type) && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a subclass never equals a
            // plain BacnetId.
            if (obj.GetType() != GetType()) return false;
            return Equals((BacnetId) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Type != null ? Type.GetHashCode() : 0)*397) ^ (int) Index;
            }
        }

        /// <exception cref="System.FormatException">if format of string is wrong</exception>
        public static BacnetId Parse(string tableEntry)
        {
            // For example, "ai,5" gives Type "AI" and Index 5, and any fields after the second are
            // ignored. "AI" alone throws, and so does a non-numeric or negative index such as
            // "AI,-1".
            var values = tableEntry.Split(',');
            if (values.Length > 1)
            {
                var name = values[0].ToUpper();
                uint id;
                if (!uint.TryParse(values[1], out id))
                {
                    throw new System.FormatException("IndexTable: index is not an unsigned integer");
                }

                return new BacnetId(name, id);
            }

            throw new System.FormatException("IndexTable: entry does not match the format [Name,Id=Name,TranslatedId]");
        }
    }
}
