/*
 * Holds a block of text lines as a file entry whose title is its first line; each copy gets its
 * own separate list.
 */
using System.Collections.Generic;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    internal class TextEntry : IBacnetFileEntry
    {
        private readonly List<string> _text;

        internal TextEntry(List<string> text, FileSource source)
        {
            // The caller's list is stored, not copied, so later changes to that list show up in
            // this entry.
            _text = text;

            Source = source;
        }

        private TextEntry(TextEntry other) : this(new List<string>(other.GetLines()), other.Source)
        {
            CorrespondingEntry = null;
        }

        public List<string> GetLines()
        {
            // Returns a fresh list so callers cannot change the stored lines through it.
            var tmp = new List<string>();
            tmp.AddRange(_text);

            return tmp;
        }

        public string GetTitle()
        {
            if (_text == null || _text.Count == 0)
            {
                return string.Empty;
            }

            return _text[0];
        }

        public IBacnetFileEntry CorrespondingEntry { get; set; }
        public FileSource Source { get; set; }

        public IBacnetFileEntry SimpleCopy()
        {
            return new TextEntry(this);
        }
    }
}
