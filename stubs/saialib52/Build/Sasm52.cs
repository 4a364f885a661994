// Stand-in for the maker's Sasm52 (sasm52.dll, wrapped as ElveRo.PG5.Build.Sasm52 in saialib52):
// the symbol list and data blocks of a compiled controller program. The real program file is the
// maker's binary format; this stand-in reads a plain text file in its place:
//
//   ; or # starts a comment line; blank lines are ignored
//   Key=Value                       program info (ProgId, ProgCrc, BuildDateTime, ProjectName,
//                                   DeviceName); read by the compiler's Tools.GetPcdProgramInfo
//   Name Type Address [Size] [; comment]
//                                   one symbol a line; Type is R, F, C, T, I, O, TEXT or DB;
//                                   Address is a decimal number; Size (TEXT: characters, DB:
//                                   elements) gives the text or data block at that address
//
// Example:  ProgId=1234
//           RoomTemp R 100 ; room temperature
//           Alarms TEXT 3000 40
//
// Type numbers (TYPE): R 0, C 1, T 2, F 3, I 4, O 5, TEXT 6, DB 7; a filter's typeFlags holds
// bit (1 << type), 0 takes every type. Errors (PCDCMDERR): file not found, bad line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ElveRo.PG5.Build
{
    /// <summary>
    /// Symbol lists and data blocks of a program file (text stand-in format, see above).
    /// </summary>
    public static partial class Sasm52
    {
        public enum TYPE
        {
            PCD_RTYPE = 0,
            PCD_CTYPE = 1,
            PCD_TTYPE = 2,
            PCD_FTYPE = 3,
            PCD_ITYPE = 4,
            PCD_OTYPE = 5,
            PCD_TEXTTYPE = 6,
            PCD_DBTYPE = 7,
        }

        public enum PCDCMDERR
        {
            PCD_OK = 0,
            PCD_FILE_NOT_FOUND = 1,
            PCD_BAD_LINE = 2,
        }

        public enum PCDSORTBY
        {
            SYMBOL = 0,
            VALUE = 1,
        }

        /// <summary>
        /// Handle of an opened symbol list.
        /// </summary>
        public struct HPCDDATALIST
        {
            public IntPtr handle;
        }

        /// <summary>
        /// Handle of an opened program file (its data blocks).
        /// </summary>
        public struct HPCDFILE
        {
            public IntPtr handle;
        }

        /// <summary>
        /// One symbol of a list.
        /// </summary>
        public struct PCDSYM2
        {
            public string SymbolName;
            public byte Type;
            public int Value;
            public string Comment;
            public int nTagGroupNames;
        }

        /// <summary>
        /// Which symbols PcdDataListBuild keeps: names matching symbolName ('*' and '?'
        /// wildcards) of the types in typeFlags.
        /// </summary>
        public struct PCDDATAFILTER
        {
            public string symbolName;
            public string moduleName;
            public uint typeFlags;
            public uint scopeFlags;
            public int byValue;
            public int value;
        }

        private class DataList
        {
            public List<PCDSYM2> All = new List<PCDSYM2>();
            public List<PCDSYM2> Built = new List<PCDSYM2>();
            public List<int[]> Blocks = new List<int[]>();
            public int Cursor;
            public string Error;
        }

        private static readonly Dictionary<IntPtr, DataList> lists = new Dictionary<IntPtr, DataList>();
        private static int nextHandle = 1;

        private static readonly string[] typeNames = { "R", "C", "T", "F", "I", "O", "TEXT", "DB" };

        /// <summary>
        /// Reads the program file; <paramref name="err"/> is 0 (PCD_OK) or a PCDCMDERR. The list
        /// holds every symbol until PcdDataListBuild filters it.
        /// </summary>
        public static HPCDDATALIST PcdDataListOpen(string fileName, out int err)
        {
            DataList list = Load(fileName, out err);
            return new HPCDDATALIST { handle = Register(list) };
        }

        public static string PcdDataListGetErrorMsg(HPCDDATALIST list, int err)
        {
            DataList data;
            if (lists.TryGetValue(list.handle, out data) && data.Error != null)
            {
                return data.Error;
            }
            return ((PCDCMDERR)err).ToString();
        }

        /// <summary>
        /// Keeps the symbols that pass <paramref name="filter"/>, sorted by name; returns their count.
        /// </summary>
        public static int PcdDataListBuild(HPCDDATALIST list, ref PCDDATAFILTER filter, PCDSORTBY sortBy)
        {
            DataList data;
            if (!lists.TryGetValue(list.handle, out data))
            {
                return -1;
            }
            string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(filter.symbolName ?? "*")
                .Replace("\\*", ".*").Replace("\\?", ".") + "$";
            var regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            uint types = filter.typeFlags;
            IEnumerable<PCDSYM2> kept = data.All.Where(s => regex.IsMatch(s.SymbolName)
                && (types == 0 || (types & (1u << s.Type)) != 0));
            kept = kept.OrderBy(s => s.SymbolName, StringComparer.OrdinalIgnoreCase);
            data.Built = kept.ToList();
            return data.Built.Count;
        }

        /// <summary>
        /// Copies symbol <paramref name="index"/> of the built list into <paramref name="sym"/>.
        /// </summary>
        public static int PcdDataListGet(HPCDDATALIST list, ref PCDSYM2 sym, int index)
        {
            DataList data;
            if (!lists.TryGetValue(list.handle, out data) || index < 0 || index >= data.Built.Count)
            {
                return -1;
            }
            sym = data.Built[index];
            return (int)PCDCMDERR.PCD_OK;
        }

        public static void PcdDataListClose(HPCDDATALIST list)
        {
            lists.Remove(list.handle);
        }

        /// <summary>
        /// Opens the program file for reading its data blocks.
        /// </summary>
        public static HPCDFILE PcdFileOpen(string fileName, out int err)
        {
            DataList list = Load(fileName, out err);
            return new HPCDFILE { handle = Register(list) };
        }

        /// <summary>
        /// Next block of memory type <paramref name="memType"/> (101 texts, 102 data blocks):
        /// type (14 text, 17 data block), address and the block's size in the program (a text
        /// below address 4000 carries 3 bytes more than its characters, above 8; a data block
        /// below 4000 takes 8 bits a element plus 1, above 4 bytes a element plus 8). Returns 0
        /// while a block is given, 1 at the end.
        /// </summary>
        public static int PcdFileGetNextBlockEx(HPCDFILE file, int memType, out int type, out int addr, out int itemSize, out int nBytes, bool first)
        {
            type = addr = itemSize = nBytes = 0;
            DataList data;
            if (!lists.TryGetValue(file.handle, out data))
            {
                return 1;
            }
            int wanted = memType == 101 ? 14 : memType == 102 ? 17 : -1;
            if (first)
            {
                data.Cursor = 0;
            }
            for (int i = data.Cursor; i < data.Blocks.Count; i++)
            {
                int[] block = data.Blocks[i];
                if (block[0] != wanted)
                {
                    continue;
                }
                data.Cursor = i + 1;
                type = block[0];
                addr = block[1];
                int size = block[2];
                if (type == 14)
                {
                    itemSize = size + (addr < 4000 ? 3 : 8);
                }
                else
                {
                    itemSize = addr < 4000 ? (size << 3) + 1 : (size << 2) + 8;
                }
                nBytes = itemSize;
                return 0;
            }
            return 1;
        }

        public static void PcdFileClose(HPCDFILE file)
        {
            lists.Remove(file.handle);
        }

        private static IntPtr Register(DataList list)
        {
            lock (lists)
            {
                IntPtr handle = new IntPtr(nextHandle++);
                lists.Add(handle, list);
                return handle;
            }
        }

        /// <summary>
        /// Parses the text stand-in of a program file.
        /// </summary>
        private static DataList Load(string fileName, out int err)
        {
            DataList list = new DataList();
            err = (int)PCDCMDERR.PCD_OK;
            if (!File.Exists(fileName))
            {
                err = (int)PCDCMDERR.PCD_FILE_NOT_FOUND;
                list.Error = "Program file not found:";
                return list;
            }
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }
                string comment = string.Empty;
                int commentStart = line.IndexOf(';');
                if (commentStart >= 0)
                {
                    comment = line.Substring(commentStart + 1).Trim();
                    line = line.Substring(0, commentStart).Trim();
                }
                if (line.Contains("="))
                {
                    continue;
                }
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int type = Array.IndexOf(typeNames, parts.Length > 1 ? parts[1].ToUpperInvariant() : string.Empty);
                int value;
                int size = 0;
                if (parts.Length < 3 || parts.Length > 4 || type < 0
                    || !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out value)
                    || (parts.Length == 4 && !int.TryParse(parts[3], NumberStyles.None, CultureInfo.InvariantCulture, out size)))
                {
                    err = (int)PCDCMDERR.PCD_BAD_LINE;
                    list.Error = string.Format("Invalid symbol line {0}:", lineNumber);
                    return list;
                }
                list.All.Add(new PCDSYM2 { SymbolName = parts[0], Type = (byte)type, Value = value, Comment = comment });
                if (parts.Length == 4 && (type == (int)TYPE.PCD_TEXTTYPE || type == (int)TYPE.PCD_DBTYPE))
                {
                    list.Blocks.Add(new[] { type == (int)TYPE.PCD_TEXTTYPE ? 14 : 17, value, size });
                }
            }
            list.Built = new List<PCDSYM2>(list.All);
            return list;
        }
    }
}
