#region Using_Directives
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using log4net;
#endregion

namespace GalraRo
{
    class IniFile
    {
        /// <summary>
        /// Shared by all instances and by both Read and Write. Each call resets or overwrites it,
        /// so check it right after the call.
        /// </summary>
        static internal Exception lastError;

        #region Private_Fields
        private Dictionary<string, IniSection> _dict = new Dictionary<string, IniSection>();
        #endregion

        #region Getters/Setters
        // Get the section from the section name (e.g. as it appears in the file. 
        // Will always return a valid section, even if the sectionmust be created
        // When we change the section, record it in the Main Section dictionary
        internal IniSection this[string key]
        {
            // Reading a missing name adds an empty section, so a lookup alone makes that section
            // appear in the next Write. Names are case-sensitive.
            get 
            {
                IniSection sect = null;
                if (_dict.ContainsKey(key))
                {
                    sect = _dict[key];
                    if (sect == null)
                    {
                        sect = new IniSection();
                        _dict[key] = sect;
                    }
                }
                else
                {
                    sect = new IniSection();
                    _dict.Add(key, sect);
                }
                return sect;
            }
        }
        #endregion

        #region Public_Methods
        #region ReadFromFile
        /// <summary>
        /// Read an iniFile from the file system
        /// </summary>
        /// <param name="sPathName">the file path</param>
        /// <returns>The iniFile object (Even if file is empty/invalid)</returns>
        internal static IniFile Read(string sPathName)
        {
            lastError                               = null;
            IniFile ini = new IniFile();
            // A missing file is not an error: an empty object comes back and lastError stays null.
            if (!File.Exists(sPathName)) return ini;
            try
            {
                // The last argument lets a byte order mark override PCD3Config.InputFileEncoding.
                using (StreamReader r = new StreamReader(sPathName, PCD3Config.InputFileEncoding, true))
                {
                    string lin = "";
                    string section = "";
                    char[] trLead = { '[', ']' };
                    char[] trSplt = { '=' };
                    while ((lin = r.ReadLine()) != null)
                    {
                        // Parse the line. Parse rules:
                        // If lin starts with ';', it's a comment and we skip it
                        // If lin starts with '[', it's a section, and the next characters
                        //        until ']' are the section name. the rest of it is ignored
                        // If the line has an equal '=' sign in it, we split it at the '='
                        //        and assign the left-hand part to key, right-hand to value
                        // Lines that don't meet these criteria are just ignored
                        // Key lines before the first section are ignored.
                        lin = lin.Trim();
                        if (lin.Length > 0)
                        {
                            switch (lin[0])
                            // A line can begin with ;, [, or any other char;
                            // comment lines start with ';'
                            {
                                case ';':
                                    break;
                                case '[':
                                    // Trim strips '[' and ']' only at both ends, e.g. "[Net]"
                                    // gives "Net". "[]" gives an empty name, whose key lines are
                                    // then skipped.
                                    section             = lin.Trim(trLead);
                                    // Registers the section so that a header with no keys still
                                    // survives a read/write round trip.
                                    IniSection ini_section = ini[section];  // Side effect of assigning dictionary
                                    ini_section         = null;
                                    break;
                                default:
                                    // Perhaps it's asignment statement. See if we have a section
                                    if (!string.IsNullOrEmpty(section))
                                    {
                                        string[] parts  = lin.Split(trSplt);
                                        if (parts != null && parts.Length > 1)
                                        {
                                            // Checked before trimming, but lin is already trimmed,
                                            // so only a line starting with '=' is rejected here.
                                            if (!string.IsNullOrEmpty(parts[0]))   // Valid key?
                                            {
                                                string key  = parts[0].Trim();
                                                StringBuilder sb = new StringBuilder();
                                                for (int i = 1; i < parts.Length; i++)
                                                {
                                                    if (i > 1) sb.Append('=');
                                                    sb.Append(parts[i]);
                                                }
                                                // e.g. "Port = 5 ; note" gives "5 ". The space
                                                // before ';' stays because the result of KillComment
                                                // is not trimmed again.
                                                string val  = KillComment(sb.ToString().Trim());
                                                // A repeated key overwrites the earlier value, and
                                                // repeated sections merge into one.
                                                ini[section][key] = val;
                                            }
                                        }
                                    }
                                    break;
                                // End of default
                            }
                            // End of switch
                        }
                        // End if string
                    }
                    // End while
                }
                // End With/Using
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Checking {0}", sPathName);
                log.Error("Read", ex);
                // Sections and keys read before the failure remain in the returned object.
                lastError                           = ex;
            }
            return ini;
        }
        #endregion
        #region WriteToFile
        /// <summary>
        /// Write the ini file to a physical file.
        /// </summary>
        /// <param name="ini">The ini object we are writing</param>
        /// <param name="sPathName">The file path</param>
        /// <returns>true if writing or empty file succeeded,
        /// false otherwise</returns>
        internal static bool Write(IniFile ini, string sPathName)
        {
            return ini.Write(sPathName);
        }
        internal bool Write(string sPathName)
        {
            bool ok = true;
            try
            {
                // Append false truncates the file first, so a failure part way through can leave
                // it shorter than before.
                using (StreamWriter w = new StreamWriter(sPathName, false, PCD3Config.OutputFileEncoding))
                {
                    bool section = false;
                    // Section order follows Dictionary enumeration, which the Dictionary contract
                    // does not guarantee to be insertion order.
                    foreach (string d in _dict.Keys)
                    {
                        if (section)
                        {
                            // Written only between sections, never before the first one.
                            w.WriteLine("\n");     // Create blank lines between sections
                        }
                        w.WriteLine(string.Format("[{0}]", d));
                        IniSection sec = _dict[d];
                        // A null section is written as its header alone.
                        if (sec != null)
                        {
                            w.Write(sec.SectionLines);
                        }
                        section = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Checking {0}", sPathName);
                log.Error("Write", ex);
                ok                                  = false;
                lastError                           = ex;
            }
            return ok;
        }
        #endregion
        #endregion


        #region KillComment
        // Remove anything that follows a semicolon
        // Skip semicolons within quoted string, and don't allow
        // nested quotes
        // e.g. FunkyName ="This is a funky; Name" keeps its semicolon
        // E.G. FunkyName = "A ring; ""Baby!"" " keeps it all
        private static string KillComment(string str)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(str))
            {
                bool inString = false;
                char ch = '\0';
                foreach (char c in str)
                {
                    // Only the quote character that opened the string closes it, and the other
                    // kind inside it is plain text. An unclosed quote keeps the rest of the line.
                    // Quote characters stay in the result.
                    if (c == '\'' || c == '"')
                    {
                        if (!inString)
                        {
                            inString = true;
                            ch = c;
                        }
                        else
                        {
                            if (c == ch)
                            {
                                inString = false;   // End of quoted string
                            }
                        }
                    }
                    else
                    {
                        if (c == ';' && !inString)
                        {       // End of string, so we're done reading in key=val
                            break;
                        }
                    }
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        #endregion

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    class IniSection
    {
        #region Private_Fields
        private Dictionary<string, string> _dict = new Dictionary<string, string>();
        #endregion

        #region Getters/Setters
        internal string this[string key]
        {
            get 
            {
                // A missing key yields null, not an empty string.
                string sRet = null;
                if (_dict.ContainsKey(key)) sRet = _dict[key];
                return sRet;
            }
            set
            {
                if (!_dict.ContainsKey(key))
                {
                    _dict.Add(key, value);
                }
                else
                {
                    _dict[key] = value;
                }
            }
        }
        internal string SectionLines
        {
            get 
            {
                StringBuilder sb = new StringBuilder();
                string value = "";
                foreach (string key in _dict.Keys)
                {
                    value = _dict[key];
                    // Read trims keys and values, so the spaces around '=' do not carry into the
                    // next read. A null value writes "key = " and reads back as "".
                    sb.AppendFormat("{0} = {1}", key, value);
                    sb.AppendLine();
                }
                return sb.ToString();
            }
        }
        #endregion

    }

}
