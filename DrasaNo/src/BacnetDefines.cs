namespace DrasaNo
{
    /// <summary>
    /// BACnet standard numbers the block writer needs.
    /// </summary>
    public static class BacnetDefines
    {
        public const uint PROP_OBJECT_IDENTIFIER = 75;
        public const uint PROP_OBJECT_TYPE = 79;
    }
}
