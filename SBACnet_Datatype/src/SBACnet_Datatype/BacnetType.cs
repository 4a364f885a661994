namespace SBACnet_Datatype
{
    /// <summary>
    /// Value kind of a priority value (frmBACnetPriorityArray.Type 0/1/2); later codes are
    /// constructed values.
    /// </summary>
    public enum BacnetType
    {
        PROP_TYPE_REAL = 0,
        PROP_TYPE_BINARY = 1,
        PROP_TYPE_INT = 2
    }
}
