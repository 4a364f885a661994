namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    /// <summary>
    /// Outcome of a command or of one of its steps.
    /// </summary>
    internal enum TaskResult
    {
        Success,
        Failed,
        Cancelled
    }
}
