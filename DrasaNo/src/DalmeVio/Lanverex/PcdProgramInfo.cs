namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Identity of the compiled controller program the block file belongs to, written into the
    /// header block. Declared in this assembly so that the compiler, which fills it, and the header
    /// block, which writes it, share it without a reference cycle.
    /// </summary>
    public class PcdProgramInfo
    {
        public string ProgId { get; set; }
        public uint ProgCrc { get; set; }
        public string BuildDateTime { get; set; }
        public string ProjectName { get; set; }
        public string DeviceName { get; set; }
    }
}
