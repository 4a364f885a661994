using System;

namespace DrasaNo
{
    /// <summary>
    /// Flags of a server property block: bit 0 persistent, bit 1 read-only.
    /// </summary>
    [Flags]
    public enum PropertySrvFlags : uint
    {
        PROP_ATTR_PERSISTENT = 1,
        Persistent = PROP_ATTR_PERSISTENT,
        PROP_ATTR_RD_ONLY = 2,
        ReadOnly = PROP_ATTR_RD_ONLY,
    }

    /// <summary>
    /// Options of a server object block.
    /// </summary>
    [Flags]
    public enum ObjectSrvFlags : uint
    {
        OBJ_OPT_COMMANDABLE = 1,
        SupportCommandable = OBJ_OPT_COMMANDABLE,
        OBJ_OPT_INTRINSIC_REPORTING = 2,
        SupportReporting = OBJ_OPT_INTRINSIC_REPORTING,
        OBJ_OPT_COV_REPORTING = 4,
        SupportCOV = OBJ_OPT_COV_REPORTING,
    }

    /// <summary>
    /// Flags of a client object block (none defined).
    /// </summary>
    public enum ObjectCliFlags : uint
    {
    }

    /// <summary>
    /// Flags of a client device block.
    /// </summary>
    public enum DeviceCliFlags : uint
    {
        COV_MODE_OPT_UNCONFIRMED = 1,
        COV_MODE_OPT_CONFIRMED = 2,
        HasUniqueInternalPrimitiveObjId = 4,
    }

    /// <summary>
    /// Flags of a client property block (one byte wide).
    /// </summary>
    public enum PropertyCliFlags : uint
    {
        COV_MODE_OPT_UNCONFIRMED = 1,
        COV_MODE_OPT_CONFIRMED = 2,
        COV_MODE_OPT_INHERIT_FROM_DEVICE = 4,
        ClientReadFlag = 8,
    }
}
