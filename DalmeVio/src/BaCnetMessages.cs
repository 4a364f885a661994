/*
 * Holds the fixed message texts used in check reports. Those containing {0} or {1} are composite
 * format strings and need that many arguments when formatted.
 */
namespace DalmeVio
{
    class BaCnetMessages
    {
        public const string STD_MSG_REQ_FOR_IR = "must be defined for intrinsic reporting";
        public const string STD_MSG_TODO = "TODO no checking for {0} {1}";
        public const string STD_MSG_REQUIRED = "property must be defined";
        /// <summary>
        /// STD_MSG_STRING_LENGTH takes only the maximum, while STD_MSG_STRING_MIN_MAX takes the
        /// minimum as {0} and the maximum as {1}.
        /// </summary>
        public const string STD_MSG_STRING_LENGTH = "property must be > 0 and <= {0} characters long";
        public const string STD_MSG_STRING_MIN_MAX = "property must be > {0} and <= {1} characters long";
        public const string STD_MSG_STRING_MIN = "property must be > {0} characters long";
        public const string STD_MSG_NO_MAPPING_ALLOWED = "property cannot be mapped to PCD media";
        public const string STD_MSG_MAPPING_REQUIRED = "property must be mapped to PCD media";
        public const string STD_MSG_INVALID_VALUE = "property contains invalid value: \"{0}\"";
        /// <summary>
        /// STD_MSG_UINT_MAX_VAL writes the lower bound 0 into the text, while
        /// STD_MSG_UINT_MIN_MAX_VAL takes both bounds as arguments.
        /// </summary>
        public const string STD_MSG_UINT_MAX_VAL = "property must be >= 0 and <= {0}";
        public const string STD_MSG_UINT_MIN_MAX_VAL = "property must be >= {0} and <= {1}";
        public const string STD_MSG_WRITABLE = "property must be writable";
        public const string STD_MSG_READONLY = "property must be read-only";
        public const string STD_MSG_NO_COMPILE = "Compiler not implemented";
        public const string STD_MSG_FORCE_PRERSITENCE = "property forced to be persitent";
        public const string STD_MSG_REQ_FOR_COV = "is required for cov reporting";
        /// <summary>
        /// The argument names the other property whose presence makes this one required.
        /// </summary>
        public const string STD_MSG_MUST_BE_DEFINED = "is required when {0} is defined";
        public const string STD_MSG_CANNOT_BE_ZERO = "value cannot be 0";
        public const string STD_MSG_ONLY_CLIENT = "property not supported for servers";
    }
}
