// Stand-in for the maker's ElveRo.PG5.CSV.CSVReader (saialib52.dll): reads records of
// separator-delimited fields from a text reader. A field may be enclosed in quote characters;
// inside it the separator and line breaks are plain text and a doubled quote stands for one.
// The enclosing quotes are removed; white space outside quotes stays in the field.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElveRo.PG5.CSV
{
    /// <summary>
    /// Reads one CSV record after another.
    /// </summary>
    public class CSVReader
    {
        private readonly TextReader reader;
        private readonly char separator;
        private readonly char quote;
        private readonly bool skipEmptyLines;

        /// <summary>
        /// Reads from <paramref name="reader"/>; <paramref name="skipEmptyLines"/> passes over
        /// blank lines instead of returning them as a record of one empty field.
        /// </summary>
        public CSVReader(TextReader reader, char separator, char quote, bool skipEmptyLines)
        {
            this.reader = reader;
            this.separator = separator;
            this.quote = quote;
            this.skipEmptyLines = skipEmptyLines;
        }

        /// <summary>
        /// The fields of the next record, or null at the end of the text.
        /// </summary>
        public string[] NextLine()
        {
            string line = reader.ReadLine();
            while (line != null && skipEmptyLines && line.Trim().Length == 0)
            {
                line = reader.ReadLine();
            }
            if (line == null)
            {
                return null;
            }

            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            int i = 0;
            while (true)
            {
                if (i >= line.Length)
                {
                    if (!inQuotes)
                    {
                        break;
                    }
                    // A quoted field goes on in the next line.
                    string next = reader.ReadLine();
                    if (next == null)
                    {
                        break;
                    }
                    field.Append('\n');
                    line = next;
                    i = 0;
                    continue;
                }

                char c = line[i++];
                if (inQuotes)
                {
                    if (c != quote)
                    {
                        field.Append(c);
                    }
                    else if (i < line.Length && line[i] == quote)
                    {
                        field.Append(quote);
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (c == quote)
                {
                    inQuotes = true;
                }
                else if (c == separator)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
