/*
 * Declares the DataType enumeration, which names the BACnet structures, lists and schedules that
 * the datatype editors handle, along with a copy/paste event enum and a delegate for property
 * notifications. DataType values are implicit, so each member numbers one past the member before
 * it, and the alias names reuse earlier values. Adding or moving a member renumbers every later
 * member, while the aliases stay tied to whatever member they name.
 */
namespace SBACnet_Datatype
{
    /// <summary>
    /// Members are lower case and numbered 0 to 4 in declared order.
    /// </summary>
    internal enum CopyPasteEvents { copy, paste, pastehere, cut, canPaste };

    public enum DataType
    {
        /// <summary>
        /// Takes the value 0, which the None, NONE, Null, NULL and Default aliases share.
        /// </summary>
        none,
        BACnetEventTransitionBits,
        BACnetDateRange,
        BACnetTimeValue,
        /// <summary>
        /// Each grouped family has a base member followed by Analog, Binary and Unsigned variants,
        /// numbered consecutively.
        /// </summary>
        BACnetTimeValueList, BACnetTimeValueListAnalog, BACnetTimeValueListBinary, BACnetTimeValueListUnsigned,
        BACnetSpecialEvent, BACnetSpecialEventAnalog, BACnetSpecialEventBinary, BACnetSpecialEventUnsigned,
        BACnetStatusFlags,
        BACnetServicesSupported,
        BACnetObjectTypesSupported,
        BACnetDeviceObjectPropRefList, BACnetDeviceObjectPropRefListAnalog, BACnetDeviceObjectPropRefListBinary, BACnetDeviceObjectPropRefListUnsigned,
        BACnetPriorityArray,
        BACnetObjectIdentifier,
        BACnetLimitEnable,
        BACnetDateTime,
        BACnetEventTimeStamps,
        BACnetTimeStamp,
        BACnetPrescale,
        BACnetAccumulatorRecord,
        BACnetEventParameter,
        BACnetLogRecordList,
        BACnetDestinationList,
        BACnetCOVSubscriptionList,
        BACnetPriority,
        BACnetWeeklySchedule, BACnetWeeklyScheduleAnalog, BACnetWeeklyScheduleBinary, BACnetWeeklyScheduleUnsigned,
        BACnetExceptionSchedule, BACnetExceptionScheduleAnalog, BACnetExceptionScheduleBinary, BACnetExceptionScheduleUnsigned,
        BACnetObjPropReference,
        BACnetDevObjPropReference,
		BACnetCharStringArray,
        BACnetUIntArray,
        BACnetActionArray,
        BACnetCalendarList,
        ReadAccessSpecificationList,
        BACnetRecipientList,
        BACnetAddressBindingList,
        BACnetVtSessionList,
        BACnetVtClassList,
        /// <summary>
        /// These variants use Multi where the other families use Unsigned, and they are declared
        /// apart from BACnetPriorityArray.
        /// </summary>
        BACnetPriorityArrayAnalog, BACnetPriorityArrayBinary, BACnetPriorityArrayMulti,
        BACnetEventMessageText,
        TimeSyncMode,
        TrendlogBuffer,
        Date,
        Time,
        BACnetNullableSchedValue,
        BACnetNullableSchedValueAnalog, BACnetNullableSchedValueBinary, BACnetNullableSchedValueUnsigned,
        BACnetDeviceObjectRefList,
        BACnetObjectRefList,
        BACnetHDLog,
        BACnetHDLogList,
        BACnetFaultParameter,
        BACnetDevObjReference,
        /// <summary>
        /// Aliases add names without adding values, so converting a shared value to text may
        /// produce any one of its names rather than a particular one.
        /// </summary>
        None = none, NONE = none, Null = none, NULL = none, Default = none,
        /// <summary>
        /// The MULTISTATE aliases map to the Unsigned variants, not to a separate Multi member.
        /// </summary>
        OBJECTLIST_ANALOG = BACnetDeviceObjectPropRefListAnalog, OBJECTLIST_BINARY = BACnetDeviceObjectPropRefListBinary, OBJECTLIST_MULTISTATE = BACnetDeviceObjectPropRefListUnsigned,
        WEEKLYSCHEDULE_ANALOG = BACnetWeeklyScheduleAnalog, WEEKLYSCHEDULE_BINARY = BACnetWeeklyScheduleBinary, WEEKLYSCHEDULE_MULTISTATE = BACnetWeeklyScheduleUnsigned,
        EXCEPTIONSCHEDULE_ANALOG = BACnetExceptionScheduleAnalog, EXCEPTIONSCHEDULE_BINARY = BACnetExceptionScheduleBinary, EXCEPTIONSCHEDULE_MULTISTATE = BACnetExceptionScheduleUnsigned
    };

    /// <summary>
    /// Handlers receive the ObjectsProperty the notification concerns.
    /// </summary>
    public delegate void PropertyEvent(ObjectsProperty prop);
}
