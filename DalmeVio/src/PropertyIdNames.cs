/*
 * Gives BACnet property identifiers and object type numbers several sets of names, each in the
 * naming style that other classes use. Every property member or constant is a cast of a
 * PropertyIdentifiers value, the type the global aliases BacPropertyId and BacnetPropertyId also
 * name, so these values follow the identifier table on rebuild. The object type numbers, by
 * contrast, are written as literals. Several identifiers appear in more than one set, so values
 * from different sets can be compared once both are cast to uint.
 */
using PropertyIdentifiers = SolviNor.BACnetPropertyMap.PropertyIdentifiers;

namespace DalmeVio
{
    /// <summary>
    /// Property identifiers and object types under the names the property and object classes use; every value is the one of SolviNor.BACnetPropertyMap.PropertyIdentifiers (properties) or of SolviNor.BACnetObjectMap (object types).
    /// </summary>
    public static class BACnetEnums
    {
        /// <summary>
        /// Each member has an explicit value, so the alphabetical order carries no meaning and
        /// adding a member anywhere shifts nothing. Casting a uint that matches no member still
        /// gives a BACnetPropertyEnum value; Enum.IsDefined is false for it and ToString returns
        /// the number.
        /// </summary>
        public enum BACnetPropertyEnum : uint
        {
            AckedTransitions = (uint)PropertyIdentifiers.ACKED_TRANSITIONS,
            Action = (uint)PropertyIdentifiers.ACTION,
            AdjustValue = (uint)PropertyIdentifiers.ADJUST_VALUE,
            AttemptedSamples = (uint)PropertyIdentifiers.ATTEMPTED_SAMPLES,
            AverageValue = (uint)PropertyIdentifiers.AVERAGE_VALUE,
            Bias = (uint)PropertyIdentifiers.BIAS,
            ControlledVariableReference = (uint)PropertyIdentifiers.CONTROLLED_VARIABLE_REFERENCE,
            ControlledVariableUnits = (uint)PropertyIdentifiers.CONTROLLED_VARIABLE_UNITS,
            ControlledVariableValue = (uint)PropertyIdentifiers.CONTROLLED_VARIABLE_VALUE,
            Count = (uint)PropertyIdentifiers.COUNT,
            CountBeforeChange = (uint)PropertyIdentifiers.COUNT_BEFORE_CHANGE,
            CountChangeTime = (uint)PropertyIdentifiers.COUNT_CHANGE_TIME,
            CovIncrement = (uint)PropertyIdentifiers.COV_INCREMENT,
            CovPeriod = (uint)PropertyIdentifiers.COV_PERIOD,
            Deadband = (uint)PropertyIdentifiers.DEADBAND,
            DerivativeConstant = (uint)PropertyIdentifiers.DERIVATIVE_CONSTANT,
            DerivativeConstantUnits = (uint)PropertyIdentifiers.DERIVATIVE_CONSTANT_UNITS,
            Description = (uint)PropertyIdentifiers.DESCRIPTION,
            DeviceType = (uint)PropertyIdentifiers.DEVICE_TYPE,
            ErrorLimit = (uint)PropertyIdentifiers.ERROR_LIMIT,
            EventAlgorithmInhibit = (uint)PropertyIdentifiers.EVENT_ALGORITHM_INHIBIT,
            EventAlgorithmInhibitRef = (uint)PropertyIdentifiers.EVENT_ALGORITHM_INHIBIT_REF,
            EventDetectionEnable = (uint)PropertyIdentifiers.EVENT_DETECTION_ENABLE,
            EventEnable = (uint)PropertyIdentifiers.EVENT_ENABLE,
            EventMessageTexts = (uint)PropertyIdentifiers.EVENT_MESSAGE_TEXTS,
            EventMessageTextsConfig = (uint)PropertyIdentifiers.EVENT_MESSAGE_TEXTS_CONFIG,
            EventParameters = (uint)PropertyIdentifiers.EVENT_PARAMETERS,
            EventState = (uint)PropertyIdentifiers.EVENT_STATE,
            EventTimeStamps = (uint)PropertyIdentifiers.EVENT_TIME_STAMPS,
            EventType = (uint)PropertyIdentifiers.EVENT_TYPE,
            FaultParameters = (uint)PropertyIdentifiers.FAULT_PARAMETERS,
            FaultType = (uint)PropertyIdentifiers.FAULT_TYPE,
            HighLimit = (uint)PropertyIdentifiers.HIGH_LIMIT,
            InputReference = (uint)PropertyIdentifiers.INPUT_REFERENCE,
            IntegralConstant = (uint)PropertyIdentifiers.INTEGRAL_CONSTANT,
            IntegralConstantUnits = (uint)PropertyIdentifiers.INTEGRAL_CONSTANT_UNITS,
            LimitEnable = (uint)PropertyIdentifiers.LIMIT_ENABLE,
            LimitMonitoringInterval = (uint)PropertyIdentifiers.LIMIT_MONITORING_INTERVAL,
            LoggingObject = (uint)PropertyIdentifiers.LOGGING_OBJECT,
            LowLimit = (uint)PropertyIdentifiers.LOW_LIMIT,
            ManipulatedVariableReference = (uint)PropertyIdentifiers.MANIPULATED_VARIABLE_REFERENCE,
            MaxPresValue = (uint)PropertyIdentifiers.MAX_PRES_VALUE,
            MaximumOutput = (uint)PropertyIdentifiers.MAXIMUM_OUTPUT,
            MaximumValue = (uint)PropertyIdentifiers.MAXIMUM_VALUE,
            MaximumValueTimestamp = (uint)PropertyIdentifiers.MAXIMUM_VALUE_TIMESTAMP,
            MinimumOutput = (uint)PropertyIdentifiers.MINIMUM_OUTPUT,
            MinimumValue = (uint)PropertyIdentifiers.MINIMUM_VALUE,
            MinimumValueTimestamp = (uint)PropertyIdentifiers.MINIMUM_VALUE_TIMESTAMP,
            NotificationClass = (uint)PropertyIdentifiers.NOTIFICATION_CLASS,
            NotifyType = (uint)PropertyIdentifiers.NOTIFY_TYPE,
            ObjectIdentifier = (uint)PropertyIdentifiers.OBJECT_IDENTIFIER,
            ObjectName = (uint)PropertyIdentifiers.OBJECT_NAME,
            ObjectPropertyReference = (uint)PropertyIdentifiers.OBJECT_PROPERTY_REFERENCE,
            ObjectType = (uint)PropertyIdentifiers.OBJECT_TYPE,
            OutOfService = (uint)PropertyIdentifiers.OUT_OF_SERVICE,
            OutputUnits = (uint)PropertyIdentifiers.OUTPUT_UNITS,
            Prescale = (uint)PropertyIdentifiers.PRESCALE,
            PresentValue = (uint)PropertyIdentifiers.PRESENT_VALUE,
            PriorityArray = (uint)PropertyIdentifiers.PRIORITY_ARRAY,
            PriorityForWriting = (uint)PropertyIdentifiers.PRIORITY_FOR_WRITING,
            Profile_Name = (uint)PropertyIdentifiers.PROFILE_NAME,
            ProportionalConstant = (uint)PropertyIdentifiers.PROPORTIONAL_CONSTANT,
            ProportionalConstantUnits = (uint)PropertyIdentifiers.PROPORTIONAL_CONSTANT_UNITS,
            /// <summary>
            /// In the Proprietary_ members the number is only part of the name. The value is
            /// whatever the named identifier holds, and nothing here checks that the two agree.
            /// </summary>
            Proprietary_65512 = (uint)PropertyIdentifiers.PCD_PULSE_COUNT,
            Proprietary_65527 = (uint)PropertyIdentifiers.PCD_DATA_REFERENCE,
            /// <summary>
            /// UNSOLICITED_COV_ENABLED is also behind
            /// BacnetPropertyIdentifier.DEVICE_UNSOLICITED_COV_ENABLED, so (uint)Proprietary_65533
            /// equals that constant.
            /// </summary>
            Proprietary_65533 = (uint)PropertyIdentifiers.UNSOLICITED_COV_ENABLED,
            Proprietary_65539 = (uint)PropertyIdentifiers.OUTPUT_PLC_LOOP,
            Proprietary_65540 = (uint)PropertyIdentifiers.LOOP_CONTROL_EXTERNAL,
            Proprietary_65555 = (uint)PropertyIdentifiers.PCD_OBJECT_UID,
            Proprietary_65556 = (uint)PropertyIdentifiers.PCD_ALARM_STATUS,
            Proprietary_65557 = (uint)PropertyIdentifiers.PCD_HIGHEST_ACTIVE_PRIORITY,
            PulseRate = (uint)PropertyIdentifiers.PULSE_RATE,
            Reliability = (uint)PropertyIdentifiers.RELIABILITY,
            ReliabilityEvaluationInhibit = (uint)PropertyIdentifiers.RELIABILITY_EVALUATION_INHIBIT,
            RelinquishDefault = (uint)PropertyIdentifiers.RELINQUISH_DEFAULT,
            Scale = (uint)PropertyIdentifiers.SCALE,
            ScaleFactor = (uint)PropertyIdentifiers.SCALE_FACTOR,
            Setpoint = (uint)PropertyIdentifiers.SETPOINT,
            SetpointReference = (uint)PropertyIdentifiers.SETPOINT_REFERENCE,
            StatusFlags = (uint)PropertyIdentifiers.STATUS_FLAGS,
            TimeDelay = (uint)PropertyIdentifiers.TIME_DELAY,
            /// <summary>
            /// TimeDelayNormal, UpdateTime, ValidSamples and the three Value* members share their
            /// identifiers with SBacs.PropertyType members.
            /// </summary>
            TimeDelayNormal = (uint)PropertyIdentifiers.TIME_DELAY_NORMAL,
            Units = (uint)PropertyIdentifiers.UNITS,
            UpdateInterval = (uint)PropertyIdentifiers.UPDATE_INTERVAL,
            UpdateTime = (uint)PropertyIdentifiers.UPDATE_TIME,
            ValidSamples = (uint)PropertyIdentifiers.VALID_SAMPLES,
            ValueBeforeChange = (uint)PropertyIdentifiers.VALUE_BEFORE_CHANGE,
            ValueChangeTime = (uint)PropertyIdentifiers.VALUE_CHANGE_TIME,
            ValueSet = (uint)PropertyIdentifiers.VALUE_SET,
            VarianceValue = (uint)PropertyIdentifiers.VARIANCE_VALUE,
            WindowInterval = (uint)PropertyIdentifiers.WINDOW_INTERVAL,
            WindowSamples = (uint)PropertyIdentifiers.WINDOW_SAMPLES,
        }

        /// <summary>
        /// These are literal numbers rather than casts of SolviNor.BACnetObjectMap values, so a
        /// change in that map does not reach them. BACnetObjectTypeEnum is a different type from
        /// BacnetObjTypes and BACnetPropertyEnum, so comparing across them needs casts to uint.
        /// </summary>
        public enum BACnetObjectTypeEnum : uint
        {
            OBJECT_ACCUMULATOR = 23,
            OBJECT_AVERAGING = 18,
            OBJECT_DEVICE = 8,
            OBJECT_EVENT_ENROLLMENT = 9,
            OBJECT_LOOP = 12,
            OBJECT_PULSE_CONVERTER = 24,
        }
    }

    /// <summary>
    /// Property identifiers (values of SolviNor.BACnetPropertyMap.PropertyIdentifiers).
    /// </summary>
    public static class SBacs
    {
        /// <summary>
        /// Six of these ten, time_delay_normal through value_set, name the same identifiers as
        /// BACnetPropertyEnum members; for example, (uint)value_set ==
        /// (uint)BACnetPropertyEnum.ValueSet. The two enum types cannot be compared without those
        /// casts. The four other members appear only here.
        /// </summary>
        public enum PropertyType : uint
        {
            cov_int_process_id = (uint)PropertyIdentifiers.COV_INT_PROCESS_ID,
            pcd_calendar_slave_references = (uint)PropertyIdentifiers.PCD_CALENDAR_SLAVE_REFERENCES,
            pcd_calendar_update_interval = (uint)PropertyIdentifiers.PCD_CALENDAR_UPDATE_INTERVAL,
            subordinate_list = (uint)PropertyIdentifiers.SUBORDINATE_LIST,
            time_delay_normal = (uint)PropertyIdentifiers.TIME_DELAY_NORMAL,
            update_time = (uint)PropertyIdentifiers.UPDATE_TIME,
            valid_samples = (uint)PropertyIdentifiers.VALID_SAMPLES,
            value_before_change = (uint)PropertyIdentifiers.VALUE_BEFORE_CHANGE,
            value_change_time = (uint)PropertyIdentifiers.VALUE_CHANGE_TIME,
            value_set = (uint)PropertyIdentifiers.VALUE_SET,
        }
    }

    /// <summary>
    /// Property identifiers (values of SolviNor.BACnetPropertyMap.PropertyIdentifiers).
    /// </summary>
    public static class EnumNetwork
    {
        /// <summary>
        /// integral_constant, integral_constant_units, limit_monitoring_interval, logging_object,
        /// loop_control_external and manipulated_variable_reference repeat BACnetPropertyEnum
        /// identifiers. The other six members appear only in this enum.
        /// </summary>
        public enum object_property : uint
        {
            communication_enabled = (uint)PropertyIdentifiers.COMMUNICATION_ENABLED,
            communication_status = (uint)PropertyIdentifiers.COMMUNICATION_STATUS,
            instance_of = (uint)PropertyIdentifiers.INSTANCE_OF,
            integral_constant = (uint)PropertyIdentifiers.INTEGRAL_CONSTANT,
            integral_constant_units = (uint)PropertyIdentifiers.INTEGRAL_CONSTANT_UNITS,
            limit_monitoring_interval = (uint)PropertyIdentifiers.LIMIT_MONITORING_INTERVAL,
            list_of_group_members = (uint)PropertyIdentifiers.LIST_OF_GROUP_MEMBERS,
            list_of_object_property_references = (uint)PropertyIdentifiers.LIST_OF_OBJECT_PROPERTY_REFERENCES,
            logging_object = (uint)PropertyIdentifiers.LOGGING_OBJECT,
            loop_control_external = (uint)PropertyIdentifiers.LOOP_CONTROL_EXTERNAL,
            manipulated_variable_reference = (uint)PropertyIdentifiers.MANIPULATED_VARIABLE_REFERENCE,
            pcd_unacked_events_counter = (uint)PropertyIdentifiers.PCD_UNACKED_EVENTS_COUNTER,
        }
    }

    /// <summary>
    /// Property identifiers (values of SolviNor.BACnetPropertyMap.PropertyIdentifiers).
    /// </summary>
    public static class BacProp
    {
        /// <summary>
        /// These are plain uint constants rather than enum members, so they fit where a uint is
        /// expected, including case labels, without a cast. A const is copied into each caller when
        /// that caller is compiled, so a changed identifier value reaches a caller only once the
        /// caller is rebuilt. EVENT_ALGORITHM_INHIBIT_REF, MINIMUM_VALUE, OBJECT_PROPERTY_REFERENCE
        /// and OUTPUT_UNITS equal the same identifiers in BACnetPropertyEnum.
        /// </summary>
        public const uint EVENT_ALGORITHM_INHIBIT_REF = (uint)PropertyIdentifiers.EVENT_ALGORITHM_INHIBIT_REF;
        public const uint MINIMUM_VALUE = (uint)PropertyIdentifiers.MINIMUM_VALUE;
        /// <summary>
        /// NODE_SUBTYPE and NODE_TYPE have no counterpart elsewhere in this file.
        /// </summary>
        public const uint NODE_SUBTYPE = (uint)PropertyIdentifiers.NODE_SUBTYPE;
        public const uint NODE_TYPE = (uint)PropertyIdentifiers.NODE_TYPE;
        public const uint OBJECT_PROPERTY_REFERENCE = (uint)PropertyIdentifiers.OBJECT_PROPERTY_REFERENCE;
        public const uint OUTPUT_UNITS = (uint)PropertyIdentifiers.OUTPUT_UNITS;
    }

    /// <summary>
    /// Property identifiers (values of SolviNor.BACnetPropertyMap.PropertyIdentifiers).
    /// </summary>
    public static class BacnetPropertyIdentifier
    {
        /// <summary>
        /// The name adds a DEVICE_ prefix that the identifier lacks; the value is still that of
        /// UNSOLICITED_COV_ENABLED.
        /// </summary>
        public const uint DEVICE_UNSOLICITED_COV_ENABLED = (uint)PropertyIdentifiers.UNSOLICITED_COV_ENABLED;
        public const uint PROP_STRUCTURED_OBJECT_LIST = (uint)PropertyIdentifiers.STRUCTURED_OBJECT_LIST;
        public const uint PROP_SYSTEM_STATUS = (uint)PropertyIdentifiers.SYSTEM_STATUS;
        /// <summary>
        /// PROP_TIME_DELAY and PROP_UNITS equal (uint)BACnetPropertyEnum.TimeDelay and
        /// (uint)BACnetPropertyEnum.Units. The other PROP_ constants appear only here.
        /// </summary>
        public const uint PROP_TIME_DELAY = (uint)PropertyIdentifiers.TIME_DELAY;
        public const uint PROP_TIME_OF_ACTIVE_TIME_RESET = (uint)PropertyIdentifiers.TIME_OF_ACTIVE_TIME_RESET;
        public const uint PROP_TIME_OF_DEVICE_RESTART = (uint)PropertyIdentifiers.TIME_OF_DEVICE_RESTART;
        public const uint PROP_TIME_OF_STATE_COUNT_RESET = (uint)PropertyIdentifiers.TIME_OF_STATE_COUNT_RESET;
        public const uint PROP_TIME_SYNCHRONIZATION_INTERVAL = (uint)PropertyIdentifiers.TIME_SYNCHRONIZATION_INTERVAL;
        public const uint PROP_TIME_SYNCHRONIZATION_RECIPIENTS = (uint)PropertyIdentifiers.TIME_SYNCHRONIZATION_RECIPIENTS;
        public const uint PROP_UNITS = (uint)PropertyIdentifiers.UNITS;
    }

    /// <summary>
    /// Object types (values of SolviNor.BACnetObjectMap).
    /// </summary>
    public enum BacnetObjTypes : uint
    {
        /// <summary>
        /// This is a literal like the numbers of BACnetObjectTypeEnum, but in its own top-level
        /// enum, so OT_CALENDAR compares with those members only after casting both to uint.
        /// </summary>
        OT_CALENDAR = 6,
    }
}
