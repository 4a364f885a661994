/*
 * Loads and saves a property blacklist stored in the "UpdatePropertyBlacklist" section of an ini
 * file, working either from a filename or directly on an IniFile object. The filename overloads
 * wrap the IniFile ones: reading a missing file returns an empty BlackListData, and writing first
 * loads any existing file so that its other sections are kept. Every entry other than
 * BlacklistStandard maps its key to true when the value is "ignore" in any case, and to false
 * otherwise.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using ElveRo.PG5.DDC_Add_On.Common;

#endregion

namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    class BlacklistReaderWriter : IReader<BlackListData, string>,
                                    IReader<BlackListData, IniFile>,
                                    IWriter<string, BlackListData>,
                                    IWriter<IniFile, BlackListData> 
    {
        #region Fields
        // Blacklist
        private const string SECTION_NAME    = "UpdatePropertyBlacklist";
        private const string STANDARD_ENTRY  = "BlacklistStandard";
        #endregion

        #region BlackList Ini read/write methods
        /// <summary>
        /// Reads the blacklist ini file.
        /// </summary>
        /// <param name="iniFilename">The ini filename.</param>
        public BlackListData Read(string iniFilename)
        {
            if (!File.Exists(iniFilename))
            {
                return new BlackListData();
            }

            var iniFile = new IniFile();
            iniFile.Read(iniFilename);

            return Read(iniFile);
        }

        public BlackListData Read(IniFile iniFile)
        {
            var result = new BlackListData();

            if(iniFile == null)
            {
                return result;
            }
            
            // Read by name first; the loop below sets it again if it reaches that entry.
            result.BacnetStandard = iniFile.GetEntryValue(SECTION_NAME, STANDARD_ENTRY);

            // Read properties
            int nbEntries = iniFile.GetNumEntries(SECTION_NAME);
            int section   = iniFile.GetSectionIndex(SECTION_NAME);

            for (int entry = 0; entry < nbEntries; entry++)
            {
                string key = iniFile.GetEntryName(section, entry);

                // If entry is the standard, extract it.
                if (key == STANDARD_ENTRY)
                {
                    result.BacnetStandard = iniFile.GetEntryValue(section, entry);
                }
                else
                {
                    string value = iniFile.GetEntryValue(section, entry);
                    // Any value other than "ignore", compared case-insensitively, is stored as
                    // false, which corresponds to "update" on write.
                    bool   ignored = value.ToLower().Equals("ignore");

                    result.BlackList.Add(key, ignored);
                }
            }

            return result;
        }

        public void Write(string iniFilename, BlackListData blacklist)
        {
            var iniFile = new IniFile();
            if (File.Exists(iniFilename))
            {
                // If an existing file cannot be parsed, nothing is written, so that file is left
                // untouched.
                bool success = iniFile.Read(iniFilename);
                if (!success)
                {
                    return;
                }
            }

            Write(iniFile, blacklist);
            iniFile.Write(iniFilename);
        }

        public void Write(IniFile iniFile, BlackListData blacklist)
        {
            if (iniFile == null)
            {
                return;
            }

            // When there is no section and nothing to store, the file is left unchanged.
            if (iniFile.GetSectionIndex(SECTION_NAME) == -1 && blacklist.BlackList.Count == 0)
            {
                return;
            }

            // Set Black List
            iniFile.RemoveSection(SECTION_NAME);

            if (blacklist.BlackList.Count == 0)
            {
                return;
            }

            iniFile.SetEntryValue(SECTION_NAME, STANDARD_ENTRY, blacklist.BacnetStandard);

            foreach (KeyValuePair<string, bool> entry in blacklist.BlackList)
            {
                bool ignore      = entry.Value;
                // This is the inverse of the read mapping: true becomes "ignore" and false becomes
                // "update".
                string mustensure= ignore ? "ignore" : "update";
                iniFile.SetEntryValue(SECTION_NAME, entry.Key, mustensure);
            }
        }
        #endregion
    }
}
