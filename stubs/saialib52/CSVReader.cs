// Stand-in for the maker's ElveRo.PG5.CSV.CSVReader (saialib52.dll): reads records of
// separator-delimited fields from a text reader. A field may be enclosed in quote characters;
// inside it the separator and line breaks are plain text and a doubled quote stands for one.
// The enclosing quotes are removed; white space outside quotes stays in the field.
using System.IO;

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

            // A quoted field goes on in the next line while a quote is left open.
            string record = line;
            while (record.Split(quote).Length % 2 == 0 && (line = reader.ReadLine()) != null)
            {
                record += "\n" + line;
            }
            return CSV.ParseLine(record, separator, quote);
        }
    }
}
