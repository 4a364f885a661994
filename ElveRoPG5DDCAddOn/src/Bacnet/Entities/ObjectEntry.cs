using System.Collections.Generic;
using System.Linq;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    /// <summary>
    /// An object section of a BACnet file: type, index and its "key = value" properties in file
    /// order.
    /// </summary>
    internal abstract class ObjectEntry : IBacnetFileEntry
    {
        protected ObjectEntry(string type, uint index, FileSource source)
        {
            Type = type;
            Index = index;
            Source = source;
            Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// The copy gets its own properties and no corresponding entry.
        /// </summary>
        protected ObjectEntry(ObjectEntry other) : this(other.Type, other.Index, other.Source)
        {
            foreach (var property in other.Properties)
            {
                Properties.Add(property.Key, property.Value);
            }
        }

        internal string Type { get; set; }

        internal uint Index { get; set; }

        internal Dictionary<string, string> Properties { get; private set; }

        public IBacnetFileEntry CorrespondingEntry { get; set; }

        public FileSource Source { get; set; }

        public abstract string GetTitle();

        public abstract IBacnetFileEntry SimpleCopy();

        /// <summary>
        /// The key of this object that names the given property when '#' and surrounding blanks
        /// are ignored (e.g. "#@clobject-name" for "@clobject-name"); null if there is none.
        /// </summary>
        internal string GetNormalizedPropertyName(string propertyName)
        {
            var normalized = Normalize(propertyName);
            return Properties.Keys.FirstOrDefault(key => Normalize(key) == normalized);
        }

        internal bool ContainsProperty(string propertyName)
        {
            return Properties.ContainsKey(propertyName);
        }

        private static string Normalize(string propertyName)
        {
            return propertyName.Replace("#", "").Trim();
        }
    }
}
