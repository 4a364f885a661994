using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    /// <summary>
    /// The entries of the DDC and the BNT file and the relations between them.
    /// </summary>
    internal interface IRelation
    {
        /// <summary>
        /// Removes every entry of type T from the given side.
        /// </summary>
        void ClearAll<T>(FileSource source) where T : IBacnetFileEntry;

        /// <summary>
        /// The entries of type T of the given side, read lazily from the live list.
        /// </summary>
        IEnumerable<T> GetAll<T>(FileSource source) where T : IBacnetFileEntry;

        /// <summary>
        /// Adds an entry to the given side, related to the DDC entry it comes from.
        /// </summary>
        void AddEntry(IBacnetFileEntry entry, FileSource source, IBacnetFileEntry relatedDdcEntry);

        void MakeRelation(IBacnetFileEntry ddcEntry, IBacnetFileEntry bntEntry);

        /// <summary>
        /// Puts the new entry in the place of the old one.
        /// </summary>
        void ReplaceEntry(IBacnetFileEntry oldEntry, FileSource source, IBacnetFileEntry newEntry);

        void RemoveEntry(IBacnetFileEntry entry, FileSource source);

        List<IBacnetFileEntry> GetBntEntries();

        /// <summary>
        /// The related pairs, DDC entry to BNT entry.
        /// </summary>
        Dictionary<IBacnetFileEntry, IBacnetFileEntry> GetRelationTable();
    }
}
