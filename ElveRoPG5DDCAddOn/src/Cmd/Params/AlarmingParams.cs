namespace ElveRo.PG5.DDC_Add_On.Cmd.Params
{
    /// <summary>
    /// The DDC alarming file and the web text file of the alarming update.
    /// </summary>
    internal class AlarmingParams
    {
        internal string AlarmingFile { get; set; }
        internal string SWebPath { get; set; }
    }
}
