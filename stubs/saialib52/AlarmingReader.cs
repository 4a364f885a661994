// Stand-in for the maker's ElveRo.PG5.Alarming.AlarmingReader (saialib52.dll): reads the alarm
// texts of a DDC alarming file, one "key;text" a line (e.g. "A.Alarm.List1.MyName_1;Pump fault").
// Blank lines and lines without ';' are skipped; for a repeated key the first line counts.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElveRo.PG5.Alarming
{
    public class AlarmingReader
    {
        private readonly string file;

        public AlarmingReader(string file)
        {
            this.file = file;
        }

        public Dictionary<string, string> RetrieveAlarmTexts()
        {
            var texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file, Encoding.Default))
            {
                int separator = line.IndexOf(';');
                if (separator <= 0)
                {
                    continue;
                }

                string key = line.Substring(0, separator).Trim();
                if (!texts.ContainsKey(key))
                {
                    texts.Add(key, line.Substring(separator + 1).Trim());
                }
            }
            return texts;
        }
    }
}
