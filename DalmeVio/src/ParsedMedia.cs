namespace DalmeVio
{
    /// <summary>
    /// A resolved controller medium: type ("R", "F", ...), address and array size (0 when none).
    /// </summary>
    public class ParsedMedia
    {
        public ParsedMedia(string mediaType, uint mediaAddress, uint mediaArraySize)
        {
            MediaType = mediaType;
            MediaAddress = mediaAddress;
            MediaArraySize = mediaArraySize;
        }

        public string MediaType { get; private set; }

        public uint MediaAddress { get; private set; }

        public uint MediaArraySize { get; private set; }
    }
}
