/*
 * Translates between the text names and the unsigned numbers of a fixed set of named enumeration
 * lists, such as units, event states, reliability codes and object types. The static constructor
 * fills two nested tables. One is keyed by list name, then entry name, and gives a number. The
 * other is keyed by list name, then number, and gives a name. The string overload of TryGetValue
 * reads the first table and the uint overload reads the second. The tables are separate public
 * properties, so a name round-trips only where both hold matching entries.
 */
using System;
using System.Collections.Generic;

namespace DrasaNo
{
    /// <summary>
    /// Static holder with no instances; the first use of any member runs the static constructor.
    /// Both levels of lookup use the default string comparer, which is exact and case-sensitive, so
    /// "Units" or "Degrees-Celsius" find nothing. Entry names mix hyphens, spaces ("analog input")
    /// and underscores ("trm_logging", "m1_flash"), and must be passed exactly as stored, including
    /// "donwload-in-progress" under "system-status".
    /// </summary>
    public static class Valuelist
    {
        /// <summary>
        /// Runs once, before the first access to Valuelist. Every entry goes through Dictionary.Add
        /// via the collection initializers, so a repeated key in any single dictionary throws
        /// ArgumentException here. Thrown from a static constructor, it surfaces as
        /// TypeInitializationException on that use and on every later use of the class. Entry names
        /// must stay unique within each list of the forward table, and numbers must stay unique
        /// within each list of the reverse table.
        /// </summary>
        static Valuelist()
        {
            // Forward table. The same entry name can sit in several lists with different numbers
            // or meanings: "normal" is 0 in polarity, event-state and reason-for-halt, and "idle"
            // is in both program-state and backup-and-restore-state, so the list name is always
            // needed. Numbers need not be contiguous or distinct. Event-type has no 7, objectnames
            // has no 26 or 28, trm_logging holds only 0 and 2, and "standard" maps "rev 14" to
            // 2014. In apdulength, three names give 480 and two give 1476. In objecttype, "sc",
            // "sc-a", "sc-m" and "sc-b" all give 17.
            Name2Name2Id = new Dictionary<string, Dictionary<string, uint>>() {
                {
                    "node-type",
                    new Dictionary<string, uint>() {
                        { "unknown", 0 },
                        { "system", 1 },
                        { "network", 2 },
                        { "device", 3 },
                        { "organizational", 4 },
                        { "area", 5 },
                        { "equipment", 6 },
                        { "point", 7 },
                        { "collection", 8 },
                        { "property", 9 },
                        { "functional", 10 },
                        { "other", 11 }
                    }
                },
                {
                    "reliability",
                    new Dictionary<string, uint>() {
                        { "no-fault-detected", 0 },
                        { "no-sensor", 1 },
                        { "over-range", 2 },
                        { "under-range", 3 },
                        { "open-loop", 4 },
                        { "shorted-loop", 5 },
                        { "no-output", 6 },
                        { "unreliable-other", 7 },
                        { "process-error", 8 },
                        { "multi-state-fault", 9 },
                        { "configuration-error", 10 }
                    }
                },
                {
                    "notify-type",
                    new Dictionary<string, uint>() {
                        { "alarm", 0 },
                        { "event", 1 },
                        { "ack-notification", 2 },
                    }
                },
                {
                    "event-type",
                    new Dictionary<string, uint>() {
                        { "change-of-bistring", 0 },
                        { "change-of-state", 1 },
                        { "change-of-value", 2 },
                        { "command-failure", 3 },
                        { "floating-limit", 4 },
                        { "out-of-range", 5 },
                        { "complex-event-type", 6 },
                        { "change-of-life-safety", 8 },
                        { "extended", 9 },
                        { "buffer-ready", 10 },
                        { "unsigned-range", 11 }
                    }
                },
                {
                    "polarity",
                    new Dictionary<string, uint>() {
                        { "normal", 0 },
                        { "reverse", 1 }
                    }
                },
                {
                    "event-state",
                    new Dictionary<string, uint>() {
                        { "normal", 0 },
                        { "fault", 1 },
                        { "offnormal", 2 },
                        { "high-limit", 3 },
                        { "low-limit", 4 },
                        { "life-safety-alarm", 5 }
                    }
                },
                {
                    "file-access-method",
                    new Dictionary<string, uint>() {
                        { "record-access", 0 },
                        { "stream-access", 1 }
                    }
                },
                {
                    "trm_logging",
                    new Dictionary<string, uint>() {
                        { "polled", 0 },
                        { "triggered", 2 }
                    }
                },
                {
                    "apdulength",
                    new Dictionary<string, uint>() {
                        { "bacnet/ethernet", 1476 },
                        { "arcnet", 480 },
                        { "ms/tp", 480 },
                        { "ptp", 480 },
                        { "bacnet/ip", 1476 },
                        { "lontalk", 206 }
                    }
                },
                {
                    "units",
                    new Dictionary<string, uint>() {
                        { "square-meters", 0 },
                        { "square-feet", 1 },
                        { "milliamperes", 2 },
                        { "amperes", 3 },
                        { "ohms", 4 },
                        { "volts", 5 },
                        { "kilovolts", 6 },
                        { "megavolts", 7 },
                        { "volt-amperes", 8 },
                        { "kilovolt-amperes", 9 },
                        { "megavolt-amperes", 10 },
                        { "volt-amperes-reactive", 11 },
                        { "kilovolt-amperes-reactive", 12 },
                        { "megavolt-amperes-reactive", 13 },
                        { "degrees-phase", 14 },
                        { "power-factor", 15 },
                        { "joules", 16 },
                        { "kilojoules", 17 },
                        { "watt-hours", 18 },
                        { "kilowatt-hours", 19 },
                        { "btus", 20 },
                        { "therms", 21 },
                        { "ton-hours", 22 },
                        { "joules-per-kilogram-dry-air", 23 },
                        { "btus-per-pound-dry-air", 24 },
                        { "cycles-per-hour", 25 },
                        { "cycles-per-minute", 26 },
                        { "hertz", 27 },
                        { "grams-of-water-per-kilogram-dry-air", 28 },
                        { "percent-relative-humidity", 29 },
                        { "millimeters", 30 },
                        { "meters", 31 },
                        { "inches", 32 },
                        { "feet", 33 },
                        { "watts-per-square-foot", 34 },
                        { "watts-per-square-meter", 35 },
                        { "lumens", 36 },
                        { "luxes", 37 },
                        { "foot-candles", 38 },
                        { "kilograms", 39 },
                        { "pounds-mass", 40 },
                        { "tons", 41 },
                        { "kilograms-per-second", 42 },
                        { "kilograms-per-minute", 43 },
                        { "kilograms-per-hour", 44 },
                        { "pounds-mass-per-minute", 45 },
                        { "pounds-mass-per-hour", 46 },
                        { "watts", 47 },
                        { "kilowatts", 48 },
                        { "megawatts", 49 },
                        { "btus-per-hour", 50 },
                        { "horsepower", 51 },
                        { "tons-refrigeration", 52 },
                        { "pascals", 53 },
                        { "kilopascals", 54 },
                        { "bars", 55 },
                        { "pounds-force-per-square-inch", 56 },
                        { "centimeters-of-water", 57 },
                        { "inches-of-water", 58 },
                        { "millimeters-of-mercury", 59 },
                        { "centimeters-of-mercury", 60 },
                        { "inches-of-mercury", 61 },
                        { "degrees-celsius", 62 },
                        { "degrees-kelvin", 63 },
                        { "degrees-fahrenheit", 64 },
                        { "degree-days-celsius", 65 },
                        { "degree-days-fahrenheit", 66 },
                        { "years", 67 },
                        { "months", 68 },
                        { "weeks", 69 },
                        { "days", 70 },
                        { "hours", 71 },
                        { "minutes", 72 },
                        { "seconds", 73 },
                        { "meters-per-second", 74 },
                        { "kilometers-per-hour", 75 },
                        { "feet-per-second", 76 },
                        { "feet-per-minute", 77 },
                        { "miles-per-hour", 78 },
                        { "cubic-feet", 79 },
                        { "cubic-meters", 80 },
                        { "imperial-gallons", 81 },
                        { "liters", 82 },
                        { "us-gallons", 83 },
                        { "cubic-feet-per-minute", 84 },
                        { "cubic-meters-per-second", 85 },
                        { "imperial-gallons-per-minute", 86 },
                        { "liters-per-second", 87 },
                        { "liters-per-minute", 88 },
                        { "us-gallons-per-minute", 89 },
                        { "degrees-angular", 90 },
                        { "degrees-celsius-per-hour", 91 },
                        { "degrees-celsius-per-minute", 92 },
                        { "degrees-fahrenheit-per-hour", 93 },
                        { "degrees-fahrenheit-per-minute", 94 },
                        { "no-units", 95 },
                        { "parts-per-million", 96 },
                        { "parts-per-billion", 97 },
                        { "percent", 98 },
                        { "percent-per-second", 99 },
                        { "per-minute", 100 },
                        { "per-second", 101 },
                        { "psi-per-degree-fahrenheit", 102 },
                        { "radians", 103 },
                        { "revolutions-per-minute", 104 },
                        { "currency1", 105 },
                        { "currency2", 106 },
                        { "currency3", 107 },
                        { "currency4", 108 },
                        { "currency5", 109 },
                        { "currency6", 110 },
                        { "currency7", 111 },
                        { "currency8", 112 },
                        { "currency9", 113 },
                        { "currency10", 114 },
                        { "square-inches", 115 },
                        { "square-centimeters", 116 },
                        { "btus-per-pound", 117 },
                        { "centimeters", 118 },
                        { "pounds-mass-per-second", 119 },
                        { "delta-degrees-fahrenheit", 120 },
                        { "delta-degrees-kelvin", 121 },
                        { "kilohms", 122 },
                        { "megohms", 123 },
                        { "millivolts", 124 },
                        { "kilojoules-per-kilogram", 125 },
                        { "megajoules", 126 },
                        { "joules-per-degree-kelvin", 127 },
                        { "joules-per-kilogram-degree-kelvin", 128 },
                        { "kilohertz", 129 },
                        { "megahertz", 130 },
                        { "per-hour", 131 },
                        { "milliwatts", 132 },
                        { "hectopascals", 133 },
                        { "millibars", 134 },
                        { "cubic-meters-per-hour", 135 },
                        { "liters-per-hour", 136 },
                        { "kilowatt-hours-per-square-meter", 137 },
                        { "kilowatt-hours-per-square-foot", 138 },
                        { "megajoules-per-square-meter", 139 },
                        { "megajoules-per-square-foot", 140 },
                        { "watts-per-square-meter-degree-kelvin", 141 },
                        { "cubic-feet-per-second", 142 },
                        { "percent-obscuration-per-foot", 143 },
                        { "percent-obscuration-per-meter", 144 },
                        { "milliohms", 145 },
                        { "megawatt-hours", 146 },
                        { "kilo-btus", 147 },
                        { "mega-btus", 148 },
                        { "kilojoules-per-kilogram-dry-air", 149 },
                        { "megajoules-per-kilogram-dry-air", 150 },
                        { "kilojoules-per-degree-kelvin", 151 },
                        { "megajoules-per-degree-kelvin", 152 },
                        { "newton", 153 },
                        { "grams-per-second", 154 },
                        { "grams-per-minute", 155 },
                        { "tons-per-hour", 156 },
                        { "kilo-btus-per-hour", 157 },
                        { "hundredths-seconds", 158 },
                        { "milliseconds", 159 },
                        { "newton-meters", 160 },
                        { "millimeters-per-second", 161 },
                        { "millimeters-per-minute", 162 },
                        { "meters-per-minute", 163 },
                        { "meters-per-hour", 164 },
                        { "cubic-meters-per-minute", 165 },
                        { "meters-per-second-per-second", 166 },
                        { "amperes-per-meter", 167 },
                        { "amperes-per-square-meter", 168 },
                        { "ampere-square-meters", 169 },
                        { "farads", 170 },
                        { "henrys", 171 },
                        { "ohm-meters", 172 },
                        { "siemens", 173 },
                        { "siemens-per-meter", 174 },
                        { "teslas", 175 },
                        { "volts-per-degree-kelvin", 176 },
                        { "volts-per-meter", 177 },
                        { "webers", 178 },
                        { "candelas", 179 },
                        { "candelas-per-square-meter", 180 },
                        { "degrees-kelvin-per-hour", 181 },
                        { "degrees-kelvin-per-minute", 182 },
                        { "joule-seconds", 183 },
                        { "radians-per-second", 184 },
                        { "square-meters-per-newton", 185 },
                        { "kilograms-per-cubic-meter", 186 },
                        { "newton-seconds", 187 },
                        { "newtons-per-meter", 188 },
                        { "watts-per-meter-per-degree-kelvin", 189 }
                    }
                },
                {
                    "program-state",
                    new Dictionary<string, uint>() {
                        { "idle", 0 },
                        { "loading", 1 },
                        { "running", 2 },
                        { "waiting", 3 },
                        { "halted", 4 },
                        { "unloading", 5 },
                        { "unknown-program-state", 6 }
                    }
                },
                {
                    "hdlog-format",
                    new Dictionary<string, uint>() {
                        { "dec.0", 0 },
                        { "dec.1", 1 },
                        { "dec.2", 2 }
                    }
                },
                {
                    "segmentation-supported",
                    new Dictionary<string, uint>() {
                        { "segmented-both",0 },
                        { "segmented-transmit",1 },
                        { "segmented-receive",2 },
                        { "no-segmentation",3 }
                    }
                },
                {
                    "standard",
                    new Dictionary<string, uint>() {
                        { "rev 14", 2014 }
                    }
                },
                {
                    "backup-and-restore-state",
                    new Dictionary<string, uint>() {
                        { "idle", 0 },
                        { "preparing-for-backup", 1 },
                        { "preparing-for-restore", 2 },
                        { "performing-a-backup", 3 },
                        { "performing-a-restore", 4 },
                        { "backup-failure", 5 },
                        { "restore-failure", 6 }
                    }
                },
                {
                    "reason-for-halt",
                    new Dictionary<string, uint>() {
                        { "normal", 0 },
                        { "load-failed", 1 },
                        { "internal", 2 },
                        { "program", 3 },
                        { "other", 4 },
                        { "unknown-program-error", 5 },
                        { "reserved-program-error", 6 },
                        { "proprietary-program-error", 7 }
                    }
                },
                {
                    "logging-type",
                    new Dictionary<string, uint>() {
                        { "polled",0 },
                        { "cov",1 },
                        { "triggered",2 }
                    }
                },
                {
                    "binarypv",
                    new Dictionary<string, uint>() {
                        { "inactive",0 },
                        { "active",1 }
                    }
                },
                {
                    "filesystem",
                    new Dictionary<string, uint>() {
                        {"m1_flash",0 },
                        { "m2_flash",1 },
                        { "sl0flash",2 },
                        { "sl1flash",3 },
                        { "sl2flash",4 },
                        { "sl3flash",5 },
                        { "intflash",6 },
                        { "custom",7 }
                    }
                },
                {
                    "action",
                    new Dictionary<string, uint>(){
                        {"direct",0 },
                        { "reverse",1 }
                    }
                },
                {
                    "system-status",
                    new Dictionary<string, uint>(){
                        { "operational", 0 },
                        { "operational-read-only", 1 },
                        { "download-required", 2 },
                        { "donwload-in-progress", 3 },
                        { "non-operational", 4 },
                        { "backup-in-progress", 5 }
                    }
                },
                {
                    "property",
                    new Dictionary<string,uint>(){
                        {"present-value",0 }
                    }
                },
                {
                    "objectnames",
                    new Dictionary<string,uint>(){
                        {"analog input",0 },
                        { "analog output",1 },
                        { "analog value",2 },
                        { "binary input",3 },
                        { "binary output",4 },
                        { "binary value",5 },
                        { "calendar",6 },
                        { "command",7 },
                        { "device",8 },
                        { "event-enrollment",9 },
                        { "file",10 },
                        { "group",11 },
                        { "loop",12 },
                        { "multistate input",13 },
                        { "multistate output",14 },
                        { "notification class",15 },
                        { "program",16 },
                        { "schedule",17 },
                        { "averaging",18 },
                        { "multistate value",19 },
                        { "trend log",20 },
                        { "life safety point",21 },
                        { "life safety zone",22 },
                        { "accumulator",23 },
                        { "pulse converter",24 },
                        { "event log",25 },
                        { "trend log multiple",27 },
                        { "structured view",29 }
                    }
                },
                {
                    "objecttype",
                    new Dictionary<string,uint>() {
                    { "ai",0 },
                    { "ao",1 },
                    { "av",2 },
                    { "bi",3 },
                    { "bo",4 },
                    { "bv",5 },
                    { "ca",6 },
                    { "co",7 },
                    { "de",8 },
                    { "ee",9 },
                    { "fi",10 },
                    { "go",11 },
                    { "lo",12 },
                    { "mi",13 },
                    { "mo",14 },
                    { "nc",15 },
                    { "po",16 },
                    { "sc",17 },
                    { "ag",18 },
                    { "mv",19 },
                    { "tr",20 },
                    { "lp",21 },
                    { "lz",22 },
                    { "ac",23 },
                    { "pc",24 },
                    { "el",25 },
                    { "tr-m",27 },
                    { "sc-a",17 },
                    { "sc-m",17 },
                    { "sv",29 },
                    { "sc-b",17 }
                    }
                }
            };

            // Reverse table, with the same list names as the forward table. A number can be a key
            // only once per list, so where the forward table sends several names to one number,
            // only one name comes back: 480 gives "ptp", 1476 gives "bacnet/ip" and 17 gives "sc".
            // Traced: "ms/tp" gives 480, which gives "ptp", so "arcnet", "ms/tp",
            // "bacnet/ethernet", "sc-a", "sc-m" and "sc-b" never come back from a number. Gaps
            // match the forward table, so event-type 7 or objectnames 26 are not found. A new
            // entry must be added here as well as forward, or lookups work one way only.
            Name2Id2Name = new Dictionary<string, Dictionary<uint, string>>() {
                {
                    "node-type",
                    new Dictionary<uint, string>() {
                        { 0, "unknown" },
                        { 1, "system" },
                        { 2, "network" },
                        { 3, "device" },
                        { 4, "organizational" },
                        { 5, "area" },
                        { 6, "equipment" },
                        { 7, "point" },
                        { 8, "collection" },
                        { 9, "property" },
                        { 10, "functional" },
                        { 11, "other" }
                    }
                },
                {
                    "reliability",
                    new Dictionary<uint, string>() {
                        { 0, "no-fault-detected" },
                        { 1, "no-sensor" },
                        { 2, "over-range" },
                        { 3, "under-range" },
                        { 4, "open-loop" },
                        { 5, "shorted-loop" },
                        { 6, "no-output" },
                        { 7, "unreliable-other" },
                        { 8, "process-error" },
                        { 9, "multi-state-fault" },
                        { 10, "configuration-error" }
                    }
                },
                {
                    "notify-type",
                    new Dictionary<uint, string>() {
                        { 0,  "alarm"},
                        { 1,  "event"},
                        { 2,  "ack-notification"}
                    }
                },
                {
                    "event-type",
                    new Dictionary<uint, string>() {
                        { 0, "change-of-bistring" },
                        { 1, "change-of-state" },
                        { 2, "change-of-value" },
                        { 3, "command-failure" },
                        { 4, "floating-limit" },
                        { 5, "out-of-range" },
                        { 6, "complex-event-type" },
                        { 8, "change-of-life-safety" },
                        { 9, "extended" },
                        { 10, "buffer-ready" },
                        { 11, "unsigned-range" }
                    }
                },
                {
                    "polarity",
                    new Dictionary<uint, string>() {
                        { 0, "normal" },
                        { 1, "reverse" }
                    }
                },
                {
                    "event-state",
                    new Dictionary<uint, string>() {
                        { 0, "normal" },
                        { 1, "fault" },
                        { 2, "offnormal" },
                        { 3, "high-limit" },
                        { 4, "low-limit" },
                        { 5, "life-safety-alarm" }
                    }
                },
                {
                    "file-access-method",
                    new Dictionary<uint, string>() {
                        { 0, "record-access" },
                        { 1, "stream-access" }
                    }
                },
                {
                    "trm_logging",
                    new Dictionary<uint, string>() {
                        { 0, "polled" },
                        { 2, "triggered" }
                    }
                },
                {
                    "apdulength",
                    new Dictionary<uint,string>(){
                        { 480,"ptp" },
                        { 1476, "bacnet/ip" },
                        { 206,"lontalk" }
                    }
                },
                {
                    "units",
                    new Dictionary<uint,string>() {
                        { 0, "square-meters" },
                        { 1, "square-feet" },
                        { 2, "milliamperes" },
                        { 3, "amperes" },
                        { 4, "ohms" },
                        { 5, "volts" },
                        { 6, "kilovolts" },
                        { 7, "megavolts" },
                        { 8, "volt-amperes" },
                        { 9, "kilovolt-amperes" },
                        { 10, "megavolt-amperes" },
                        { 11, "volt-amperes-reactive" },
                        { 12, "kilovolt-amperes-reactive" },
                        { 13, "megavolt-amperes-reactive" },
                        { 14, "degrees-phase" },
                        { 15, "power-factor" },
                        { 16, "joules" },
                        { 17, "kilojoules" },
                        { 18, "watt-hours" },
                        { 19, "kilowatt-hours" },
                        { 20, "btus" },
                        { 21, "therms" },
                        { 22, "ton-hours" },
                        { 23, "joules-per-kilogram-dry-air" },
                        { 24, "btus-per-pound-dry-air" },
                        { 25, "cycles-per-hour" },
                        { 26, "cycles-per-minute" },
                        { 27, "hertz" },
                        { 28, "grams-of-water-per-kilogram-dry-air" },
                        { 29, "percent-relative-humidity" },
                        { 30, "millimeters" },
                        { 31, "meters" },
                        { 32, "inches" },
                        { 33, "feet" },
                        { 34, "watts-per-square-foot" },
                        { 35, "watts-per-square-meter" },
                        { 36, "lumens" },
                        { 37, "luxes" },
                        { 38, "foot-candles" },
                        { 39, "kilograms" },
                        { 40, "pounds-mass" },
                        { 41, "tons" },
                        { 42, "kilograms-per-second" },
                        { 43, "kilograms-per-minute" },
                        { 44, "kilograms-per-hour" },
                        { 45, "pounds-mass-per-minute" },
                        { 46, "pounds-mass-per-hour" },
                        { 47, "watts" },
                        { 48, "kilowatts" },
                        { 49, "megawatts" },
                        { 50, "btus-per-hour" },
                        { 51, "horsepower" },
                        { 52, "tons-refrigeration" },
                        { 53, "pascals" },
                        { 54, "kilopascals" },
                        { 55, "bars" },
                        { 56, "pounds-force-per-square-inch" },
                        { 57, "centimeters-of-water" },
                        { 58, "inches-of-water" },
                        { 59, "millimeters-of-mercury" },
                        { 60, "centimeters-of-mercury" },
                        { 61, "inches-of-mercury" },
                        { 62, "degrees-celsius" },
                        { 63, "degrees-kelvin" },
                        { 64, "degrees-fahrenheit" },
                        { 65, "degree-days-celsius" },
                        { 66, "degree-days-fahrenheit" },
                        { 67, "years" },
                        { 68, "months" },
                        { 69, "weeks" },
                        { 70, "days" },
                        { 71, "hours" },
                        { 72, "minutes" },
                        { 73, "seconds" },
                        { 74, "meters-per-second" },
                        { 75, "kilometers-per-hour" },
                        { 76, "feet-per-second" },
                        { 77, "feet-per-minute" },
                        { 78, "miles-per-hour" },
                        { 79, "cubic-feet" },
                        { 80, "cubic-meters" },
                        { 81, "imperial-gallons" },
                        { 82, "liters" },
                        { 83, "us-gallons" },
                        { 84, "cubic-feet-per-minute" },
                        { 85, "cubic-meters-per-second" },
                        { 86, "imperial-gallons-per-minute" },
                        { 87, "liters-per-second" },
                        { 88, "liters-per-minute" },
                        { 89, "us-gallons-per-minute" },
                        { 90, "degrees-angular" },
                        { 91, "degrees-celsius-per-hour" },
                        { 92, "degrees-celsius-per-minute" },
                        { 93, "degrees-fahrenheit-per-hour" },
                        { 94, "degrees-fahrenheit-per-minute" },
                        { 95, "no-units" },
                        { 96, "parts-per-million" },
                        { 97, "parts-per-billion" },
                        { 98, "percent" },
                        { 99, "percent-per-second" },
                        { 100, "per-minute" },
                        { 101, "per-second" },
                        { 102, "psi-per-degree-fahrenheit" },
                        { 103, "radians" },
                        { 104, "revolutions-per-minute" },
                        { 105, "currency1" },
                        { 106, "currency2" },
                        { 107, "currency3" },
                        { 108, "currency4" },
                        { 109, "currency5" },
                        { 110, "currency6" },
                        { 111, "currency7" },
                        { 112, "currency8" },
                        { 113, "currency9" },
                        { 114, "currency10" },
                        { 115, "square-inches" },
                        { 116, "square-centimeters" },
                        { 117, "btus-per-pound" },
                        { 118, "centimeters" },
                        { 119, "pounds-mass-per-second" },
                        { 120, "delta-degrees-fahrenheit" },
                        { 121, "delta-degrees-kelvin" },
                        { 122, "kilohms" },
                        { 123, "megohms" },
                        { 124, "millivolts" },
                        { 125, "kilojoules-per-kilogram" },
                        { 126, "megajoules" },
                        { 127, "joules-per-degree-kelvin" },
                        { 128, "joules-per-kilogram-degree-kelvin" },
                        { 129, "kilohertz" },
                        { 130, "megahertz" },
                        { 131, "per-hour" },
                        { 132, "milliwatts" },
                        { 133, "hectopascals" },
                        { 134, "millibars" },
                        { 135, "cubic-meters-per-hour" },
                        { 136, "liters-per-hour" },
                        { 137, "kilowatt-hours-per-square-meter" },
                        { 138, "kilowatt-hours-per-square-foot" },
                        { 139, "megajoules-per-square-meter" },
                        { 140, "megajoules-per-square-foot" },
                        { 141, "watts-per-square-meter-degree-kelvin" },
                        { 142, "cubic-feet-per-second" },
                        { 143, "percent-obscuration-per-foot" },
                        { 144, "percent-obscuration-per-meter" },
                        { 145, "milliohms" },
                        { 146, "megawatt-hours" },
                        { 147, "kilo-btus" },
                        { 148, "mega-btus" },
                        { 149, "kilojoules-per-kilogram-dry-air" },
                        { 150, "megajoules-per-kilogram-dry-air" },
                        { 151, "kilojoules-per-degree-kelvin" },
                        { 152, "megajoules-per-degree-kelvin" },
                        { 153, "newton" },
                        { 154, "grams-per-second" },
                        { 155, "grams-per-minute" },
                        { 156, "tons-per-hour" },
                        { 157, "kilo-btus-per-hour" },
                        { 158, "hundredths-seconds" },
                        { 159, "milliseconds" },
                        { 160, "newton-meters" },
                        { 161, "millimeters-per-second" },
                        { 162, "millimeters-per-minute" },
                        { 163, "meters-per-minute" },
                        { 164, "meters-per-hour" },
                        { 165, "cubic-meters-per-minute" },
                        { 166, "meters-per-second-per-second" },
                        { 167, "amperes-per-meter" },
                        { 168, "amperes-per-square-meter" },
                        { 169, "ampere-square-meters" },
                        { 170, "farads" },
                        { 171, "henrys" },
                        { 172, "ohm-meters" },
                        { 173, "siemens" },
                        { 174, "siemens-per-meter" },
                        { 175, "teslas" },
                        { 176, "volts-per-degree-kelvin" },
                        { 177, "volts-per-meter" },
                        { 178, "webers" },
                        { 179, "candelas" },
                        { 180, "candelas-per-square-meter" },
                        { 181, "degrees-kelvin-per-hour" },
                        { 182, "degrees-kelvin-per-minute" },
                        { 183, "joule-seconds" },
                        { 184, "radians-per-second" },
                        { 185, "square-meters-per-newton" },
                        { 186, "kilograms-per-cubic-meter" },
                        { 187, "newton-seconds" },
                        { 188, "newtons-per-meter" },
                        { 189, "watts-per-meter-per-degree-kelvin" }
                    }
                },
                {
                    "program-state",
                    new Dictionary<uint,string>() {
                        { 0, "idle" },
                        { 1, "loading" },
                        { 2, "running" },
                        { 3, "waiting" },
                        { 4, "halted" },
                        { 5, "unloading" },
                        { 6, "unknown-program-state" }
                    }
                },
                {
                    "hdlog-format",
                    new Dictionary<uint, string>() {
                        { 0, "dec.0" },
                        { 1, "dec.1" },
                        { 2, "dec.2" }
                    }
                },
                {
                    "segmentation-supported",
                    new Dictionary<uint, string>() {
                        { 0 ,"segmented-both"},
                        { 1 ,"segmented-transmit"},
                        { 2 ,"segmented-receive"},
                        { 3 ,"no-segmentation"}
                    }
                },
                {
                    "standard",
                    new Dictionary<uint, string>() {
                        { 2014, "rev 14"}
                    }
                },
                {
                    "backup-and-restore-state",
                    new Dictionary<uint, string>() {
                        { 0, "idle" },
                        { 1, "preparing-for-backup" },
                        { 2, "preparing-for-restore" },
                        { 3, "performing-a-backup" },
                        { 4, "performing-a-restore" },
                        { 5, "backup-failure" },
                        { 6, "restore-failure" }
                    }
                },
                {
                    "reason-for-halt",
                    new Dictionary<uint, string>() {
                        { 0 ,"normal"},
                        { 1 ,"load-failed"},
                        { 2 ,"internal"},
                        { 3 ,"program"},
                        { 4 ,"other"},
                        { 5 ,"unknown-program-error"},
                        { 6 ,"reserved-program-error"},
                        { 7 ,"proprietary-program-error"}
                    }
                },
                {
                    "logging-type",
                    new Dictionary<uint,string>() {
                        { 0, "polled" },
                        { 1,"cov" },
                        { 2, "triggered" }
                    }
                },
                {
                    "binarypv",
                    new Dictionary<uint, string>() {
                        { 0 ,"inactive"},
                        { 1 ,"active"}
                    }
                },
                {
                    "filesystem",
                    new Dictionary<uint,string>() {
                        {0, "m1_flash"},
                        { 1, "m2_flash"},
                        { 2, "sl0flash" },
                        { 3, "sl1flash" },
                        { 4, "sl2flash" },
                        { 5, "sl3flash" },
                        { 6, "intflash" },
                        { 7, "custom" }
                    }
                },
                {
                    "action",
                    new Dictionary<uint,string>(){
                        { 0, "direct"},
                        { 1, "reverse" }
                    }
                },
                {
                    "system-status",
                    new Dictionary<uint,string>(){
                        { 0, "operational" },
                        { 1, "operational-read-only" },
                        { 2, "download-required" },
                        { 3, "donwload-in-progress" },
                        { 4, "non-operational" },
                        { 5, "backup-in-progress" }
                    }
                },
                {
                    "property",
                    new Dictionary<uint,string>(){
                        { 0, "present-value" }
                    }
                },
                {
                    "objectnames",
                    new Dictionary<uint,string>(){
                        { 0, "analog input" },
                        { 1, "analog output" },
                        { 2, "analog value" },
                        { 3, "binary input" },
                        { 4, "binary output" },
                        { 5, "binary value" },
                        { 6, "calendar" },
                        { 7, "command" },
                        { 8, "device" },
                        { 9, "event-enrollment" },
                        { 10, "file" },
                        { 11, "group" },
                        { 12, "loop" },
                        { 13, "multistate input" },
                        { 14, "multistate output" },
                        { 15, "notification class" },
                        { 16, "program" },
                        { 17, "schedule" },
                        { 18, "averaging" },
                        { 19, "multistate value" },
                        { 20, "trend log" },
                        { 21, "life safety point" },
                        { 22, "life safety zone" },
                        { 23, "accumulator" },
                        { 24, "pulse converter" },
                        { 25, "event log" },
                        { 27, "trend log multiple" },
                        { 29, "structured view" }

                    }
                },
                {
                    "objecttype",
                    new Dictionary<uint,string>() {
                        { 0, "ai" },
                        { 1, "ao" },
                        { 2, "av" },
                        { 3, "bi" },
                        { 4, "bo" },
                        { 5, "bv" },
                        { 6, "ca" },
                        { 7, "co" },
                        { 8, "de" },
                        { 9, "ee" },
                        { 10, "fi" },
                        { 11, "go" },
                        { 12, "lo" },
                        { 13, "mi" },
                        { 14, "mo" },
                        { 15, "nc" },
                        { 16, "po" },
                        { 17, "sc" },
                        { 18, "ag" },
                        { 19, "mv" },
                        { 20, "tr" },
                        { 21, "lp" },
                        { 22, "lz" },
                        { 23, "ac" },
                        { 24, "pc" },
                        { 25, "el" },
                        { 27, "tr-m" },
                        { 29, "sv" }
                    }
                }
            };
        }

        /// <summary>
        /// Outer key is the list name, inner key the entry name, value the number. The public
        /// setter lets callers swap the whole table at run time. The string overload of TryGetValue
        /// reads this property on each call, so a replacement applies from the next call on. If it
        /// is set to null, that overload throws NullReferenceException instead of returning false.
        /// </summary>
        public static Dictionary<string, Dictionary<string, uint>> Name2Name2Id { get; set; }
        /// <summary>
        /// Outer key is the list name, inner key the number, value the entry name. Only the uint
        /// overload of TryGetValue reads it. It is filled independently of Name2Name2Id, so
        /// replacing or editing one table leaves the other unchanged. Null here makes the uint
        /// overload throw NullReferenceException.
        /// </summary>
        public static Dictionary<string, Dictionary<uint, string>> Name2Id2Name { get; set; }

        /// <summary>
        /// Looks up a name and gives its number; returns true only when both the list and the entry
        /// exist. Examples: ("units", "degrees-celsius") gives true and 62; ("event-type",
        /// "extended") gives 9; ("Units", "degrees-celsius") gives false and 0. A null propertyName
        /// or enumName makes Dictionary throw ArgumentNullException. Many lists use 0 as a real
        /// number ("unknown" in node-type, "normal" in polarity), so callers must test the return
        /// value, not enumValue, to tell a miss from a hit.
        /// </summary>
        public static bool TryGetValue(string propertyName, string enumName, out uint enumValue) {
            // An out parameter must be assigned on every path. When the list name is unknown, the
            // inner lookup never runs and this 0 is what the caller receives.
            enumValue = 0;
            // The && short-circuits, so the entry lookup runs only after the list is found; dict
            // is usable only on that branch. The inner TryGetValue overwrites enumValue, and on a
            // missing entry it sets it to 0, so a false result always leaves 0.
            return Name2Name2Id.TryGetValue(propertyName, out Dictionary<string,uint> dict) && dict.TryGetValue(enumName, out enumValue);
        }
         
        /// <summary>
        /// Looks up a number and gives its name; true only when both the list and the number exist.
        /// Examples: ("units", 62) gives "degrees-celsius"; ("apdulength", 480) gives "ptp";
        /// ("event-type", 7) gives false. A null propertyName throws ArgumentNullException. A uint
        /// argument cannot be null, so the number never causes a throw.
        /// </summary>
        public static bool TryGetValue(string propertyName, uint enumValue, out string enumName) {
            // Empty survives only when the list name is unknown. If the list exists but lacks the
            // number, Dictionary.TryGetValue sets the out string to its default, null. On false,
            // enumName is therefore empty or null depending on which lookup missed; callers should
            // rely on the return value or string.IsNullOrEmpty.
            enumName = String.Empty;
            // Short-circuit as in the other overload: the number is looked up only inside a found
            // list, and dict is valid only on that branch.
            return Name2Id2Name.TryGetValue(propertyName, out Dictionary<uint, string> dict) && dict.TryGetValue(enumValue, out enumName);
        }
    }
}
