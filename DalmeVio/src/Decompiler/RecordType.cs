namespace DalmeVio.Decompiler
{
    /// <summary>
    /// Record types of the controller's parameter persistence file (.sbnp/.sbpp), whose records
    /// carry the block file's 20-byte header. The controller's numbers cannot be derived from the
    /// code; they go on after the last DrasaNo.RecType number so that no record type is taken
    /// twice.
    /// </summary>
    public enum RecordType : uint
    {
        Property = 17,
        Command = 18,
        Archive = 19,
    }
}
