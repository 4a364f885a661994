 /*
  * Opens a symbol data list for a project file, builds a filtered list sorted by symbol name and
  * wraps each entry in a Symbol. Sizes for those symbols come from memory blocks read from the
  * same file and are matched on block address. The list handle stays open for the object's
  * lifetime, is passed to every Symbol, and is closed by Dispose. Enumeration walks the list built
  * once in the constructor.
  */
 using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ElveRo.PG5.Build;
using log4net;

namespace GalraRo.FileHandler
{
    class SymbolCollection : IEnumerable<Symbol>, IDisposable
    {
        private Sasm52.HPCDDATALIST m_hpcddatalist;
        private List<Symbol> m_symbolList;
        private string m_pcdFileName;
        private bool disposed = false;

        public SymbolCollection(string fileName)
        {
            
            // Case-insensitive extension check, so "prog.SAIA5PC" becomes "prog.pcd", while any
            // other name is used unchanged.
            m_pcdFileName = String.Compare(Path.GetExtension(fileName), ".saia5pc", StringComparison.CurrentCultureIgnoreCase) == 0 ? Path.ChangeExtension(fileName, ".pcd") : fileName;
            m_symbolList = new List<Symbol>();
            int error;
            m_hpcddatalist = Sasm52.PcdDataListOpen(m_pcdFileName, out error);
            
            if (error != 0)
            {
                StringBuilder errorMsg = new StringBuilder();
                // The message text is filled in through the handle returned by the failed open,
                // then thrown together with the file name.
                Sasm52.PcdDataListGetErrorMsg(m_hpcddatalist, errorMsg, error);
                throw new SymbolsError(string.Format("{0} {1}", errorMsg.ToString(), m_pcdFileName));
            }

            // The list has to be built before PcdDataListGet can read entries by index from 0 to
            // size - 1.
            int size = this.CreateSymbolList();
            Dictionary<int, int> sizeTable = new Dictionary<int, int>();
            this.CreateTextDBSizeTable(sizeTable);

            Sasm52.PCDSYM2 tmpSymbol = new Sasm52.PCDSYM2();
            for (int i = 0; i < size; i++)
            {
                int tmpSize = Sasm52.PcdDataListGet(m_hpcddatalist, ref tmpSymbol, i);
                Symbol sym = new Symbol(m_hpcddatalist, tmpSymbol, i);
                // A symbol's value, cast to int, is looked up as a block address; symbols with no
                // matching block keep their default Size.
                if (sizeTable.ContainsKey((int)tmpSymbol.Value))
                {
                    sym.Size = sizeTable[(int)tmpSymbol.Value];
                }
                m_symbolList.Add(sym);
            }
        }

        public int Count { get { return m_symbolList.Count; } }

        private int CreateSymbolList()
        {
            Sasm52.PCDDATAFILTER filter = new Sasm52.PCDDATAFILTER();
            filter.symbolName = "*";
            filter.moduleName = "";
            filter.typeFlags = 9u;
            filter.scopeFlags = 32u;
            filter.byValue = 0;
            filter.value = 0;
            int size = Sasm52.PcdDataListBuild(m_hpcddatalist, ref filter, Sasm52.PCDSORTBY.SYMBOL);
            // A zero or negative result from the build call gives an empty collection.
            return size > 0 ? size : 0;
        }

        private void CreateTextDBSizeTable(Dictionary<int,int> sizetable)
        {
            sizetable.Clear();
            int error;
            Sasm52.HPCDFILE f = Sasm52.PcdFileOpen(m_pcdFileName, out error);
            // If the file cannot be opened, the table stays empty and no symbol gets a size.
            if (error != 0)
                return;
            int[] memtype = { 101, 102 };
            foreach (int memtypeItem in memtype)
            {
                int typ, addr, itemsize, nbytes, block;
                bool first = true;
                // Reading continues while the call returns 0, and first is true only on the first
                // call for each memory type.
                while ((block = Sasm52.PcdFileGetNextBlockEx(f, memtypeItem, out typ, out addr, out itemsize, out nbytes, first)) == 0)
                {
                    first = false;
                    if (typ == 14)
                    {
                        // Example: a type 14 block at address 100 with itemsize 20 records 17,
                        // while at address 5000 it records 12.
                        if (addr < 4000)
                            itemsize -= 3;
                        else
                            itemsize -= 8;
                    }
                    else if (typ == 17)
                    {
                        // Example: a type 17 block at address 100 with itemsize 33 records (33 -
                        // 1) >> 3 = 4.
                        if (addr < 4000)
                            itemsize = (itemsize - 1) >> 3;
                        else
                            itemsize = (itemsize - 8) >> 2;
                    }
                    else
                        continue;
                    try
                    {
                        // On a duplicate address the first size is kept and later ones are
                        // dropped.
                        sizetable.Add(addr, itemsize);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            Sasm52.PcdFileClose(f);
        }

        #region IEnumerable<Symbol> Members

        public IEnumerator<Symbol> GetEnumerator()
        {
            return m_symbolList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing; the handle is zeroed after
            // closing.
            if (!this.disposed)
            {
                if (disposing)
                {

                }
                Sasm52.PcdDataListClose(m_hpcddatalist);
                m_hpcddatalist.handle = IntPtr.Zero;
                disposed = true;
            }
        }

        #endregion
    }
}
