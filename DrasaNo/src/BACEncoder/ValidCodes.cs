namespace DrasaNo.BACEncoder
{
    /// <summary>
    /// BACnet event types an event parameter can hold; "none" marks no event parameter.
    /// </summary>
    public enum ValidEventCode : uint
    {
        ChangeOfBitstring = 0, change_of_bitstring = ChangeOfBitstring,
        ChangeOfState = 1, change_of_state = ChangeOfState,
        ChangeOfValue = 2, change_of_value = ChangeOfValue,
        CommandFailure = 3, command_failure = CommandFailure,
        FloatingLimit = 4, floating_limit = FloatingLimit,
        OutOfRange = 5, out_of_range = OutOfRange,
        BufferReady = 10, buffer_ready = BufferReady,
        UnsignedRange = 11, unsigned_range = UnsignedRange,
        none = 20,
    }

    /// <summary>
    /// BACnet fault types a fault parameter can hold.
    /// </summary>
    public enum ValidFaultCode : uint
    {
        none = 0,
        FaultState = 4, fault_state = FaultState,
        FaultStatusFlag = 5, reference_flag = FaultStatusFlag,
    }
}
