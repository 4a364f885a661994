// Stand-in for the maker's ElveRo.PG5.IniFile (saialib52.dll), second part: reading and writing a
// plain INI file ("[section]" lines, "name=value" entries, "#" or ";" comment lines; the comment
// lines before the first section are kept as the file comment) and the edits the add-on makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElveRo.PG5
{
    public partial class IniFile
    {
        /// <summary>
        /// Reads the file; false if it is missing or cannot be read.
        /// </summary>
        public bool Read(string sPath)
        {
            m_sPath = sPath;
            m_sbFileComment.Length = 0;
            m_listSections.Clear();
            try
            {
                m_nLine = 0;
                using (StreamReader sr = new StreamReader(sPath, Encoding.Default, true))
                {
                    while ((m_sLine = sr.ReadLine()) != null)
                    {
                        m_nLine++;
                        int index = skipwhite(0);
                        if (index == -1)
                        {
                            continue;
                        }

                        string line = m_sLine.Trim();
                        if (line[0] == '#' || line[0] == ';')
                        {
                            if (m_listSections.Count == 0)
                            {
                                m_sbFileComment.AppendLine(m_sLine);
                            }
                            continue;
                        }

                        if (line[0] == '[' && line.EndsWith("]"))
                        {
                            AddSection(line.Substring(1, line.Length - 2).Trim());
                            continue;
                        }

                        int separator = line.IndexOf('=');
                        if (separator > 0 && m_listSections.Count > 0)
                        {
                            m_listSections[m_listSections.Count - 1].listEntries.Add(new ENTRYVALUE
                            {
                                sEntry = line.Substring(0, separator).Trim(),
                                sValue = line.Substring(separator + 1).Trim()
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the file comment and every section with its entries; false if the file cannot
        /// be written.
        /// </summary>
        public bool Write(string sPath)
        {
            try
            {
                // No byte order mark: other readers take the first line for a section.
                using (StreamWriter sw = new StreamWriter(sPath, false, Encoding.Default.GetPreamble().Length > 0 ? new UTF8Encoding(false) : Encoding.Default))
                {
                    sw.Write(m_sbFileComment.ToString());
                    foreach (SECTION section in m_listSections)
                    {
                        sw.WriteLine("[" + section.sSection + "]");
                        foreach (ENTRYVALUE entry in section.listEntries)
                        {
                            sw.WriteLine(entry.sEntry + "=" + entry.sValue);
                        }
                        sw.WriteLine();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            m_sPath = sPath;
            return true;
        }

        /// <summary>
        /// Number of entries of the section, 0 if there is no such section.
        /// </summary>
        public int GetNumEntries(string section)
        {
            int index = GetSectionIndex(section);
            return index < 0 ? 0 : GetNumEntries(index);
        }

        /// <summary>
        /// Value of the entry in the section at <paramref name="section"/>, null if missing.
        /// </summary>
        public string GetEntryValue(int section, string entry)
        {
            foreach (ENTRYVALUE value in m_listSections[section].listEntries)
            {
                if (string.Equals(value.sEntry, entry, StringComparison.OrdinalIgnoreCase))
                {
                    return value.sValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the entry, adding the section and the entry where they are missing.
        /// </summary>
        public void SetEntryValue(string section, string entry, string value)
        {
            int index = GetSectionIndex(section);
            if (index < 0)
            {
                AddSection(section);
                index = m_listSections.Count - 1;
            }

            List<ENTRYVALUE> entries = m_listSections[index].listEntries;
            int position = entries.FindIndex(x => string.Equals(x.sEntry, entry, StringComparison.OrdinalIgnoreCase));
            ENTRYVALUE newValue = new ENTRYVALUE { sEntry = entry, sValue = value ?? string.Empty };
            if (position < 0)
            {
                entries.Add(newValue);
            }
            else
            {
                entries[position] = newValue;
            }
        }

        /// <summary>
        /// Adds an empty section at the end, unless the section is there already.
        /// </summary>
        public void AddSection(string section)
        {
            if (GetSectionIndex(section) < 0)
            {
                m_listSections.Add(new SECTION { sSection = section, listEntries = new List<ENTRYVALUE>() });
            }
        }

        public void RemoveSection(string section)
        {
            m_listSections.RemoveAll(x => string.Equals(x.sSection, section, StringComparison.OrdinalIgnoreCase));
        }
    }
}
