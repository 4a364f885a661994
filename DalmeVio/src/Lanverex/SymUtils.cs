using System.Collections.Generic;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Reads the symbol list and the text and data block sizes of the controller program.
    /// </summary>
    public static class SymUtils
    {
        /// <summary>
        /// Builds the list of every symbol, sorted by name; returns the count (0 on failure).
        /// </summary>
        public static int CreateSymbolList(Sasm52.HPCDDATALIST hpcddatalist)
        {
            Sasm52.PCDDATAFILTER filter = new Sasm52.PCDDATAFILTER();
            filter.symbolName = "*";
            filter.moduleName = "";
            filter.typeFlags = 0u;
            int size = Sasm52.PcdDataListBuild(hpcddatalist, ref filter, Sasm52.PCDSORTBY.SYMBOL);
            return size > 0 ? size : 0;
        }

        /// <summary>
        /// Size of each text (characters) and data block (elements) of the program by address;
        /// null when the program cannot be opened.
        /// </summary>
        public static Dictionary<int, int> CreateTextDBSizeTable(string pcdFileName)
        {
            int error;
            Sasm52.HPCDFILE file = Sasm52.PcdFileOpen(pcdFileName, out error);
            if (error != 0)
            {
                return null;
            }
            Dictionary<int, int> sizes = new Dictionary<int, int>();
            foreach (int memType in new[] { 101, 102 })
            {
                int type, addr, itemSize, nBytes;
                bool first = true;
                while (Sasm52.PcdFileGetNextBlockEx(file, memType, out type, out addr, out itemSize, out nBytes, first) == 0)
                {
                    first = false;
                    if (type == 14)
                    {
                        itemSize -= addr < 4000 ? 3 : 8;
                    }
                    else if (type == 17)
                    {
                        itemSize = addr < 4000 ? (itemSize - 1) >> 3 : (itemSize - 8) >> 2;
                    }
                    else
                    {
                        continue;
                    }
                    if (!sizes.ContainsKey(addr))
                    {
                        sizes.Add(addr, itemSize);
                    }
                }
            }
            Sasm52.PcdFileClose(file);
            return sizes;
        }
    }
}
