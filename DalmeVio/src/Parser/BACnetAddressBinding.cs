namespace DalmeVio.Parser
{
    /// <summary>
    /// One device address binding: device name and instance, network number and MAC address.
    /// </summary>
    public class BACnetAddressBinding
    {
        public string DeviceName { get; set; }
        public uint DeviceId { get; set; }
        public ushort Network { get; set; }
        public byte[] Mac { get; set; }
    }
}
