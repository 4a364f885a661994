/*
 * Represents an entry with no type and index of its own: it stores the given title as the type,
 * with index 0, and returns it as the title.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    internal class UndefinedObject : ObjectEntry
    {
        internal UndefinedObject(string title,  FileSource source) : base(title, 0, source)
        {
        }

        private UndefinedObject(UndefinedObject other) : base(other)
        {
            // A copy starts with no link to a corresponding entry.
            CorrespondingEntry = null;
        }

        public override string GetTitle()
        {
            return Type;
        }

        public override IBacnetFileEntry SimpleCopy()
        {
            return new UndefinedObject(this);
        }
    }
}
