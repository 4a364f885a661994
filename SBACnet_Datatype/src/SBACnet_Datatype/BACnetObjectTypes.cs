namespace SBACnet_Datatype
{
    /// <summary>
    /// BACnet object type codes compared with ObjectPropertyType.type (see BACnetObjects).
    /// </summary>
    internal static class BACnetObjectTypes
    {
        public const int NO_SELECT = -1;
        public const int ANALOG_INPUT = 0;
        public const int ANALOG_OUTPUT = 1;
        public const int BINARY_INPUT = 3;
        public const int BINARY_OUTPUT = 4;
        public const int MULTI_STATE_INPUT = 13;
        public const int MULTI_STATE_OUTPUT = 14;
        public const int INTEGER_VALUE = 45;
    }
}
