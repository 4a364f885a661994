/*
 * Holds compile-time version constants, each given bare and with a leading "V" that is built by
 * constant concatenation, so each pair stays in step.
 */
namespace ElveRo.PG5 {
    class VERSION_INFO {
        public const bool PG5_DOLLAR_VERSION = false;

        public const string PG5_MAJOR_MINOR            = "22";
        public const string PG5_V_MAJOR_MINOR          = "V" + PG5_MAJOR_MINOR;

        public const string PG5_MAJOR_DOT_MINOR          = "2.2";
        public const string PG5_V_MAJOR_DOT_MINOR      = "V" + PG5_MAJOR_DOT_MINOR;

        /// <summary>
        /// This literal is not derived from PG5_MAJOR_DOT_MINOR, so the two must be edited
        /// together.
        /// </summary>
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.2.235";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V" + PG5_MAJOR_DOT_MINOR_DOT_BUILD;
    }
}
