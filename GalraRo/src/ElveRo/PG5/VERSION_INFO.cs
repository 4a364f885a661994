/*
 * Holds one version number as compile-time strings in several formats, each given both bare and
 * with a leading V.
 */
namespace ElveRo.PG5
{
    class VERSION_INFO
    {
        public const bool PG5_DOLLAR_VERSION = false;

        /// <summary>
        /// Major and minor digits run together, so "22" here is "2.2" below.
        /// </summary>
        public const string PG5_MAJOR_MINOR = "22";
        public const string PG5_V_MAJOR_MINOR = "V22";

        //eg 2.3. and V2.3
        public const string PG5_MAJOR_DOT_MINOR = "2.2";
        public const string PG5_V_MAJOR_DOT_MINOR = "V2.2";

        //e.g. 2.3.0 and V2.3.0
        public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.2.235";
        public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.2.235";
    }
}
