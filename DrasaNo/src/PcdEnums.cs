namespace DrasaNo
{
    /// <summary>
    /// Direction of a mapping between a BACnet property and controller media (one byte). INPUT
    /// carries data from BACnet into the controller, OUTPUT from the controller to BACnet. The
    /// other names are the spellings the compiler uses for the same three directions.
    /// </summary>
    public enum PcdDataDirection : byte
    {
        /// <summary>No valid direction.</summary>
        Unknown = 0,
        None = Unknown,

        INPUT = 1,
        Input = INPUT, IN = INPUT, dirIn = INPUT, PcdInput = INPUT, Write = INPUT, NM_PCD_WRITE = INPUT,
        E_FOR_WRITING_MAPPING = INPUT, VarToPcd = INPUT, Bnt2Pcd = INPUT, ToClient = INPUT,

        OUTPUT = 2,
        Output = OUTPUT, OUT = OUTPUT, Out = OUTPUT, Read = OUTPUT, NM_PCD_READ = OUTPUT,
        E_FOR_READING_MAPPING = OUTPUT, PcdToVar = OUTPUT, ToServer = OUTPUT, RO_STATE = OUTPUT, CPI_SENSOR = OUTPUT,

        INPUT_OUTPUT = 3,
        InOut = INPUT_OUTPUT, BOTH = INPUT_OUTPUT, ReadWrite = INPUT_OUTPUT, WriteRead = INPUT_OUTPUT,
    }

    /// <summary>
    /// Controller media type of a mapping entry (one byte; see BacConstConvert).
    /// </summary>
    public enum PcdMediaType : byte
    {
        NULL = 0,
        REGISTER = 1,
        FLAG = 2,
        INOUT = 3,
        TIMERCOUNTER = 4,
    }

    /// <summary>
    /// How a mapped value is converted between property and media (the byte after the property id
    /// of a mapping record). The controller's numbers are not derivable; chosen here once.
    /// </summary>
    public enum MappingType : byte
    {
        Boolean = 1,
        Bit = 2,
        Bits = 3,
        Bitmap = 4,
        Enumflag = 5,
        Unsigned = 6,
        MosSetPointFValueF = 7,
        MosSetPointFFlagF = 8,
    }

    /// <summary>
    /// BACnet character set codes of a character string.
    /// </summary>
    public enum BacStringEncoding : uint
    {
        STRING_ANSI_X34 = 0,
        STRING_ISO_8859_1 = 5,
    }
}
