/*
 * Represents a BACnet object entry that also carries a family name. It renders itself as a
 * "Type,Index" table entry, a "(Family,Index)" reference, or a "Type Index" title.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    internal class BacnetObject : ObjectEntry
    {
        internal BacnetObject(string type, uint index, string fullFamilyName, FileSource source) : base(type, index, source)
        {
            FullFamilyName = fullFamilyName;
        }

        /// <summary>
        /// SimpleCopy uses this constructor; the base copy takes the shared fields and this one
        /// adds the family name.
        /// </summary>
        private BacnetObject(BacnetObject other) : base(other)
        {
            FullFamilyName = other.FullFamilyName;
        }

        internal string GetTableEntryString()
        {
            // This is the same text as ToString and BacnetId.ToString, and BacnetId.Parse can read
            // it back, uppercasing the type.
            return string.Format("{0},{1}", Type, Index);
        }

        internal string GetReferenceString()
        {
            return string.Format("({0},{1})", FullFamilyName, Index);
        }

        internal string FullFamilyName { get; private set; }

        public override string GetTitle()
        {
            return string.Format("{0} {1}", Type, Index);
        }

        public override IBacnetFileEntry SimpleCopy()
        {
            return new BacnetObject(this);
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", Type, Index);
        }
    }
}
