namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    /// <summary>
    /// The file an entry comes from: the generated DDC file or the project's BNT file.
    /// </summary>
    internal enum FileSource
    {
        Ddc,
        Bnt
    }
}
