using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using SolviNor;

namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    /// <summary>
    /// Reads a BACnet file (.bnt) into its entries in file order and writes them back. Object
    /// sections become objects with their "key = value" lines; the [header], comments, blank
    /// lines and whatever else stands outside an object are kept as text.
    /// </summary>
    internal class BacnetFileReaderWriter : IReader<List<IBacnetFileEntry>, BacnetFileReaderWriter.BacnetFile>,
                                            IWriter<BacnetFileReaderWriter.BacnetFile, List<IBacnetFileEntry>>
    {
        /// <summary>
        /// A BACnet file and the side of the merge it belongs to.
        /// </summary>
        internal class BacnetFile
        {
            internal string Path { get; private set; }
            internal FileSource Source { get; private set; }

            internal BacnetFile(string path, FileSource source)
            {
                Path = path;
                Source = source;
            }
        }

        private const string HeaderSection = "header";
        private const string DeviceType = "DE";
        private static readonly Regex ServerObjectRe = new Regex(@"^([A-Za-z][\w-]*)\s+(\d+)$");
        private static readonly Regex ClientObjectRe = new Regex(@"^(\d+)\.([A-Za-z][\w-]*)\s+(\d+)$");
        private static readonly Regex CharacterSetRe = new Regex(@"^\s*character_set\s*=\s*(.*?)\s*$", RegexOptions.IgnoreCase);

        private readonly BacnetTypes _types;

        internal BacnetFileReaderWriter(BacnetTypes types)
        {
            _types = types;
        }

        /// <summary>
        /// A missing file gives an empty list.
        /// </summary>
        public List<IBacnetFileEntry> Read(BacnetFile file)
        {
            var entries = new List<IBacnetFileEntry>();
            if (!File.Exists(file.Path))
            {
                return entries;
            }

            var lines = File.ReadAllLines(file.Path, GetEncoding(BntUtils.GetCharacterSet(file.Path)));
            List<string> text = null;
            ObjectEntry current = null;

            foreach (var line in lines)
            {
                var trimmed = line.Trim();

                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    var title = trimmed.Substring(1, trimmed.Length - 2).Trim();
                    if (title.Equals(HeaderSection, StringComparison.OrdinalIgnoreCase))
                    {
                        current = null;
                        text = AddText(entries, text, file.Source, line);
                    }
                    else
                    {
                        text = null;
                        current = CreateObject(title, file.Source);
                        entries.Add(current);
                    }
                    continue;
                }

                if (current != null)
                {
                    // Blank lines inside an object are dropped (Write puts one after each object);
                    // a comment ends the object, "#@key = value" lines carry client data.
                    if (trimmed.Length == 0)
                    {
                        continue;
                    }

                    int separator = trimmed.IndexOf('=');
                    bool comment = trimmed.StartsWith(";") || (trimmed.StartsWith("#") && !trimmed.StartsWith("#@"));
                    if (!comment && separator > 0)
                    {
                        current.Properties[trimmed.Substring(0, separator).Trim()] = trimmed.Substring(separator + 1).Trim();
                        continue;
                    }

                    current = null;
                }

                text = AddText(entries, text, file.Source, line);
            }

            return entries;
        }

        public void Write(BacnetFile file, List<IBacnetFileEntry> entries)
        {
            var lines = new List<string>();

            foreach (var entry in entries)
            {
                var textEntry = entry as TextEntry;
                if (textEntry != null)
                {
                    lines.AddRange(textEntry.GetLines());
                    continue;
                }

                var objectEntry = entry as ObjectEntry;
                if (objectEntry != null)
                {
                    lines.Add(string.Format("[{0}]", objectEntry.GetTitle()));
                    lines.AddRange(objectEntry.Properties.Select(p => string.Format("{0} = {1}", p.Key, p.Value)));
                    lines.Add(string.Empty);
                }
            }

            // Written without a byte order mark, which would hide a first [header] line from
            // header readers.
            var characterSet = lines.Select(l => CharacterSetRe.Match(l)).FirstOrDefault(m => m.Success);
            var encoding = GetEncoding(characterSet == null ? null : characterSet.Groups[1].Value);
            File.WriteAllBytes(file.Path, encoding.GetBytes(string.Join(Environment.NewLine, lines) + Environment.NewLine));
        }

        private static List<string> AddText(List<IBacnetFileEntry> entries, List<string> text, FileSource source, string line)
        {
            if (text == null)
            {
                text = new List<string>();
                entries.Add(new TextEntry(text, source));
            }

            text.Add(line);
            return text;
        }

        /// <summary>
        /// [DE n] is the device, [T n] an object of a known type, [d.T n] a client object;
        /// anything else is kept as an undefined object under its title.
        /// </summary>
        private ObjectEntry CreateObject(string title, FileSource source)
        {
            var match = ServerObjectRe.Match(title);
            if (match.Success)
            {
                var type = match.Groups[1].Value;
                uint index;
                if (uint.TryParse(match.Groups[2].Value, out index))
                {
                    if (type.Equals(DeviceType, StringComparison.OrdinalIgnoreCase))
                    {
                        return new DeviceObject(type, index, source);
                    }

                    if (_types.IsValidType(type))
                    {
                        return new BacnetObject(type, index, _types.GetFullFamilyname(type), source);
                    }
                }
            }

            match = ClientObjectRe.Match(title);
            if (match.Success)
            {
                uint client, index;
                if (uint.TryParse(match.Groups[1].Value, out client) && uint.TryParse(match.Groups[3].Value, out index))
                {
                    return new ClientObject(client, match.Groups[2].Value, index, source);
                }
            }

            return new UndefinedObject(title, source);
        }

        /// <summary>
        /// The header's character_set: "utf-8" reads and writes UTF-8, anything else the system
        /// code page.
        /// </summary>
        private static Encoding GetEncoding(string characterSet)
        {
            if (!string.IsNullOrEmpty(characterSet) && characterSet.Trim().Equals("utf-8", StringComparison.OrdinalIgnoreCase))
            {
                return new UTF8Encoding(false);
            }

            return Encoding.Default;
        }
    }
}
