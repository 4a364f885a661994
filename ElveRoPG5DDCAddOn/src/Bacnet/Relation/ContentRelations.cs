using System.Collections.Generic;
using System.Linq;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    /// <summary>
    /// The entries of both files in file order and the DDC to BNT relations between them. A
    /// relation links the two entries through CorrespondingEntry on both sides.
    /// </summary>
    internal class ContentRelations : IRelation
    {
        private readonly List<IBacnetFileEntry> _ddcEntries;
        private readonly List<IBacnetFileEntry> _bntEntries;
        private readonly Dictionary<IBacnetFileEntry, IBacnetFileEntry> _relations = new Dictionary<IBacnetFileEntry, IBacnetFileEntry>();

        internal ContentRelations(List<IBacnetFileEntry> ddcEntries, List<IBacnetFileEntry> bntEntries)
        {
            _ddcEntries = ddcEntries;
            _bntEntries = bntEntries;
        }

        private List<IBacnetFileEntry> Entries(FileSource source)
        {
            return source == FileSource.Ddc ? _ddcEntries : _bntEntries;
        }

        public void ClearAll<T>(FileSource source) where T : IBacnetFileEntry
        {
            foreach (var entry in Entries(source).OfType<T>().ToList())
            {
                Unlink(entry);
                Entries(source).Remove(entry);
            }
        }

        public IEnumerable<T> GetAll<T>(FileSource source) where T : IBacnetFileEntry
        {
            return Entries(source).OfType<T>();
        }

        /// <summary>
        /// The entry goes behind the entry related to the nearest DDC entry before the related
        /// one, so new entries keep the order of the DDC file; without such an entry it goes to
        /// the end.
        /// </summary>
        public void AddEntry(IBacnetFileEntry entry, FileSource source, IBacnetFileEntry relatedDdcEntry)
        {
            var entries = Entries(source);
            entry.Source = source;

            int position = entries.Count;
            int ddcIndex = relatedDdcEntry == null ? -1 : _ddcEntries.IndexOf(relatedDdcEntry);
            for (int i = ddcIndex - 1; i >= 0; i--)
            {
                var anchor = _ddcEntries[i].CorrespondingEntry;
                int anchorIndex = anchor == null ? -1 : entries.IndexOf(anchor);
                if (anchorIndex >= 0)
                {
                    position = anchorIndex + 1;
                    break;
                }
            }

            entries.Insert(position, entry);

            if (relatedDdcEntry != null)
            {
                MakeRelation(relatedDdcEntry, entry);
            }
        }

        public void MakeRelation(IBacnetFileEntry ddcEntry, IBacnetFileEntry bntEntry)
        {
            ddcEntry.CorrespondingEntry = bntEntry;
            bntEntry.CorrespondingEntry = ddcEntry;
            _relations[ddcEntry] = bntEntry;
        }

        public void ReplaceEntry(IBacnetFileEntry oldEntry, FileSource source, IBacnetFileEntry newEntry)
        {
            var entries = Entries(source);
            int index = entries.IndexOf(oldEntry);
            Unlink(oldEntry);
            newEntry.Source = source;

            if (index < 0)
            {
                entries.Add(newEntry);
            }
            else
            {
                entries[index] = newEntry;
            }
        }

        /// <summary>
        /// A BACnet object removed from the BNT file is logged as removed.
        /// </summary>
        public void RemoveEntry(IBacnetFileEntry entry, FileSource source)
        {
            Unlink(entry);

            if (Entries(source).Remove(entry) && source == FileSource.Bnt && entry is BacnetObject)
            {
                BacnetLogger.Instance.RemovedObject((BacnetObject)entry);
            }
        }

        public List<IBacnetFileEntry> GetBntEntries()
        {
            return new List<IBacnetFileEntry>(_bntEntries);
        }

        public Dictionary<IBacnetFileEntry, IBacnetFileEntry> GetRelationTable()
        {
            return new Dictionary<IBacnetFileEntry, IBacnetFileEntry>(_relations);
        }

        /// <summary>
        /// Drops every relation of the entry and the link of its partners.
        /// </summary>
        private void Unlink(IBacnetFileEntry entry)
        {
            foreach (var pair in _relations.Where(p => p.Key == entry || p.Value == entry).ToList())
            {
                pair.Key.CorrespondingEntry = null;
                pair.Value.CorrespondingEntry = null;
                _relations.Remove(pair.Key);
            }

            if (entry.CorrespondingEntry != null && entry.CorrespondingEntry.CorrespondingEntry == entry)
            {
                entry.CorrespondingEntry.CorrespondingEntry = null;
            }
            entry.CorrespondingEntry = null;
        }
    }
}
