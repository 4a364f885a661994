/*
 * Compile-time constants giving one release number in several spellings, with and without a
 * leading V and separators.
 */
namespace ElveRo.PG5 {
    internal class VERSION_INFO {
		public const bool PG5_DOLLAR_VERSION = false;
		public const string PG5_MAJOR_MINOR = "22";
		public const string PG5_V_MAJOR_MINOR = "V22";
		public const string PG5_MAJOR_DOT_MINOR = "2.2";
		public const string PG5_V_MAJOR_DOT_MINOR = "V2.2";
		public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.2.235";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.2.235";
    }
}
