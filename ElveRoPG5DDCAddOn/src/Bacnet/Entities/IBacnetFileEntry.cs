namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    /// <summary>
    /// One part of a BACnet file: a text block or an object section.
    /// </summary>
    internal interface IBacnetFileEntry
    {
        string GetTitle();

        /// <summary>
        /// The related entry of the other file, null while unrelated.
        /// </summary>
        IBacnetFileEntry CorrespondingEntry { get; set; }

        FileSource Source { get; set; }

        /// <summary>
        /// A copy with its own data and no corresponding entry.
        /// </summary>
        IBacnetFileEntry SimpleCopy();
    }
}
