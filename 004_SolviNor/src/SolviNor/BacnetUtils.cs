namespace SolviNor {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Two-way map between numeric data-type tags and TagType values. Both dictionaries are built
    /// once by the static constructor.
    /// </summary>
    public static class BACnetTypeMap {
        public static Dictionary<uint, TagType> Type2Tag { get; private set; }
        public static Dictionary<TagType, uint> Tag2type { get; private set; }

        /// <summary>
        /// Any exception here becomes a TypeInitializationException, and the class stays unusable
        /// for the rest of the process.
        /// </summary>
        static BACnetTypeMap() {
            // Each key is 16 times its position in the list, so the tag number sits in the upper
            // four bits of a byte. For example, 112 = 7 * 16 maps to Tcharstring. Keep new entries
            // on that step unless the readers of this map expect otherwise.
            Type2Tag = new Dictionary<uint, TagType>() {
                {  0u, TagType.Tnull },
                { 16u, TagType.Tboolean },
                { 32u, TagType.Tunsigned },
                { 48u, TagType.Tsigned },
                { 64u, TagType.Treal },
                { 80u, TagType.Tdouble },
                { 96u, TagType.Toctetstring },
                {112u, TagType.Tcharstring },
                {128u, TagType.Tbitstring },
                {144u, TagType.Tenumerated },
                {160u, TagType.Tdate },
                {176u, TagType.Ttime },
                {192u, TagType.Tobjectidentifier }
            };

            // The reverse map requires every TagType to appear only once above. ToDictionary
            // throws ArgumentException on a duplicate value, which would fail the whole static
            // constructor.
            Tag2type = Type2Tag.ToDictionary(x => x.Value, x => x.Key);
        }
    }

    /// <summary>
    /// Property identifier to long name, plus the reverse. Identifiers at 65512 and above are
    /// product-specific entries outside the standard list. Their names mix hyphens and underscores,
    /// and callers must match them exactly as written.
    /// </summary>
    public static class BACnetPropertyMap {
        public static Dictionary<uint, string> Id2LongName { get; private set; }
        public static Dictionary<string, uint> LongName2Id { get; private set; }

        /// <summary>
        /// Builds both maps. The long-name table must be filled before the reverse map is built
        /// from it.
        /// </summary>
        static BACnetPropertyMap() {
            // Gaps are intentional: identifiers such as 18, 51 or 55 have no entry, and lookups of
            // them fall back to the number itself. Every long name must be unique, or the reverse
            // map built below fails.
            Id2LongName = new Dictionary<uint, string> {
                {     0, "acked-transitions" },
                {     1, "ack-required" },
                {     2, "action" },
                {     3, "action-text" },
                {     4, "active-text" },
                {     5, "active-vt-sessions" },
                {     6, "alarm-value" },
                {     7, "alarm-values" },
                {     8, "all" },
                {     9, "all-writes-successful" },
                {    10, "apdu-segment-timeout" },
                {    11, "apdu-timeout" },
                {    12, "application-software-version" },
                {    13, "archive" },
                {    14, "bias" },
                {    15, "change-of-state-count" },
                {    16, "change-of-state-time" },
                {    17, "notification-class" },
                {    19, "controlled-variable-reference" },
                {    20, "controlled-variable-units" },
                {    21, "controlled-variable-value" },
                {    22, "cov-increment" },
                {    23, "date-list" },
                {    24, "daylight-savings-status" },
                {    25, "deadband" },
                {    26, "derivative-constant" },
                {    27, "derivative-constant-units" },
                {    28, "description" },
                {    29, "description-of-halt" },
                {    30, "device-address-binding" },
                {    31, "device-type" },
                {    32, "effective-period" },
                {    33, "elapsed-active-time" },
                {    34, "error-limit" },
                {    35, "event-enable" },
                {    36, "event-state" },
                {    37, "event-type" },
                {    38, "exception-schedule" },
                {    39, "fault-values" },
                {    40, "feedback-value" },
                {    41, "file-access-method" },
                {    42, "file-size" },
                {    43, "file-type" },
                {    44, "firmware-revision" },
                {    45, "high-limit" },
                {    46, "inactive-text" },
                {    47, "in-process" },
                {    48, "instance-of" },
                {    49, "integral-constant" },
                {    50, "integral-constant-units" },
                {    52, "limit-enable" },
                {    53, "list-of-group-members" },
                {    54, "list-of-object-property-references" },
                {    56, "local-date" },
                {    57, "local-time" },
                {    58, "location" },
                {    59, "low-limit" },
                {    60, "manipulated-variable-reference" },
                {    61, "maximum-output" },
                {    62, "max-apdu-length-accepted" },
                {    63, "max-info-frames" },
                {    64, "max-master" },
                {    65, "max-pres-value" },
                {    66, "minimum-off-time" },
                {    67, "minimum-on-time" },
                {    68, "minimum-output" },
                {    69, "min-pres-value" },
                {    70, "model-name" },
                {    71, "modification-date" },
                {    72, "notify-type" },
                {    73, "number-of-apdu-retries" },
                {    74, "number-of-states" },
                {    75, "object-identifier" },
                {    76, "object-list" },
                {    77, "object-name" },
                {    78, "object-property-reference" },
                {    79, "object-type" },
                {    80, "optional" },
                {    81, "out-of-service" },
                {    82, "output-units" },
                {    83, "event-parameters" },
                {    84, "polarity" },
                {    85, "present-value" },
                {    86, "priority" },
                {    87, "priority-array" },
                {    88, "priority-for-writing" },
                {    89, "process-identifier" },
                {    90, "program-change" },
                {    91, "program-location" },
                {    92, "program-state" },
                {    93, "proportional-constant" },
                {    94, "proportional-constant-units" },
                {    96, "protocol-object-types-supported" },
                {    97, "protocol-services-supported" },
                {    98, "protocol-version" },
                {    99, "read-only" },
                {   100, "reason-for-halt" },
                {   102, "recipient-list" },
                {   103, "reliability" },
                {   104, "relinquish-default" },
                {   105, "required" },
                {   106, "resolution" },
                {   107, "segmentation-supported" },
                {   108, "setpoint" },
                {   109, "setpoint-reference" },
                {   110, "state-text" },
                {   111, "status-flags" },
                {   112, "system-status" },
                {   113, "time-delay" },
                {   114, "time-of-active-time-reset" },
                {   115, "time-of-state-count-reset" },
                {   116, "time-synchronization-recipients" },
                {   117, "units" },
                {   118, "update-interval" },
                {   119, "utc-offset" },
                {   120, "vendor-identifier" },
                {   121, "vendor-name" },
                {   122, "vt-classes-supported" },
                {   123, "weekly-schedule" },
                {   124, "attempted-samples" },
                {   125, "average-value" },
                {   126, "buffer-size" },
                {   127, "client-cov-increment" },
                {   128, "cov-resubscription-interval" },
                {   130, "event-time-stamps" },
                {   131, "log-buffer" },
                {   132, "log-device-object-property" },
                {   133, "enable" },
                {   134, "log-interval" },
                {   135, "maximum-value" },
                {   136, "minimum-value" },
                {   137, "notification-threshold" },
                {   139, "protocol-revision" },
                {   140, "records-since-notification" },
                {   141, "record-count" },
                {   142, "start-time" },
                {   143, "stop-time" },
                {   144, "stop-when-full" },
                {   145, "total-record-count" },
                {   146, "valid-samples" },
                {   147, "window-interval" },
                {   148, "window-samples" },
                {   149, "maximum-value-timestamp" },
                {   150, "minimum-value-timestamp" },
                {   151, "variance-value" },
                {   152, "active-cov-subscriptions" },
                {   153, "backup-failure-timeout" },
                {   154, "configuration-files" },
                {   155, "database-revision" },
                {   156, "direct-reading" },
                {   157, "last-restore-time" },
                {   158, "maintenance-required" },
                {   159, "member-of" },
                {   160, "mode" },
                {   161, "operation-expected" },
                {   162, "setting" },
                {   163, "silenced" },
                {   164, "tracking-value" },
                {   165, "zone-members" },
                {   166, "life-safety-alarm-values" },
                {   167, "max-segments-accepted" },
                {   168, "profile-name" },
                {   169, "auto-slave-discovery" },
                {   170, "manual-slave-address-binding" },
                {   171, "slave-address-binding" },
                {   172, "slave-proxy-enable" },
                {   173, "last-notify-record" },
                {   174, "schedule-default" },
                {   175, "accepted-modes" },
                {   176, "adjust-value" },
                {   177, "count" },
                {   178, "count-before-change" },
                {   179, "count-change-time" },
                {   180, "cov-period" },
                {   181, "input-reference" },
                {   182, "limit-monitoring-interval" },
                {   183, "logging-object" },
                {   184, "logging-record" },
                {   185, "prescale" },
                {   186, "pulse-rate" },
                {   187, "scale" },
                {   188, "scale-factor" },
                {   189, "update-time" },
                {   190, "value-before-change" },
                {   191, "value-set" },
                {   192, "value-change-time" },
                {   193, "align-intervals" },
                {   195, "interval-offset" },
                {   196, "last-restart-reason" },
                {   197, "logging-type" },
                {   202, "restart-notification-recipients" },
                {   203, "time-of-device-restart" },
                {   204, "time-synchronization-interval" },
                {   205, "trigger" },
                {   206, "utc-time-synchronization-recipients" },
                {   207, "node-subtype" },
                {   208, "node-type" },
                {   209, "structured-object-list" },
                {   210, "subordinate-annotations" },
                {   211, "subordinate-list" },
                {   212, "actual-shed-level" },
                {   213, "duty-window" },
                {   214, "expected-shed-level" },
                {   215, "full-duty-baseline" },
                {   218, "requested-shed-level" },
                {   219, "shed-duration" },
                {   220, "shed-level-descriptions" },
                {   221, "shed-levels" },
                {   222, "state-description" },
                {   226, "door-alarm-state" },
                {   227, "door-extended-pulse-time" },
                {   228, "door-members" },
                {   229, "door-open-too-long-time" },
                {   230, "door-pulse-time" },
                {   231, "door-status" },
                {   232, "door-unlock-delay-time" },
                {   233, "lock-status" },
                {   234, "masked-alarm-values" },
                {   235, "secured-status" },
                {   244, "absentee-limit" },
                {   245, "access-alarm-events" },
                {   246, "access-doors" },
                {   247, "access-event" },
                {   248, "access-event-authentication-factor" },
                {   249, "access-event-credential" },
                {   250, "access-event-time" },
                {   251, "access-transaction-events" },
                {   252, "accompaniment" },
                {   253, "accompaniment-time" },
                {   254, "activation-time" },
                {   255, "active-authentication-policy" },
                {   256, "assigned-access-rights" },
                {   257, "authentication-factors" },
                {   258, "authentication-policy-list" },
                {   259, "authentication-policy-names" },
                {   260, "authentication-status" },
                {   261, "authorization-mode" },
                {   262, "belongs-to" },
                {   263, "credential-disable" },
                {   264, "credential-status" },
                {   265, "credentials" },
                {   266, "credentials-in-zone" },
                {   267, "days-remaining" },
                {   268, "entry-points" },
                {   269, "exit-points" },
                {   270, "expiry-time" },
                {   271, "extended-time-enable" },
                {   272, "failed-attempt-events" },
                {   273, "failed-attempts" },
                {   274, "failed-attempts-time" },
                {   275, "last-access-event" },
                {   276, "last-access-point" },
                {   277, "last-credential-added" },
                {   278, "last-credential-added-time" },
                {   279, "last-credential-removed" },
                {   280, "last-credential-removed-time" },
                {   281, "last-use-time" },
                {   282, "lockout" },
                {   283, "lockout-relinquish-time" },
                {   284, "master-exemption" },
                {   285, "max-failed-attempts" },
                {   286, "members" },
                {   287, "muster-point" },
                {   288, "negative-access-rules" },
                {   289, "number-of-authentication-policies" },
                {   290, "occupancy-count" },
                {   291, "occupancy-count-adjust" },
                {   292, "occupancy-count-enable" },
                {   293, "occupancy-exemption" },
                {   294, "occupancy-lower-limit" },
                {   295, "occupancy-lower-limit-enforced" },
                {   296, "occupancy-state" },
                {   297, "occupancy-upper-limit" },
                {   298, "occupancy-upper-limit-enforced" },
                {   299, "passback-exemption" },
                {   300, "passback-mode" },
                {   301, "passback-timeout" },
                {   302, "positive-access-rules" },
                {   303, "reason-for-disable" },
                {   304, "supported-formats" },
                {   305, "supported-format-classes" },
                {   306, "threat-authority" },
                {   307, "threat-level" },
                {   308, "trace-flag" },
                {   309, "transaction-notification-class" },
                {   310, "user-external-identifier" },
                {   311, "user-information-reference" },
                {   317, "user-name" },
                {   318, "user-type" },
                {   319, "uses-remaining" },
                {   320, "zone-from" },
                {   321, "zone-to" },
                {   322, "access-event-tag" },
                {   323, "global-identifier" },
                {   326, "verification-time" },
                {   327, "base-device-security-policy" },
                {   328, "distribution-key-revision" },
                {   329, "do-not-hide" },
                {   330, "key-sets" },
                {   331, "last-key-server" },
                {   332, "network-access-security-policies" },
                {   333, "packet-reorder-time" },
                {   334, "security-pdu-timeout" },
                {   335, "security-time-window" },
                {   336, "supported-security-algorithms" },
                {   337, "update-key-set-timeout" },
                {   338, "backup-and-restore-state" },
                {   339, "backup-preparation-time" },
                {   340, "restore-completion-time" },
                {   341, "restore-preparation-time" },
                {   342, "bit-mask" },
                {   343, "bit-text" },
                {   344, "is-utc" },
                {   345, "group-members" },
                {   346, "group-member-names" },
                {   347, "member-status-flags" },
                {   348, "requested-update-interval" },
                {   349, "covu-period" },
                {   350, "covu-recipients" },
                {   351, "event-message-texts" },
                {   352, "event-message-texts-config" },
                {   353, "event-detection-enable" },
                {   354, "event-algorithm-inhibit" },
                {   355, "event-algorithm-inhibit-ref" },
                {   356, "time-delay-normal" },
                {   357, "reliability-evaluation-inhibit" },
                {   358, "fault-parameters" },
                {   359, "fault-type" },
                {   360, "local-forwarding-only" },
                {   361, "process-identifier-filter" },
                {   362, "subscribed-recipients" },
                {   363, "port-filter" },
                {   364, "authorization-exemptions" },
                {   365, "allow-group-delay-inhibit" },
                {   366, "channel-number" },
                {   367, "control-groups" },
                {   368, "execution-delay" },
                {   369, "last-priority" },
                {   370, "write-status" },
                {   371, "property-list" },
                {   372, "serial-number" },
                {   373, "blink-warn-enable" },
                {   374, "default-fade-time" },
                {   375, "default-ramp-rate" },
                {   376, "default-step-increment" },
                {   377, "egress-time" },
                {   378, "in-progress" },
                {   379, "instantaneous-power" },
                {   380, "lighting-command" },
                {   381, "lighting-command-default-priority" },
                {   382, "max-actual-value" },
                {   383, "min-actual-value" },
                {   384, "power" },
                {   385, "transition" },
                {   386, "egress-active" },
                { 65512, "pcd_pulse_count" },
                { 65513, "pcd_sched_next_value" },
                { 65514, "pcd_sched_next_time" },
                { 65515, "pcd_communication_disable" },
                { 65516, "pcd_communication_status" },
                { 65517, "pcd-input-reference" },
                { 65518, "enabled-alternate-recipient-list" },
                { 65519, "alternate-notification-class" },
                { 65520, "hdlog_name" },
                { 65521, "hdlog_format" },
                { 65522, "hdlog_unit" },
                { 65523, "hdlog_colour" },
                { 65524, "hdlog_ymin" },
                { 65525, "hdlog_ymax" },
                { 65526, "hd_log_buffer" },
                { 65527, "pcd_data_reference" },
                { 65528, "communication_enabled" },
                { 65529, "communication_status" },
                { 65530, "default_log_buffer" },
                { 65531, "cov_int_process_id" },
                { 65532, "password_rd_dcc" },
                { 65533, "unsolicited_cov_enabled" },
                { 65534, "time_zone" },
                { 65535, "time_sync_mode" },
                { 65536, "event_message_text" },
                { 65537, "hdlog_entry" },
                { 65538, "hdlog_entry_list" },
                { 65539, "output-plc-loop" },
                { 65540, "loop-control-external" },
                { 65541, "static_address" },
                { 65555, "pcd_object_uid" },
                { 65556, "pcd_alarm_status" },
                { 65557, "pcd_highest_active_priority" },
                { 65558, "pcd-calendar-update-interval" },
                { 65559, "pcd-calendar-master-reference" },
                { 65560, "pcd-calendar-slave-references" },
                { 65561, "pcd-active-events-counter" },
                { 65562, "pcd-unacked-events-counter" }
            };

            // The reverse lookup uses the default string comparer, so it is case-sensitive and
            // exact. "Present-Value" will not find 85. A duplicated name anywhere in the table
            // makes ToDictionary throw and breaks the whole class.
            LongName2Id = Id2LongName.ToDictionary(x => x.Value, x => x.Key);
        }

        /// <summary>
        /// Never returns null. An unknown identifier comes back as its decimal text, so callers
        /// cannot tell a missing entry from a name by checking for null.
        /// </summary>
        public static string GetLongNameFromId(uint propType) {
            string ret;
            // Falls back to the number, e.g. 18 gives "18" and 65542 gives "65542", since neither
            // is in the table.
            if (!Id2LongName.TryGetValue(propType, out ret)) ret = propType.ToString();

            return ret;
        }
    }

    /// <summary>
    /// Object-type identifier to long and short names, plus the reverse maps. The short-name table
    /// covers only a subset of the long-name table.
    /// </summary>
    public static class BACnetObjectMap {
        public static Dictionary<uint, string> Id2LongName { get; private set; }
        public static Dictionary<uint, string> Id2ShortName { get; private set; }

        /// <summary>
        /// Order matters: the long-name and short-name tables must exist before the derived maps,
        /// and ShortName2LongName reads from Id2LongName.
        /// </summary>
        static BACnetObjectMap() {
            // Gaps such as 31 and 51 to 99 are absent, so lookups of them fall back to the number.
            // Long names must stay unique for LongName2Id to build.
            Id2LongName = new Dictionary<uint, string> {
                {   0, "analog-input" },
                {   1, "analog-output" },
                {   2, "analog-value" },
                {   3, "binary-input" },
                {   4, "binary-output" },
                {   5, "binary-value" },
                {   6, "calendar" },
                {   7, "command" },
                {   8, "device" },
                {   9, "event-enrollment" },
                {  10, "file" },
                {  11, "group" },
                {  12, "loop" },
                {  13, "multi-state-input" },
                {  14, "multi-state-output" },
                {  15, "notification-class" },
                {  16, "program" },
                {  17, "schedule" },
                {  18, "averaging" },
                {  19, "multi-state-value" },
                {  20, "trend-log" },
                {  21, "life-safety-point" },
                {  22, "life-safety-zone" },
                {  23, "accumulator" },
                {  24, "pulse-converter" },
                {  25, "event-log" },
                {  26, "global-group" },
                {  27, "trend-log-multiple" },
                {  28, "load-control" },
                {  29, "structured-view" },
                {  30, "access-door" },
                {  32, "access-credential" },
                {  33, "access-point" },
                {  34, "access-rights" },
                {  35, "access-user" },
                {  36, "access-zone" },
                {  37, "credential-data-input" },
                {  38, "network-security" },
                {  39, "bitstring-value" },
                {  40, "characterstring-value" },
                {  41, "date-pattern-value" },
                {  42, "date-value" },
                {  43, "datetime-pattern-value" },
                {  44, "datetime-value" },
                {  45, "integer-value" },
                {  46, "large-analog-value" },
                {  47, "octetstring-value" },
                {  48, "positive-integer-value" },
                {  49, "time-pattern-value" },
                {  50, "time-value" },
                { 100, "schedule_analog" },
                { 101, "schedule_binary" },
                { 102, "schedule_multi-state" }
            };

            // Every identifier here must also exist in Id2LongName, or building ShortName2LongName
            // throws KeyNotFoundException. Short names must be unique too; "TR" and "TR-M" are
            // distinct keys.
            Id2ShortName = new Dictionary<uint, string> {
                {   0, "AI" },
                {   1, "AO" },
                {   2, "AV" },
                {   3, "BI" },
                {   4, "BO" },
                {   5, "BV" },
                {   6, "CA" },
                {   7, "CO" },
                {   8, "DE" },
                {   9, "EE" },
                {  10, "FI" },
                {  11, "GO" },
                {  12, "LO" },
                {  13, "MI" },
                {  14, "MO" },
                {  15, "NC" },
                {  16, "PO" },
                {  17, "SC" },
                {  18, "AG" },
                {  19, "MV" },
                {  20, "TR" },
                {  23, "AC" },
                {  24, "PC" },
                {  25, "EL" },
                {  27, "TR-M" },
                {  29, "SV" },
                { 100, "SC-A" },
                { 101, "SC-B" },
                { 102, "SC-M" }
            };

            // Reverse maps need unique values. A repeated long or short name throws
            // ArgumentException and leaves the type unusable.
            LongName2Id = Id2LongName.ToDictionary(x => x.Value, x => x.Key);
            ShortName2Id = Id2ShortName.ToDictionary(x => x.Value, x => x.Key);
            // Composed through the identifier: "SC-A" gives 100, which gives "schedule_analog". It
            // has exactly one entry per short name and none for object types that lack a short
            // name.
            ShortName2LongName = ShortName2Id.ToDictionary(x => x.Key, x => Id2LongName[x.Value]);
        }
        
        /// <summary>
        /// Declared after the constructor but assigned inside it; declaration order has no effect
        /// on static initialization here.
        /// </summary>
        public static Dictionary<string, uint> ShortName2Id  { get; private set; }
        public static Dictionary<string, uint> LongName2Id { get; private set; }
        public static Dictionary<string, string> ShortName2LongName { get; private set; }

        /// <summary>
        /// Never returns null. Types without a short name, such as 21 or 30, come back as "21" or
        /// "30" even though they do have a long name.
        /// </summary>
        public static string GetShortNamefromId(uint objType) {
            string ret;
            if (!Id2ShortName.TryGetValue(objType, out ret)) ret = objType.ToString();
            return ret;
        }

        /// <summary>
        /// Never returns null; an unknown type such as 31 comes back as "31".
        /// </summary>
        public static string GetLongNamefromId(uint objType) {
            string ret;
            if (!Id2LongName.TryGetValue(objType, out ret)) ret = objType.ToString();
            return ret;
        }
    }
}
