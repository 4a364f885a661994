/*
 * Fixed version constants in several spellings of one version; being const, they are compiled into
 * any code that reads them.
 */
using System;

namespace ElveRo.PG5
{
	internal class VERSION_INFO
	{
	    public const bool PG5_DOLLAR_VERSION		= false;

	    public const String PG5_MAJOR_MINOR			= "22";
	    public const String PG5_V_MAJOR_MINOR		= "V22";
		public const String PG5_MAJOR_DOT_MINOR		= "2.2";
		public const String PG5_V_MAJOR_DOT_MINOR	= "V2.2";

		public const String PG5_MAJOR_DOT_MINOR_DOT_BUILD	= "2.2.235";
		public const String PG5_V_MAJOR_DOT_MINOR_DOT_BUILD	= "V2.2.235";
	}
}
