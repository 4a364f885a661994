/*
 * Builds two parallel lookup tables indexed by an object-type number from 0 to 29. props holds,
 * for each type, an ordered array of ObjectsProperty descriptors: each pairs a property fetched
 * through BACnetProperties.GetProperty with a ValueType and, for enumerations, a list of option
 * strings. prop holds the same property ids as plain integers. Both static fields are filled when
 * the class is first used, and props comes from BuildProps, which calls the factory helpers once
 * per descriptor. Row i of prop and row i of props list identical ids in identical order, so a
 * position found in one table addresses the matching descriptor in the other.
 */
using System;
 
 namespace SBACnet_Datatype
 {
     /// <summary>
     /// Has only static members, and the top-level class has no access modifier, so it is internal
     /// and reachable only from its own assembly.
     /// </summary>
     class ObjectProps
     {
         /// <summary>
         /// Set by BuildProps the first time the class is touched. An exception from
         /// BACnetProperties or BACnetObjects during that call surfaces as a
         /// TypeInitializationException, and the class stays unusable for the rest of the process.
         /// The field and its rows are public and writable, so replacing the array or editing a row
         /// changes what every later reader sees.
         /// </summary>
         public static ObjectsProperty[][] props = BuildProps();
         /// <summary>
         /// The outer index is the object-type number named in the trailing comments, e.g. prop[0]
         /// and props[0] both hold 27 entries starting 75, 77, 79. Indexes outside 0..29 throw
         /// IndexOutOfRangeException. Rows 21, 22, 26 and 28 are zero-length arrays rather than
         /// null, so loops over them simply do nothing. The two tables are kept in step by hand:
         /// inserting an id here without a descriptor at the same position in BuildProps shifts
         /// every later position of that row out of line.
         /// </summary>
         public static int[][] prop = new int[][]
             {
                 new int[]  
                 {75,77,79,85,28,31,111,36,103,81,118,117,69,65,106,22,113,17,
                 45  ,59,25,52,35,0,72,130,168 }, //AI 0
                 new int[]
                 {75,77,79,85,28,31,111,36,103,81,117,69,65,106,87,104,22,113,17,45,59,25,
                  52,35,0,72,130,168}, //AO 1
                 new int[] {75,77,79,85,28,111,36,103,81,117,87,104,22,113, 
                 17,45,59,25,52,35,0,72,130,168}, //AV 2
                 new int[] {75,77,79,85,28,31,111,36,103,81,84,46,4,16,15,115,
                 33,114,113,17,6,35,0,72,130,168}, //BI 3
                 new int[] {75,77,79,85,28,31,111,36,103,81,84,46,4,16,15,115,
                 33,114,66,67,87,104,113,17,40,35,0,72,130,168}, //BO 4
                 new int[] {75,77,79,85,28,111,36,103,81,46,4,16,15,115,
                 33,114,66,67,87,104,113,17,6,35,0,72,130,168}, //BV 5
                 new int[] {75,77,79,28,85,23,168},
                 new int[] {75,77,79,28,85,47,9,2,3,168},
                 new int[] {75,77,79,112,121,120,70,44,12,58,28,98,139,97,96,76,
                 63,107,167,122,5,57,56,119,24,10,11,73,116,64,63,30,155,154,
                 157,153,152,172,170,169,171,168}, // Device 8
                 new int[] {75,77,79,28,37,72,83,78,36,35,0,17,130,168},
                 new int[] {75,77,79,28,43,42,71,13,99,41,141,168},
                 new int[] {75,77,79,28,53,85,168},
                 new int[] {75,77,79,85,28,111,36,103,81,118,82,60,19,21,20,109,
                 108,2,93,94,49,50,26,27,14,61,68,88,22,113,17,34,35,0,72,
                 130,168},
                 new int[] {75,77,79,85,28,31,111,36,103,81,74,110,113,17,7,39,
                 35,0,72,130,168}, //Multi-State Input 13
                 new int[]{75,77,79,85,28,31,111,36,103,81,74,110,87,104,113,17,
                 40,35,0,72,130,168}, //Multi-State Output 14
                 new int[]{75,77,79,28,17,36,1,102,168},
                 new int[]{75,77,79,92,90,100,29,91,28,48,111,103,81,168},
                 new int[]{75,77,79,85,28,32,123,38,174,54,88,111,103,81,168},
                 new int[]{75,77,79,136,150,125,151,135,149,28,124,146,78,147,
                 148,168},
                 new int[]{75,77,79,85,28,111,36,103,81,74,110,87,104,113,17,
                 7,39,35,0,72,130,168},
                 new int[]{75,77,79,28,133,142,143,132,134,128,127,144,126,131,
                 141,145,137,140,173,36,17,35,0,72,130,168,197,193,195,205,111,
                 103}, //Trend Log Multiple 20
                 new int[]{ }, //Life Safety Point 21
                 new int[]{ }, //Life Safety Zone 22
                 new int[]{75,77,79,85,28,31,111,36,103,81,187,117,185,65,192,
                 190,191,184,183,186,45,59,182,17,113,52,35,0,72,130,168},
                 //Access Point 23
                 new int[]{75,77,79,28,85,181,111,36,103,81,117,188,176,177,
                 189,179,178,22,180,17,113,45,59,25,52,35,0,72,130,168},
                 // Access Zone 24
                 new int[]{75,77,79,28,111,36,103,133,142,143,144,126,131,141,
                 145,137,140,173,17,35,0,72,130,168}, // Access Door 25
                 new int[]{ },// Access User 26
                 new int[]{75,77,79,28,111,36,103,133,142,143,132,197,134,193,
                 195,205,144,126,131,141,145,137,140,173,17,35,0,72,130,168},//Access Rights 27
                 new int[]{ },// Access Credential 28
                 new int[]{75,77,79,28,208,207,211,210,167} // Network Port 29
             };

         /// <summary>
         /// Wraps one id with a fixed value type and no option list. ValueType binds to the type
         /// declared in this namespace or an enclosing one, ahead of System.ValueType from the
         /// using directive, which is why members such as ValueType.Real resolve.
         /// </summary>
         private static ObjectsProperty Prop(int id, ValueType type)
         {
             return new ObjectsProperty(BACnetProperties.GetProperty(id), type);
         }

         /// <summary>
         /// Builds an enumerated descriptor whose allowed values are the given strings in call
         /// order. Because values is a params array, callers list options inline, and a call with
         /// no strings passes an empty array rather than null.
         /// </summary>
         private static ObjectsProperty Choice(int id, params string[] values)
         {
             return new ObjectsProperty(BACnetProperties.GetProperty(id), ValueType.Enumerated, values);
         }

         /// <summary>
         /// Gives id 79 exactly one option, the name of the object type at objectIndex, so each row
         /// advertises its own type name. For example, ObjectType(4) yields an enumeration for id
         /// 79 whose single option is BACnetObjects.GetObject(4).name. BuildProps passes each row's
         /// own index here.
         /// </summary>
         private static ObjectsProperty ObjectType(int objectIndex)
         {
             return Choice(79, BACnetObjects.GetObject(objectIndex).name);
         }

         /// <summary>
         /// Fixed five-option list for id 36, called by sixteen rows. Row 15 types id 36 as Null
         /// instead, so these options appear only where this helper is called.
         /// </summary>
         private static ObjectsProperty EventState()
         {
             return Choice(36, "normal", "fault", "offnormal", "high-limit", "low-limit");
         }

         /// <summary>
         /// Eleven fixed options for id 103. An option is tied to its place only by array order, so
         /// inserting a string mid-list moves every later option to a new index.
         /// </summary>
         private static ObjectsProperty Reliability()
         {
             return Choice(103, "no-fault-detected", "no-sensor", "over-range", "under-range",
                 "open-loop", "shorted-loop", "no-output", "unreliable-other", "process-error",
                 "multi-state-fault", "configuration-error");
         }

         /// <summary>
         /// Three fixed options for id 72, placed near the end of every row that tracks events.
         /// </summary>
         private static ObjectsProperty NotifyType()
         {
             return Choice(72, "alarm", "event", "ack-notification");
         }

         /// <summary>
         /// Two-option enumeration used by the binary rows 3 to 5 for ids 85, 6, 104 and 40, always
         /// with "inactive" first and "active" second.
         /// </summary>
         private static ObjectsProperty BinaryChoice(int id)
         {
             return Choice(id, "inactive", "active");
         }

         /// <summary>
         /// Fills all 30 slots explicitly. A slot left unassigned would stay null, unlike the four
         /// deliberately empty rows, which hold zero-length arrays. The same id can carry different
         /// types in different rows (id 2 is Null in row 7 but a two-option Choice in row 12), so a
         /// type belongs to a row and position, not to the id alone. Each call to a helper creates
         /// a new ObjectsProperty, so no two positions share a descriptor object.
         /// </summary>
         private static ObjectsProperty[][] BuildProps()
         {
             // Thirty slots match the thirty rows of prop, indexes 0 to 29.
             ObjectsProperty[][] result = new ObjectsProperty[30][];

             // Row 0, 27 entries: id 85 is Real, and id 117 is made by Prop as Enumerated with no
             // option list, unlike the Choice-based entries.
             result[0] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(0),
                 Prop(85, ValueType.Real), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(118, ValueType.Unsigned), Prop(117, ValueType.Enumerated), Prop(69, ValueType.Real),
                 Prop(65, ValueType.Real), Prop(106, ValueType.Real), Prop(22, ValueType.Real),
                 Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned), Prop(45, ValueType.Real),
                 Prop(59, ValueType.Real), Prop(25, ValueType.Real), Prop(52, ValueType.BitString),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 1 follows row 0 but drops 118 and adds 87 (Null) and 104 (Real) after 106,
             // giving 28 entries.
             result[1] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(1),
                 Prop(85, ValueType.Real), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(117, ValueType.Enumerated), Prop(69, ValueType.Real), Prop(65, ValueType.Real),
                 Prop(106, ValueType.Real), Prop(87, ValueType.Null), Prop(104, ValueType.Real),
                 Prop(22, ValueType.Real), Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 Prop(45, ValueType.Real), Prop(59, ValueType.Real), Prop(25, ValueType.Real),
                 Prop(52, ValueType.BitString), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 2 follows row 1 without 31, 69, 65 and 106, leaving 24 entries.
             result[2] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(2),
                 Prop(85, ValueType.Real), Prop(28, ValueType.CharString), Prop(111, ValueType.BitString),
                 EventState(), Reliability(), Prop(81, ValueType.Boolean), Prop(117, ValueType.Enumerated),
                 Prop(87, ValueType.Null), Prop(104, ValueType.Real), Prop(22, ValueType.Real),
                 Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned), Prop(45, ValueType.Real),
                 Prop(59, ValueType.Real), Prop(25, ValueType.Real), Prop(52, ValueType.BitString),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 3 types id 85 and id 6 with BinaryChoice and gives id 84 the options "normal"
             // and "reverse". Ids 16, 115 and 114 are Null.
             result[3] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(3),
                 BinaryChoice(85), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Choice(84, "normal", "reverse"), Prop(46, ValueType.CharString), Prop(4, ValueType.CharString),
                 Prop(16, ValueType.Null), Prop(15, ValueType.Unsigned), Prop(115, ValueType.Null),
                 Prop(33, ValueType.Unsigned), Prop(114, ValueType.Null), Prop(113, ValueType.Unsigned),
                 Prop(17, ValueType.Unsigned), BinaryChoice(6), Prop(35, ValueType.BitString),
                 Prop(0, ValueType.BitString), NotifyType(), Prop(130, ValueType.Null),
                 Prop(168, ValueType.CharString)
             };

             // Row 4 extends row 3 with 66 and 67 (Unsigned), 87 (Null) and BinaryChoice for 104,
             // and ends its binary group with id 40 where row 3 has id 6. That makes 30 entries.
             result[4] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(4),
                 BinaryChoice(85), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Choice(84, "normal", "reverse"), Prop(46, ValueType.CharString), Prop(4, ValueType.CharString),
                 Prop(16, ValueType.Null), Prop(15, ValueType.Unsigned), Prop(115, ValueType.Null),
                 Prop(33, ValueType.Unsigned), Prop(114, ValueType.Null), Prop(66, ValueType.Unsigned),
                 Prop(67, ValueType.Unsigned), Prop(87, ValueType.Null), BinaryChoice(104),
                 Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned), BinaryChoice(40),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 5 follows row 4 without ids 31 and 84, and returns to id 6 in place of 40, for
             // 28 entries.
             result[5] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(5),
                 BinaryChoice(85), Prop(28, ValueType.CharString), Prop(111, ValueType.BitString),
                 EventState(), Reliability(), Prop(81, ValueType.Boolean), Prop(46, ValueType.CharString),
                 Prop(4, ValueType.CharString), Prop(16, ValueType.Null), Prop(15, ValueType.Unsigned),
                 Prop(115, ValueType.Null), Prop(33, ValueType.Unsigned), Prop(114, ValueType.Null),
                 Prop(66, ValueType.Unsigned), Prop(67, ValueType.Unsigned), Prop(87, ValueType.Null),
                 BinaryChoice(104), Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 BinaryChoice(6), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 6, 7 entries; here id 85 is Boolean.
             result[6] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(6),
                 Prop(28, ValueType.CharString), Prop(85, ValueType.Boolean), Prop(23, ValueType.Null),
                 Prop(168, ValueType.CharString)
             };

             // Row 7, 10 entries; id 85 is Unsigned, and ids 2 and 3 are Null.
             result[7] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(7),
                 Prop(28, ValueType.CharString), Prop(85, ValueType.Unsigned), Prop(47, ValueType.Boolean),
                 Prop(9, ValueType.Boolean), Prop(2, ValueType.Null), Prop(3, ValueType.Null),
                 Prop(168, ValueType.CharString)
             };

             // Row 8, the longest at 42 entries, is the only row using Time (57), Date (56) and
             // Signed (119). Id 96 bypasses Choice and takes its options straight from
             // BACnetObjects.GetObjects(), so whatever that returns must fit the constructor's
             // option parameter. Ids 112 and 107 get six and four fixed options.
             result[8] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(8),
                 Choice(112, "operational", "operational-read-only", "download-required",
                     "download-in-progress", "non-operational", "backup-in-progress"),
                 Prop(121, ValueType.CharString), Prop(120, ValueType.Unsigned), Prop(70, ValueType.CharString),
                 Prop(44, ValueType.CharString), Prop(12, ValueType.CharString), Prop(58, ValueType.CharString),
                 Prop(28, ValueType.CharString), Prop(98, ValueType.Unsigned), Prop(139, ValueType.Unsigned),
                 Prop(97, ValueType.Enumerated),
                 new ObjectsProperty(BACnetProperties.GetProperty(96), ValueType.Enumerated, BACnetObjects.GetObjects()),
                 Prop(76, ValueType.Null), Prop(63, ValueType.Unsigned),
                 Choice(107, "segmented-both", "segmented-transmit", "segmented-receive", "no-segmentation"),
                 Prop(167, ValueType.Unsigned), Prop(122, ValueType.Null), Prop(5, ValueType.Null),
                 Prop(57, ValueType.Time), Prop(56, ValueType.Date), Prop(119, ValueType.Signed),
                 Prop(24, ValueType.Boolean), Prop(10, ValueType.Unsigned), Prop(11, ValueType.Unsigned),
                 Prop(73, ValueType.Unsigned), Prop(116, ValueType.Null), Prop(64, ValueType.Unsigned),
                 Prop(63, ValueType.Unsigned), Prop(30, ValueType.Null), Prop(155, ValueType.Unsigned),
                 Prop(154, ValueType.Null), Prop(157, ValueType.Null), Prop(153, ValueType.Unsigned),
                 Prop(152, ValueType.Null), Prop(172, ValueType.Null), Prop(170, ValueType.Null),
                 Prop(169, ValueType.Null), Prop(171, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 9, 14 entries: id 37 is a ten-option Choice, ids 83 and 78 are Null, and 72 and
             // 36 use the shared helpers.
             result[9] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(9),
                 Prop(28, ValueType.CharString),
                 Choice(37, "change-of-bitstring", "change-of-state", "change-of-value", "command-failure",
                     "floating-limit", "out-of-range", "change-of-life-safety", "extended",
                     "buffer-ready", "unsigned-range"),
                 NotifyType(), Prop(83, ValueType.Null), Prop(78, ValueType.Null), EventState(),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), Prop(17, ValueType.Unsigned),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 10, 12 entries; id 41 offers two options, and ids 13 and 99 are Boolean.
             result[10] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(10),
                 Prop(28, ValueType.CharString), Prop(43, ValueType.CharString), Prop(42, ValueType.Unsigned),
                 Prop(71, ValueType.Null), Prop(13, ValueType.Boolean), Prop(99, ValueType.Boolean),
                 Choice(41, "record-access", "stream-access"), Prop(141, ValueType.Unsigned),
                 Prop(168, ValueType.CharString)
             };

             // Row 11, 7 entries; here id 85 is Null.
             result[11] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(11),
                 Prop(28, ValueType.CharString), Prop(53, ValueType.Null), Prop(85, ValueType.Null),
                 Prop(168, ValueType.CharString)
             };

             // Row 12, 37 entries. Id 2 is a two-option Choice, and the pairs 93/94, 49/50 and
             // 26/27 put a Real before an Enumerated that has no option list.
             result[12] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(12),
                 Prop(85, ValueType.Real), Prop(28, ValueType.CharString), Prop(111, ValueType.BitString),
                 EventState(), Reliability(), Prop(81, ValueType.Boolean), Prop(118, ValueType.Unsigned),
                 Prop(82, ValueType.Enumerated), Prop(60, ValueType.Null), Prop(19, ValueType.Null),
                 Prop(21, ValueType.Real), Prop(20, ValueType.Enumerated), Prop(109, ValueType.Null),
                 Prop(108, ValueType.Real), Choice(2, "direct", "reverse"), Prop(93, ValueType.Real),
                 Prop(94, ValueType.Enumerated), Prop(49, ValueType.Real), Prop(50, ValueType.Enumerated),
                 Prop(26, ValueType.Real), Prop(27, ValueType.Enumerated), Prop(14, ValueType.Real),
                 Prop(61, ValueType.Real), Prop(68, ValueType.Real), Prop(88, ValueType.Unsigned),
                 Prop(22, ValueType.Real), Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 Prop(34, ValueType.Real), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 13, 21 entries; id 85 is Unsigned, and ids 7 and 39 are Null.
             result[13] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(13),
                 Prop(85, ValueType.Unsigned), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(74, ValueType.Unsigned), Prop(110, ValueType.Null), Prop(113, ValueType.Unsigned),
                 Prop(17, ValueType.Unsigned), Prop(7, ValueType.Null), Prop(39, ValueType.Null),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 14 follows row 13 but adds 87 (Null) and 104 (Unsigned), and ends with id 40
             // (Unsigned) in place of 7 and 39, for 22 entries.
             result[14] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(14),
                 Prop(85, ValueType.Unsigned), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(74, ValueType.Unsigned), Prop(110, ValueType.Null), Prop(87, ValueType.Null),
                 Prop(104, ValueType.Unsigned), Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 Prop(40, ValueType.Unsigned), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 15, 9 entries; id 36 is Null here rather than the EventState enumeration, and
             // id 1 is a BitString.
             result[15] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(15),
                 Prop(28, ValueType.CharString), Prop(17, ValueType.Unsigned), Prop(36, ValueType.Null),
                 Prop(1, ValueType.BitString), Prop(102, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 16, 14 entries, has three fixed Choices: 92 and 90 with six options each and
             // 100 with five. It uses Reliability but not EventState.
             result[16] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(16),
                 Choice(92, "idle", "loading", "running", "waiting", "halted", "unloading"),
                 Choice(90, "ready", "load", "run", "halt", "restart", "unload"),
                 Choice(100, "normal", "load-failed", "internal", "program", "other"),
                 Prop(29, ValueType.CharString), Prop(91, ValueType.CharString), Prop(28, ValueType.CharString),
                 Prop(48, ValueType.CharString), Prop(111, ValueType.BitString), Reliability(),
                 Prop(81, ValueType.Boolean), Prop(168, ValueType.CharString)
             };

             // Row 17, 15 entries; id 85 is Null, and most remaining ids are Null apart from 88,
             // 111, 103 and 81.
             result[17] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(17),
                 Prop(85, ValueType.Null), Prop(28, ValueType.CharString), Prop(32, ValueType.Null),
                 Prop(123, ValueType.Null), Prop(38, ValueType.Null), Prop(174, ValueType.Null),
                 Prop(54, ValueType.Null), Prop(88, ValueType.Unsigned), Prop(111, ValueType.BitString),
                 Reliability(), Prop(81, ValueType.Boolean), Prop(168, ValueType.CharString)
             };

             // Row 18, 16 entries, has no id 85. Ids 136, 125, 151 and 135 are Real.
             result[18] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(18),
                 Prop(136, ValueType.Real), Prop(150, ValueType.Null), Prop(125, ValueType.Real),
                 Prop(151, ValueType.Real), Prop(135, ValueType.Real), Prop(149, ValueType.Null),
                 Prop(28, ValueType.CharString), Prop(124, ValueType.Unsigned), Prop(146, ValueType.Unsigned),
                 Prop(78, ValueType.Null), Prop(147, ValueType.Unsigned), Prop(148, ValueType.Unsigned),
                 Prop(168, ValueType.CharString)
             };

             // Row 19 follows row 14 without id 31, and puts 7 and 39 (Null) where row 14 has 40,
             // for 22 entries.
             result[19] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(19),
                 Prop(85, ValueType.Unsigned), Prop(28, ValueType.CharString), Prop(111, ValueType.BitString),
                 EventState(), Reliability(), Prop(81, ValueType.Boolean), Prop(74, ValueType.Unsigned),
                 Prop(110, ValueType.Null), Prop(87, ValueType.Null), Prop(104, ValueType.Unsigned),
                 Prop(113, ValueType.Unsigned), Prop(17, ValueType.Unsigned), Prop(7, ValueType.Null),
                 Prop(39, ValueType.Null), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 20, 32 entries: id 168 is not last here. After it come 197, 193, 195, 205, 111
             // and Reliability, in the same order as prop[20], so position lookups still line up.
             result[20] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(20),
                 Prop(28, ValueType.CharString), Prop(133, ValueType.Boolean), Prop(142, ValueType.Null),
                 Prop(143, ValueType.Null), Prop(132, ValueType.Null), Prop(134, ValueType.Unsigned),
                 Prop(128, ValueType.Unsigned), Prop(127, ValueType.Null), Prop(144, ValueType.Boolean),
                 Prop(126, ValueType.Unsigned), Prop(131, ValueType.Null), Prop(141, ValueType.Unsigned),
                 Prop(145, ValueType.Unsigned), Prop(137, ValueType.Unsigned), Prop(140, ValueType.Unsigned),
                 Prop(173, ValueType.Unsigned), EventState(), Prop(17, ValueType.Unsigned),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString), Prop(197, ValueType.Unsigned),
                 Prop(193, ValueType.Boolean), Prop(195, ValueType.Unsigned), Prop(205, ValueType.Boolean),
                 Prop(111, ValueType.BitString), Reliability()
             };

             // Zero-length rows matching the empty int arrays of prop; callers get an empty array,
             // never null.
             result[21] = new ObjectsProperty[0];
             result[22] = new ObjectsProperty[0];

             // Row 23, 31 entries, is the only row besides the shared id 75 to type an id (183) as
             // ObjectIdentifier. Ids 45 and 59 are Unsigned here but Real in row 0.
             result[23] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(23),
                 Prop(85, ValueType.Unsigned), Prop(28, ValueType.CharString), Prop(31, ValueType.CharString),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(187, ValueType.Null), Prop(117, ValueType.Enumerated), Prop(185, ValueType.Null),
                 Prop(65, ValueType.Unsigned), Prop(192, ValueType.Null), Prop(190, ValueType.Unsigned),
                 Prop(191, ValueType.Unsigned), Prop(184, ValueType.Null), Prop(183, ValueType.ObjectIdentifier),
                 Prop(186, ValueType.Unsigned), Prop(45, ValueType.Unsigned), Prop(59, ValueType.Unsigned),
                 Prop(182, ValueType.Unsigned), Prop(17, ValueType.Unsigned), Prop(113, ValueType.Unsigned),
                 Prop(52, ValueType.BitString), Prop(35, ValueType.BitString), Prop(0, ValueType.BitString),
                 NotifyType(), Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 24, 30 entries, places 28 before 85, matching prop[24] rather than the
             // 85-then-28 order of rows 0 to 5. Id 85 is Real.
             result[24] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(24),
                 Prop(28, ValueType.CharString), Prop(85, ValueType.Real), Prop(181, ValueType.Null),
                 Prop(111, ValueType.BitString), EventState(), Reliability(), Prop(81, ValueType.Boolean),
                 Prop(117, ValueType.Enumerated), Prop(188, ValueType.Real), Prop(176, ValueType.Real),
                 Prop(177, ValueType.Unsigned), Prop(189, ValueType.Null), Prop(179, ValueType.Null),
                 Prop(178, ValueType.Unsigned), Prop(22, ValueType.Real), Prop(180, ValueType.Unsigned),
                 Prop(17, ValueType.Unsigned), Prop(113, ValueType.Unsigned), Prop(45, ValueType.Real),
                 Prop(59, ValueType.Real), Prop(25, ValueType.Real), Prop(52, ValueType.BitString),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Row 25, 24 entries, has neither id 85 nor id 81. EventState and Reliability follow
             // 111 directly.
             result[25] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(25),
                 Prop(28, ValueType.CharString), Prop(111, ValueType.BitString), EventState(), Reliability(),
                 Prop(133, ValueType.Boolean), Prop(142, ValueType.Null), Prop(143, ValueType.Null),
                 Prop(144, ValueType.Boolean), Prop(126, ValueType.Unsigned), Prop(131, ValueType.Null),
                 Prop(141, ValueType.Unsigned), Prop(145, ValueType.Unsigned), Prop(137, ValueType.Unsigned),
                 Prop(140, ValueType.Unsigned), Prop(173, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Empty row, the same as prop[26].
             result[26] = new ObjectsProperty[0];

             // Row 27 follows row 25 but inserts 132, 197, 134, 193, 195 and 205 after 143, giving
             // 30 entries.
             result[27] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(27),
                 Prop(28, ValueType.CharString), Prop(111, ValueType.BitString), EventState(), Reliability(),
                 Prop(133, ValueType.Boolean), Prop(142, ValueType.Null), Prop(143, ValueType.Null),
                 Prop(132, ValueType.Null), Prop(197, ValueType.Unsigned), Prop(134, ValueType.Unsigned),
                 Prop(193, ValueType.Boolean), Prop(195, ValueType.Unsigned), Prop(205, ValueType.Boolean),
                 Prop(144, ValueType.Boolean), Prop(126, ValueType.Unsigned), Prop(131, ValueType.Null),
                 Prop(141, ValueType.Unsigned), Prop(145, ValueType.Unsigned), Prop(137, ValueType.Unsigned),
                 Prop(140, ValueType.Unsigned), Prop(173, ValueType.Unsigned), Prop(17, ValueType.Unsigned),
                 Prop(35, ValueType.BitString), Prop(0, ValueType.BitString), NotifyType(),
                 Prop(130, ValueType.Null), Prop(168, ValueType.CharString)
             };

             // Empty row, the same as prop[28].
             result[28] = new ObjectsProperty[0];

             // Row 29, 9 entries, ends with id 167 (Unsigned) and, unlike every other non-empty
             // row, has no id 168.
             result[29] = new ObjectsProperty[]
             {
                 Prop(75, ValueType.ObjectIdentifier), Prop(77, ValueType.CharString), ObjectType(29),
                 Prop(28, ValueType.CharString), Prop(208, ValueType.Unsigned), Prop(207, ValueType.CharString),
                 Prop(211, ValueType.Null), Prop(210, ValueType.Null), Prop(167, ValueType.Unsigned)
             };

             // All 30 slots are assigned by this point, so a reader of props never meets a null
             // row.
             return result;
         }
     }
 }
