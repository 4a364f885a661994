using System;
using System.Text.RegularExpressions;

namespace GalraRo.Components
{
    public static class StaticStr {
	    /// <summary>
	    /// Matches any run of whitespace, including tabs and line breaks, so all of it is stripped.
	    /// </summary>
	    private static readonly Regex ws = new Regex("\\s+");

		// Unquotes a string, removing optional outer double quotes
		public static string Unquote(this string s) {
			// The length check keeps a lone quote from being cut, since it both starts and ends
			// with a quote.
			return Hasquote(s) && s.Length >= 2 ? s.Substring(1, s.Length - 2) : s;
		}
		
		// Returns true if the string has double quotes around it
		public static bool Hasquote(this string s) {
			return s.StartsWith("\"") && s.EndsWith("\"");
		}

		public static string RemoveWhiteSpace(this string s)
		{
		    return ws.Replace(s, string.Empty);
		}
	}
}
