/*
 * Converts numeric codes of BACnet enumerations to their names and back, and defines constants for
 * property identifiers. Each enumeration has a forward table from code to name and a Rev table
 * from name to code. Every Rev table is built from its forward table while the type's static
 * fields are initialized in declaration order. GetEnumvalue renders a code through any forward
 * table and falls back to the number itself, so a missing entry is never an error when printing.
 */
using System.Collections.Generic;
using System.Linq;

namespace SolviNor
{
    /// <summary>
    /// Two-way lookup tables between enumeration codes and their names. Each forward table maps
    /// code to name, and each Rev table is built from it by swapping key and value, so names must
    /// stay unique inside a table or ToDictionary throws while the type initializes.
    /// </summary>
    public static class BacPropertyEnum
    {
        /// <summary>
        /// Returns the name for a code, or the code as decimal text when the map has none. For
        /// example 7 in BACnetEventTransitionBits gives "7". A null map throws.
        /// </summary>
        public static string GetEnumvalue(uint number, Dictionary<uint,string> map)
        {
            // Left unassigned because TryGetValue always writes its out argument, whether or not
            // the key is found.
            string ret;
            // One lookup serves both cases; on a miss TryGetValue sets ret to null, so the
            // fallback below must overwrite it.
            if (!map.TryGetValue(number, out ret))
            {
                // A uint has no sign, so the fallback text is plain decimal digits, e.g.
                // 4294967295 for uint.MaxValue.
                ret = number.ToString();
            }

            // The stored name is returned as is, so a caller-supplied map holding a null value
            // would give null here rather than the number.
            return ret;
        }


        /// <summary>
        /// Keys 0 to 2 are contiguous, so GetEnumvalue(2, BACnetEventTransitionBits) gives
        /// "to-normal" and anything from 3 up gives its digits.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetEventTransitionBits =
                new Dictionary<uint, string>
                {
                    {0, "to-offnormal"},
                    {1, "to-fault"},
                    {2, "to-normal"},
                };


        /// <summary>
        /// Built from the forward table at type initialization, so it must be declared after that
        /// table. A reordered field would meet a null source.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetEventTransitionBitsRev =
                BACnetEventTransitionBits.ToDictionary(x=>x.Value,x=>x.Key);


        /// <summary>
        /// readonly fixes only the reference; callers can still add or remove entries, and the
        /// matching Rev table, built once, will not follow such changes.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetBACnetAction =
                new Dictionary<uint, string>
                {
                    {0, "direct"},
                    {1, "reverse"},
                };

        /// <summary>
        /// If a duplicate name were added to a forward table, this ToDictionary would fail during
        /// type initialization. Every later use of the class, GetEnumvalue included, would then
        /// throw TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetBACnetActionRev =
                BACnetBACnetAction.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Only 0 and 1 are named, so a nonzero value other than 1 prints as its number, e.g. 2
        /// gives "2".
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetBACnetBinaryPV =
                new Dictionary<uint, string>
                {
                    {0, "inactive"},
                    {1, "active"},
                };

        /// <summary>
        /// Lookups use the default string comparer, so "Active" finds nothing while "active" gives
        /// 1.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetBACnetBinaryPVRev =
                BACnetBACnetBinaryPV.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Codes 0 to 6 are contiguous; 5 gives "backup-failure" and 7 gives "7".
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetBackupState =
                new Dictionary<uint, string>
                {
                    {0, "idle"},
                    {1, "preparing-for-backup"},
                    {2, "preparing-for-restore"},
                    {3, "performing-a-backup"},
                    {4, "performing-a-restore"},
                    {5, "backup-failure"},
                    {6, "restore-failure"},
                };

        /// <summary>
        /// Reading with the indexer throws KeyNotFoundException for an unknown name; TryGetValue
        /// avoids that.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetBackupStateRev =
                BACnetBackupState.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// "normal" also appears in BACnetPolarity and BACnetReasonOfHalt, which is allowed because
        /// uniqueness is needed only within one table.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetEventState =
                new Dictionary<uint, string>
                {
                    {0, "normal"},
                    {1, "fault"},
                    {2, "offnormal"},
                    {3, "high-limit"},
                    {4, "low-limit"},
                    {5, "life-safety-alarm"},
                };

        /// <summary>
        /// "high-limit" gives 3 here; the same name is not mapped in any other table.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetEventStateRev =
                BACnetEventState.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Codes 6, 7 and 12 have no entry, so GetEnumvalue returns them as plain numbers such as
        /// "12".
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetEventType =
                new Dictionary<uint, string>
                {
                    {0, "change-of-bitstring"},
                    {1, "change-of-state"},
                    {2, "change-of-value"},
                    {3, "command-failure"},
                    {4, "floating-limit"},
                    {5, "out-of-range"},
                    {8, "change-of-life-safety"},
                    {9, "extended"},
                    {10, "buffer-ready"},
                    {11, "unsigned-range"},
                    {13, "access-event"},
                    {14, "double-out-of-range"},
                    {15, "signed-out-of-range"},
                    {16, "unsigned-out-of-range"},
                    {17, "change-of-characterstring"},
                    {18, "change-of-status-flags"},
                    {19, "change-of-reliability"},
                    {20, "none"},
                };

        /// <summary>
        /// A name lookup here never yields 6, 7 or 12, since those codes have no names.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetEventTypeRev =
                BACnetEventType.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Holds the same pairs as BACnetEventType. The two tables are independent copies, so a
        /// change to one is not seen in the other.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetFaultState =
                new Dictionary<uint, string>
                {
                    {0, "change-of-bitstring"},
                    {1, "change-of-state"},
                    {2, "change-of-value"},
                    {3, "command-failure"},
                    {4, "floating-limit"},
                    {5, "out-of-range"},
                    {8, "change-of-life-safety"},
                    {9, "extended"},
                    {10, "buffer-ready"},
                    {11, "unsigned-range"},
                    {13, "access-event"},
                    {14, "double-out-of-range"},
                    {15, "signed-out-of-range"},
                    {16, "unsigned-out-of-range"},
                    {17, "change-of-characterstring"},
                    {18, "change-of-status-flags"},
                    {19, "change-of-reliability"},
                    {20, "none"},
                };

        /// <summary>
        /// Because the pairs match BACnetEventType, this table and BACnetEventTypeRev give the same
        /// code for each name, e.g. "buffer-ready" gives 10 in both.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetFaultStateRev =
                BACnetFaultState.ToDictionary(x=>x.Value, x=>x.Key);

        /// <summary>
        /// Three contiguous codes; GetEnumvalue(1, BaCnetLoggingType) gives "cov".
        /// </summary>
        public static readonly Dictionary<uint, string> BaCnetLoggingType =
                new Dictionary<uint, string>
                {
                    {0, "polled"},
                    {1, "cov"},
                    {2, "triggered"},
                };

        /// <summary>
        /// Inverts the table above, so "triggered" gives 2.
        /// </summary>
        public static readonly Dictionary<string, uint> BaCnetLoggingTypeRev =
                BaCnetLoggingType.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Codes 0 to 11 are all named, so only values from 12 up fall back to digits.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetNodeType =
                new Dictionary<uint, string>
                {
                    {0, "unknown"},
                    {1, "system"},
                    {2, "network"},
                    {3, "device"},
                    {4, "organizational"},
                    {5, "area"},
                    {6, "equipment"},
                    {7, "point"},
                    {8, "collection"},
                    {9, "property"},
                    {10, "functional"},
                    {11, "other"},
                };

        /// <summary>
        /// "point" gives 7 and "unknown" gives 0; a name lookup can therefore return 0 for a real
        /// entry, which is not a failure signal.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetNodeTypeRev =
                BACnetNodeType.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Three contiguous codes, 0 to 2.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetNotifyType =
                new Dictionary<uint, string>
                {
                    {0, "alarm"},
                    {1, "event"},
                    {2, "ack-notification"},
                };

        /// <summary>
        /// "ack-notification" gives 2.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetNotifyTypeRev =
                BACnetNotifyType.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// "reverse" also appears in BACnetBACnetAction with the same code 1, but the tables are
        /// separate objects.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetPolarity =
                new Dictionary<uint, string>
                {
                    {0, "normal"},
                    {1, "reverse"},
                };

        /// <summary>
        /// "normal" gives 0 and "reverse" gives 1.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetPolarityRev =
                BACnetPolarity.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Shares codes 0 to 5 with BACnetProgramState but uses different names, e.g. 0 is "ready"
        /// here and "idle" there.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetProgramChange =
                new Dictionary<uint, string>
                {
                    {0, "ready"},
                    {1, "load"},
                    {2, "run"},
                    {3, "halt"},
                    {4, "restart"},
                    {5, "unload"},
                };

        /// <summary>
        /// "restart" gives 4.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetProgramChangeRev =
                BACnetProgramChange.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Six contiguous codes, 0 to 5.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetProgramState =
                new Dictionary<uint, string>
                {
                    {0, "idle"},
                    {1, "loading"},
                    {2, "running"},
                    {3, "waiting"},
                    {4, "halted"},
                    {5, "unloading"},
                };

        /// <summary>
        /// "halted" gives 4.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetProgramStateRev =
                BACnetProgramState.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Codes 0 to 4; 5 and above print as digits.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetReasonOfHalt =
                new Dictionary<uint, string>
                {
                    {0, "normal"},
                    {1, "load-failed"},
                    {2, "internal"},
                    {3, "program"},
                    {4, "other"},
                };

        /// <summary>
        /// "load-failed" gives 1.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetReasonOfHaltRev =
                BACnetReasonOfHalt.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Code 11 has no entry and comes back from GetEnumvalue as "11".
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetReliability =
                new Dictionary<uint, string>
                {
                    {0, "no-fault-detected"},
                    {1, "no-sensor"},
                    {2, "over-range"},
                    {3, "under-range"},
                    {4, "open-loop"},
                    {5, "shorted-loop"},
                    {6, "no-output"},
                    {7, "unreliable-other"},
                    {8, "process-error"},
                    {9, "multi-state-fault"},
                    {10, "configuration-error"},
                    {12, "communication-failure"},
                    {13, "member-fault"},
                    {14, "monitored-object-fault"},
                    {15, "tripped"},
                };

        /// <summary>
        /// Inverts a table with a gap at 11, so no name maps to 11; "communication-failure" gives
        /// 12.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetReliabilityRev =
                BACnetReliability.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Four contiguous codes; 3 gives "no-segmentation".
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetSegmentationSupported =
                new Dictionary<uint, string>
                {
                    {0, "segmented-both"},
                    {1, "segmented-transmit"},
                    {2, "segmented-receive"},
                    {3, "no-segmentation"},
                };

        /// <summary>
        /// "segmented-both" gives 0.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetSegmentationSupportedRev =
                BACnetSegmentationSupported.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// The name for 3 is matched character for character by the Rev table, so a lookup with
        /// another spelling finds nothing.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetSystemStatusBits =
                new Dictionary<uint, string>
                {
                    {0, "operational"},
                    {1, "operational-read-only"},
                    {2, "download-required"},
                    {3, "donwload-in-progress"},
                    {4, "non-operational"},
                    {5, "backup-in-progress"},
                };

        /// <summary>
        /// Names are compared exactly, so only the text stored in the forward table finds code 3.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetSystemStatusBitsRev =
                BACnetSystemStatusBits.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Only 0, 4 and 5 are named. Other codes come back as decimal text.
        /// </summary>
        public static readonly Dictionary<uint, string> BACnetFaultType =
                new Dictionary<uint, string>
                {
                    {0, "none"},
                    {4, "fault-state"},
                    {5, "fault-status-flags"},
                };

        /// <summary>
        /// Holds three names only, so "fault-state" gives 4 and names for 1 to 3 are not found.
        /// </summary>
        public static readonly Dictionary<string, uint> BACnetFaultTypeRev =
                BACnetFaultType.ToDictionary(x=>x.Value,x=>x.Key);

        /// <summary>
        /// Standard property identifiers of the trend-log properties.
        /// </summary>
        public const uint LogInterval = 134;
        /// <summary>
        /// Being const, each value is compiled into the code that uses it, so a changed value
        /// reaches other assemblies only when they are rebuilt.
        /// </summary>
        public const uint NotificationThreshold = 137;
        public const uint RecordsSinceNotification = 140;
        public const uint RecordCount = 141;
        public const uint StartTime = 142;
        public const uint StopTime = 143;
        public const uint StopWhenFull = 144;
        public const uint TotalRecordCount = 145;
        public const uint LoggingType = 197;

        /// <summary>
        /// Standard property identifiers under the names the compiler's property classes use.
        /// </summary>
        public static class BACnetPropertyIdentifierEnum
        {
            /// <summary>
            /// Reached as BacPropertyEnum.BACnetPropertyIdentifierEnum.action, since the class is
            /// nested; its names keep their mixed letter case.
            /// </summary>
            public const uint action = 2;
            public const uint action_text = 3;
            public const uint all_writes_successful = 9;
            public const uint Adjust_Value = 176;
        }
    }
}
