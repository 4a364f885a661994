/*
 * Parses an INI-like .bnt text file line by line into a flat list of BntEntry. A section header
 * such as "[DE 4399]" sets the current object short name and instance, and a "DE" header also sets
 * the device instance carried by later entries. Each "name = value" line inside a section becomes
 * one entry. Blank lines, lines starting with # or ;, and properties before any header are
 * skipped. Entries keep file order, duplicates included.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SolviNor
{
    public static class BntReader
    {
        /// <summary>
        /// returns the set of BNT entries
        /// </summary>
        public static List<BntEntry> Read(
                string pathName,
                Encoding encoding)
        {
            //例: [DE 4399]
            var headReg = new Regex(@"^\s*\[\s*([^ ]+)\s+(\d+)\s*\]");
            //例: Value  =Configurator
            var propReg = new Regex(@"^\s*([a-zA-Z0-9_-]+)\s*=\s*(.*)");

            // Only spaces and tabs are trimmed, not other whitespace.
            char[] wc = new char[]{ ' ', '\t', };

            string shortName = string.Empty;
            uint objInst = 0;
            uint devInst = 0;

            var ret = new List<BntEntry>();

            // Any failure, such as a missing file or a section number too large for uint, is
            // passed on to the caller, so a partial list is never returned as a full one.
            try{
                // With detection on, a byte order mark in the file overrides the given encoding.
                using(var sr = new StreamReader(pathName, encoding, true)){
                    while(true){
                        string t = sr.ReadLine();
                        if(t == null){
                            break;
                        }

                        // Trimming the ends here means a value never carries trailing spaces or
                        // tabs.
                        string l = t.TrimStart(wc).TrimEnd(wc);
                        if(l.Length == 0){
                            continue;
                        }

                        //コメント行はスキップ。
                        if(l[0] == '#'){
                            continue;
                        }

                        //コメント行はスキップ。
                        if(l[0] == ';'){
                            continue;
                        }

                        // Clearing first means a malformed header such as "[DE]" leaves no
                        // section, so the properties after it are dropped until the next valid
                        // header.
                        if(l[0] == '['){
                            shortName = string.Empty;
                        }

                        //ヘッダー
                        var mh = headReg.Match(l);
                        if(mh.Success && (mh.Groups.Count == 3)){
                            shortName = mh.Groups[1].Value;
                            objInst = uint.Parse(mh.Groups[2].Value);
                            // devInst stays in effect for later sections until another DE header,
                            // and objects before any DE header get 0.
                            if(shortName == "DE"){
                                devInst = objInst;
                            }
                            continue;
                        }

                        //プロパティ
                        var mp = propReg.Match(l);
                        if(mp.Success){
                            // Properties outside a section have no object to belong to.
                            if(shortName == string.Empty){
                                continue;
                            }

                            // The value group takes the rest of the line, so "Value
                            // =Configurator" gives name "Value" and value "Configurator", and any
                            // further '=' stays in the value.
                            if(mp.Groups.Count == 3){
                                ret.Add(new BntEntry(
                                        devInst,
                                        shortName, objInst,
                                        mp.Groups[1].Value,
                                        mp.Groups[2].Value));
                            }
                        }
                    }
                }
            }catch(System.Exception){
                throw;
            }

            return ret;
        }
    }
}
