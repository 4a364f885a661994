/*
 * Turns a property identifier into a new BaseProperty subclass bound to a given parent object,
 * with one switch case per supported identifier. The string overload first resolves a long
 * property name to its identifier through BACnetPropertyMap.LongName2Id and then uses the numeric
 * switch, so both paths share the same set of supported properties. An identifier without a case,
 * or a name missing from the map, raises BaCnetPropertyException instead of returning null. Each
 * call constructs a fresh instance; nothing is cached between calls.
 */
using System;
using DalmeVio.BACnetObjects;
using SolviNor;

namespace DalmeVio.BACnetProperties._utils
{
    /// <summary>
    /// Holds no state, so both overloads can be called without setup; the only shared data is the
    /// static name map that the string overload reads.
    /// </summary>
    public static class PropertyFactory
    {
        /// <summary>
        /// The result depends only on id. Parent is handed to the new object's constructor and, on
        /// failure, read for its ShortName in the exception message, so parent must be non-null on
        /// that path. Example: the PRESENT_VALUE identifier returns a new present_value bound to
        /// parent.
        /// </summary>
        public static BaseProperty CreateProperty(uint id, BaseObject parent)
        {
            // The switch is over uint, so each enumeration member is cast to uint for its case
            // label. Two members with the same underlying value would be duplicate labels and stop
            // the build, which keeps the mapping one-to-one.
            switch (id)
            {
                // The cases are not in numeric order, and the order has no effect: only the
                // matching label runs and every branch returns at once.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACKED_TRANSITIONS:
                    return new acked_transitions(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACK_REQUIRED:
                    return new ack_required(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACTION:
                    return new action(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACTION_TEXT:
                    return new action_text(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACTIVE_TEXT:
                    return new active_text(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACTIVE_VT_SESSIONS:
                    return new active_vt_sessions(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ALARM_VALUE:
                    return new alarm_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ALARM_VALUES:
                    return new alarm_values(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ALL_WRITES_SUCCESSFUL:
                    return new all_writes_successful(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.APDU_SEGMENT_TIMEOUT:
                    return new apdu_segment_timeout(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.APDU_TIMEOUT:
                    return new apdu_timeout(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.APPLICATION_SOFTWARE_VERSION:
                    return new application_software_version(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.BIAS:
                    return new bias(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CHANGE_OF_STATE_COUNT:
                    return new change_of_state_count(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CHANGE_OF_STATE_TIME:
                    return new change_of_state_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NOTIFICATION_CLASS:
                    return new notification_class(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CONTROLLED_VARIABLE_REFERENCE:
                    return new controlled_variable_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CONTROLLED_VARIABLE_UNITS:
                    return new controlled_variable_units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CONTROLLED_VARIABLE_VALUE:
                    return new controlled_variable_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COV_INCREMENT:
                    return new cov_increment(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DATE_LIST:
                    return new date_list(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DAYLIGHT_SAVINGS_STATUS:
                    return new daylight_savings_status(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DEADBAND:
                    return new deadband(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DERIVATIVE_CONSTANT:
                    return new derivative_constant(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DERIVATIVE_CONSTANT_UNITS:
                    return new derivative_constant_units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DESCRIPTION:
                    return new description(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DESCRIPTION_OF_HALT:
                    return new description_of_halt(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DEVICE_ADDRESS_BINDING:
                    return new device_address_binding(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DEVICE_TYPE:
                    return new device_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EFFECTIVE_PERIOD:
                    return new effective_period(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ELAPSED_ACTIVE_TIME:
                    return new elapsed_active_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ERROR_LIMIT:
                    return new error_limit(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_ENABLE:
                    return new event_enable(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_STATE:
                    return new event_state(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_TYPE:
                    return new event_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EXCEPTION_SCHEDULE:
                    return new exception_schedule(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.FAULT_VALUES:
                    return new fault_values(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.FEEDBACK_VALUE:
                    return new feedback_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.FIRMWARE_REVISION:
                    return new firmware_revision(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.HIGH_LIMIT:
                    return new high_limit(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INACTIVE_TEXT:
                    return new inactive_text(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.IN_PROCESS:
                    return new in_process(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INSTANCE_OF:
                    return new instance_of(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INTEGRAL_CONSTANT:
                    return new integral_constant(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INTEGRAL_CONSTANT_UNITS:
                    return new integral_constant_units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LIMIT_ENABLE:
                    return new limit_enable(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LIST_OF_GROUP_MEMBERS:
                    return new list_of_group_members(parent);
                // This label wraps its colon onto the next line but is an ordinary single case.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LIST_OF_OBJECT_PROPERTY_REFERENCES
                    :
                    return new list_of_object_property_references(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOCAL_DATE:
                    return new local_date(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOCAL_TIME:
                    return new local_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOCATION:
                    return new location(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOW_LIMIT:
                    return new low_limit(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MANIPULATED_VARIABLE_REFERENCE:
                    return new manipulated_variable_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAXIMUM_OUTPUT:
                    return new maximum_output(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAX_APDU_LENGTH_ACCEPTED:
                    return new max_apdu_length_accepted(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAX_INFO_FRAMES:
                    return new max_info_frames(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAX_MASTER:
                    return new max_master(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAX_PRES_VALUE:
                    return new max_pres_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MINIMUM_OFF_TIME:
                    return new minimum_off_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MINIMUM_ON_TIME:
                    return new minimum_on_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MINIMUM_OUTPUT:
                    return new minimum_output(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MIN_PRES_VALUE:
                    return new min_pres_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MODEL_NAME:
                    return new model_name(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NOTIFY_TYPE:
                    return new notify_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NUMBER_OF_APDU_RETRIES:
                    return new number_of_apdu_retries(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NUMBER_OF_STATES:
                    return new number_of_states(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OBJECT_IDENTIFIER:
                    return new object_identifier(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OBJECT_LIST:
                    return new object_list(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OBJECT_NAME:
                    return new object_name(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OBJECT_PROPERTY_REFERENCE:
                    return new object_property_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OBJECT_TYPE:
                    return new object_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OUT_OF_SERVICE:
                    return new out_of_service(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OUTPUT_UNITS:
                    return new output_units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_PARAMETERS:
                    return new event_parameters(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.POLARITY:
                    return new polarity(parent);
                // present_value, shown in this document, passes PRESENT_VALUE and the long name
                // present-value to its BaseProperty constructor itself. The factory does not pass
                // id on, so each class must set the identifier that matches the case that creates
                // it.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PRESENT_VALUE:
                    return new present_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PRIORITY:
                    return new priority(parent);
                // BACnetBntProperty stores every priority-array-N entry with this same Id and the
                // slot in Instance, so the id alone does not tell the factory which slot an entry
                // came from.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PRIORITY_ARRAY:
                    return new priority_array(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PRIORITY_FOR_WRITING:
                    return new priority_for_writing(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROGRAM_CHANGE:
                    return new program_change(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROGRAM_LOCATION:
                    return new program_location(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROGRAM_STATE:
                    return new program_state(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROPORTIONAL_CONSTANT:
                    return new proportional_constant(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROPORTIONAL_CONSTANT_UNITS:
                    return new proportional_constant_units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROTOCOL_OBJECT_TYPES_SUPPORTED:
                    return new protocol_object_types_supported(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROTOCOL_SERVICES_SUPPORTED:
                    return new protocol_services_supported(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROTOCOL_VERSION:
                    return new protocol_version(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.REASON_FOR_HALT:
                    return new reason_for_halt(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RECIPIENT_LIST:
                    return new recipient_list(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RELIABILITY:
                    return new reliability(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RELINQUISH_DEFAULT:
                    return new relinquish_default(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RESOLUTION:
                    return new resolution(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SEGMENTATION_SUPPORTED:
                    return new segmentation_supported(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SETPOINT:
                    return new setpoint(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SETPOINT_REFERENCE:
                    return new setpoint_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STATE_TEXT:
                    return new state_text(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STATUS_FLAGS:
                    return new status_flags(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SYSTEM_STATUS:
                    return new system_status(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_DELAY:
                    return new time_delay(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_OF_ACTIVE_TIME_RESET:
                    return new time_of_active_time_reset(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_OF_STATE_COUNT_RESET:
                    return new time_of_state_count_reset(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_SYNCHRONIZATION_RECIPIENTS:
                    return new time_synchronization_recipients(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UNITS:
                    return new units(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UPDATE_INTERVAL:
                    return new update_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UTC_OFFSET:
                    return new utc_offset(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VENDOR_IDENTIFIER:
                    return new vendor_identifier(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VENDOR_NAME:
                    return new vendor_name(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VT_CLASSES_SUPPORTED:
                    return new vt_classes_supported(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.WEEKLY_SCHEDULE:
                    return new weekly_schedule(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ATTEMPTED_SAMPLES:
                    return new attempted_samples(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.AVERAGE_VALUE:
                    return new average_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.BUFFER_SIZE:
                    return new buffer_size(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CLIENT_COV_INCREMENT:
                    return new client_cov_increment(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COV_RESUBSCRIPTION_INTERVAL:
                    return new cov_resubscription_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_TIME_STAMPS:
                    return new event_time_stamps(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOG_BUFFER:
                    return new log_buffer(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOG_DEVICE_OBJECT_PROPERTY:
                    return new log_device_object_property(parent);
                // BACnetBntProperty stores log-enable entries under the name enable, so their Id
                // is the one LongName2Id holds for enable.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ENABLE:
                    return new enable(parent);
                // Unlike its neighbours, the INTERVAL identifier creates a class named
                // log_interval rather than a class named after the identifier.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INTERVAL:
                    return new log_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAXIMUM_VALUE:
                    return new maximum_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MINIMUM_VALUE:
                    return new minimum_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NOTIFICATION_THRESHOLD:
                    return new notification_threshold(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROTOCOL_REVISION:
                    return new protocol_revision(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RECORDS_SINCE_NOTIFICATION:
                    return new records_since_notification(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RECORD_COUNT:
                    return new record_count(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.START_TIME:
                    return new start_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STOP_TIME:
                    return new stop_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STOP_WHEN_FULL:
                    return new stop_when_full(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TOTAL_RECORD_COUNT:
                    return new total_record_count(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VALID_SAMPLES:
                    return new valid_samples(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.WINDOW_INTERVAL:
                    return new window_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.WINDOW_SAMPLES:
                    return new window_samples(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAXIMUM_VALUE_TIMESTAMP:
                    return new maximum_value_timestamp(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MINIMUM_VALUE_TIMESTAMP:
                    return new minimum_value_timestamp(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VARIANCE_VALUE:
                    return new variance_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ACTIVE_COV_SUBSCRIPTIONS:
                    return new active_cov_subscriptions(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.BACKUP_FAILURE_TIMEOUT:
                    return new backup_failure_timeout(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.CONFIGURATION_FILES:
                    return new configuration_files(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DATABASE_REVISION:
                    return new database_revision(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LAST_RESTORE_TIME:
                    return new last_restore_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MAX_SEGMENTS_ACCEPTED:
                    return new max_segments_accepted(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PROFILE_NAME:
                    return new profile_name(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.AUTO_SLAVE_DISCOVERY:
                    return new auto_slave_discovery(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.MANUAL_SLAVE_ADDRESS_BINDING:
                    return new manual_slave_address_binding(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SLAVE_ADDRESS_BINDING:
                    return new slave_address_binding(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SLAVE_PROXY_ENABLE:
                    return new slave_proxy_enable(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LAST_NOTIFY_RECORD:
                    return new last_notify_record(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SCHEDULE_DEFAULT:
                    return new schedule_default(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ADJUST_VALUE:
                    return new adjust_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COUNT:
                    return new count(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COUNT_BEFORE_CHANGE:
                    return new count_before_change(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COUNT_CHANGE_TIME:
                    return new count_change_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COV_PERIOD:
                    return new cov_period(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INPUT_REFERENCE:
                    return new input_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LIMIT_MONITORING_INTERVAL:
                    return new limit_monitoring_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOGGING_OBJECT:
                    return new logging_object(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PRESCALE:
                    return new prescale(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PULSE_RATE:
                    return new pulse_rate(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SCALE:
                    return new scale(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SCALE_FACTOR:
                    return new scale_factor(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UPDATE_TIME:
                    return new update_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VALUE_BEFORE_CHANGE:
                    return new value_before_change(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VALUE_SET:
                    return new value_set(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.VALUE_CHANGE_TIME:
                    return new value_change_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.ALIGN_INTERVALS:
                    return new align_intervals(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.INTERVAL_OFFSET:
                    return new interval_offset(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LAST_RESTART_REASON:
                    return new last_restart_reason(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOGGING_TYPE:
                    return new logging_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RESTART_NOTIFICATION_RECIPIENTS:
                    return new restart_notification_recipients(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_OF_DEVICE_RESTART:
                    return new time_of_device_restart(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_SYNCHRONIZATION_INTERVAL:
                    return new time_synchronization_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TRIGGER:
                    return new trigger(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UTC_TIME_SYNCHRONIZATION_RECIPIENTS:
                    return new utc_time_synchronization_recipients(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NODE_SUBTYPE:
                    return new node_subtype(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.NODE_TYPE:
                    return new node_type(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STRUCTURED_OBJECT_LIST:
                    return new structured_object_list(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SUBORDINATE_ANNOTATIONS:
                    return new subordinate_annotations(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.SUBORDINATE_LIST:
                    return new subordinate_list(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.BACKUP_AND_RESTORE_STATE:
                    return new backup_and_restore_state(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.BACKUP_PREPARATION_TIME:
                    return new backup_preparation_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RESTORE_COMPLETION_TIME:
                    return new restore_completion_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RESTORE_PREPARATION_TIME:
                    return new restore_preparation_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_MESSAGE_TEXTS:
                    return new event_message_texts(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_MESSAGE_TEXTS_CONFIG:
                    return new event_message_texts_config(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_DETECTION_ENABLE:
                    return new event_detection_enable(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_ALGORITHM_INHIBIT:
                    return new event_algorithm_inhibit(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.EVENT_ALGORITHM_INHIBIT_REF:
                    return new event_algorithm_inhibit_ref(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.TIME_DELAY_NORMAL:
                    return new time_delay_normal(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.RELIABILITY_EVALUATION_INHIBIT:
                    return new reliability_evaluation_inhibit(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.FAULT_PARAMETERS:
                    return new fault_parameters(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.FAULT_TYPE:
                    return new fault_type(parent);

                // These PCD_ identifiers and the ones after them come from the same
                // PropertyIdentifiers enumeration and are created the same way. As with every
                // case, the string overload reaches them only if LongName2Id maps a name to their
                // value.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_PULSE_COUNT:
                    return new pcd_pulse_count(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_SCHED_NEXT_VALUE:
                    return new pcd_sched_next_value(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_SCHED_NEXT_TIME:
                    return new pcd_sched_next_time(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_COMMUNICATION_DISABLE:
                    return new pcd_communication_disable(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_COMMUNICATION_STATUS:
                    return new pcd_communication_status(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_INPUT_REFERENCE:
                    return new pcd_input_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_DATA_REFERENCE:
                    return new pcd_data_reference(parent);
                // COMMUNICATION_ENABLED and COMMUNICATION_STATUS are separate identifiers from
                // PCD_COMMUNICATION_DISABLE and PCD_COMMUNICATION_STATUS above, and each has its
                // own class.
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COMMUNICATION_ENABLED:
                    return new communication_enabled(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COMMUNICATION_STATUS:
                    return new communication_status(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.DEFAULT_LOG_BUFFER:
                    return new default_log_buffer(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.COV_INT_PROCESS_ID:
                    return new cov_int_process_id(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PASSWORD_RD_DCC:
                    return new password_rd_dcc(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.UNSOLICITED_COV_ENABLED:
                    return new unsolicited_cov_enabled(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.HDLOG_ENTRY:
                    return new hdlog_entry(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.OUTPUT_PLC_LOOP:
                    return new output_plc_loop(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.LOOP_CONTROL_EXTERNAL:
                    return new loop_control_external(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.STATIC_ADDRESS:
                    return new static_address(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_OBJECT_UID:
                    return new pcd_object_uid(parent);
                    
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_ALARM_STATUS:
                    return new pcd_alarm_status(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_HIGHEST_ACTIVE_PRIORITY:
                    return new pcd_highest_active_priority(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_CALENDAR_UPDATE_INTERVAL:
                    return new pcd_calendar_update_interval(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_CALENDAR_MASTER_REFERENCE:
                    return new pcd_calendar_master_reference(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_CALENDAR_SLAVE_REFERENCES:
                    return new pcd_calendar_slave_references(parent);

                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_ACTIVE_EVENTS_COUNTER:
                    return new pcd_active_events_counter(parent);
                case (uint) BACnetPropertyMap.PropertyIdentifiers.PCD_UNACKED_EVENTS_COUNTER:
                    return new pcd_unacked_events_counter(parent);
                // Reached for any id without a case, including values with no enumeration member
                // at all; the message carries the numeric id and the parent's ShortName.
                default:
                    throw new BaCnetPropertyException(String.Format("Property {0} in {1} not yet implemented", id,
                                                                    parent.ShortName));
            }
        }

        public static BaseProperty CreateProperty(string name, BaseObject parent)
        {
            uint id;
            // TryGetValue turns a missing name into BaCnetPropertyException here, instead of the
            // KeyNotFoundException that the dictionary indexer would raise.
            if(!BACnetPropertyMap.LongName2Id.TryGetValue(name, out id)) {
                throw new BaCnetPropertyException(String.Format("Property {0} in {1} not yet implemented", name,
                    parent.ShortName));
            }

            // A name can be in the map yet have no case above, so this call can still throw from
            // the default branch.
            return CreateProperty(id, parent);
        }
    }
}
