// Stand-in for the maker's ElveRo.PG5.IniFile (saialib52.dll): the in-memory store of a sectioned
// text file ([section] lines, name=value entries) that derived readers fill, and its look-ups.
// Section and entry names compare without case.
using System;
using System.Collections.Generic;
using System.Text;

namespace ElveRo.PG5
{
    /// <summary>
    /// Sections of an INI-style file with their entries, in file order.
    /// </summary>
    public partial class IniFile
    {
        /// <summary>
        /// One section: its name and its entries in file order.
        /// </summary>
        public struct SECTION
        {
            public string sSection;
            public List<ENTRYVALUE> listEntries;
        }

        /// <summary>
        /// One entry: name and value.
        /// </summary>
        public struct ENTRYVALUE
        {
            public string sEntry;
            public string sValue;
        }

        protected string m_sPath;
        protected StringBuilder m_sbFileComment = new StringBuilder();
        protected StringBuilder m_sbTemp = new StringBuilder();
        protected List<SECTION> m_listSections = new List<SECTION>();
        protected int m_nLine;
        protected string m_sLine;

        /// <summary>
        /// Index of the first non-blank character of the current line at or after
        /// <paramref name="index"/>; -1 when the rest of the line is blank.
        /// </summary>
        protected int skipwhite(int index)
        {
            if (m_sLine == null)
            {
                return -1;
            }
            for (int i = index; i < m_sLine.Length; i++)
            {
                if (!char.IsWhiteSpace(m_sLine[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes leading and trailing white space from <paramref name="sb"/>.
        /// </summary>
        protected void trimwhite(ref StringBuilder sb)
        {
            string s = sb.ToString().Trim();
            sb.Length = 0;
            sb.Append(s);
        }

        public int GetNumSections()
        {
            return m_listSections.Count;
        }

        public string GetSectionName(int section)
        {
            return m_listSections[section].sSection;
        }

        /// <summary>
        /// Index of the first section named <paramref name="section"/>, -1 if there is none.
        /// </summary>
        public int GetSectionIndex(string section)
        {
            return m_listSections.FindIndex(x => string.Equals(x.sSection, section, StringComparison.OrdinalIgnoreCase));
        }

        public int GetNumEntries(int section)
        {
            return m_listSections[section].listEntries.Count;
        }

        public string GetEntryName(int section, int entry)
        {
            return m_listSections[section].listEntries[entry].sEntry;
        }

        public string GetEntryValue(int section, int entry)
        {
            return m_listSections[section].listEntries[entry].sValue;
        }

        /// <summary>
        /// Value of <paramref name="entry"/> in <paramref name="section"/>, or
        /// <paramref name="defaultValue"/> when either is missing.
        /// </summary>
        public string GetEntryValue(string section, string entry, string defaultValue = "")
        {
            int index = GetSectionIndex(section);
            if (index < 0)
            {
                return defaultValue;
            }
            foreach (ENTRYVALUE value in m_listSections[index].listEntries)
            {
                if (string.Equals(value.sEntry, entry, StringComparison.OrdinalIgnoreCase))
                {
                    return value.sValue;
                }
            }
            return defaultValue;
        }
    }
}
