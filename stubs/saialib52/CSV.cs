// Stand-in for the maker's ElveRo.PG5.CSV.CSV (saialib52.dll), the part the configurator calls:
// splitting one separated line into fields and joining fields into one line, with quoting.
using System.Collections.Generic;
using System.Text;

namespace ElveRo.PG5.CSV
{
    public static partial class CSV
    {
        /// <summary>
        /// Splits one line at <paramref name="separator"/>. A field that starts with
        /// <paramref name="quote"/> runs to the closing quote; a doubled quote inside it stands for
        /// one quote character.
        /// </summary>
        public static string[] ParseLine(string line, char separator, char quote)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            line = line ?? string.Empty;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inQuotes)
                {
                    if (c != quote)
                        field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == quote)
                        field.Append(line[++i]);
                    else
                        inQuotes = false;
                }
                else if (c == quote)
                    inQuotes = true;
                else if (c == separator)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// Joins <paramref name="fields"/> with <paramref name="separator"/>. A field holding the
        /// separator, the quote or a line break is quoted (every field when
        /// <paramref name="quoteAll"/> is set); a null field is empty.
        /// </summary>
        public static string Output(IEnumerable<string> fields, char separator, char quote, bool quoteAll)
        {
            StringBuilder line = new StringBuilder();
            bool first = true;
            foreach (string f in fields)
            {
                if (!first)
                    line.Append(separator);
                first = false;
                string s = f ?? string.Empty;
                if (quoteAll || s.IndexOf(separator) >= 0 || s.IndexOf(quote) >= 0 || s.IndexOfAny(new[] { '\r', '\n' }) >= 0)
                    line.Append(quote).Append(s.Replace(quote.ToString(), new string(quote, 2))).Append(quote);
                else
                    line.Append(s);
            }
            return line.ToString();
        }
    }
}
