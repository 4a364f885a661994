using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using log4net;

namespace DalmeVio.Lanverex
{
	public class SymbolTable : IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(SymbolTable));

        /// <summary>
		/// Current symbols.
		/// </summary>

		private Sasm52.HPCDDATALIST m_hpcddatalist;

		/// <summary>
		/// Number of symbols in the symbol table
		/// </summary>
		private readonly int m_symbolCount;

		/// <summary>
		/// Hashtable of the current symbols using the symbol name as the key
		/// </summary>
		private readonly Hashtable m_symbolHash;

		private bool disposed = false;

		/// <summary>
		/// Constructor for symbol Table
		/// </summary>
		public SymbolTable(string pcdFileName)
		{
			log.Debug("Current directory is: "+System.Environment.CurrentDirectory);

            m_symbolHash = CollectionsUtil.CreateCaseInsensitiveHashtable();

			if ((String.IsNullOrWhiteSpace(pcdFileName)) || (!File.Exists(pcdFileName)))
			{
				// A blank or missing file gives an empty table. The zero handle makes Dispose skip
				// the native close.
				m_hpcddatalist = new Sasm52.HPCDDATALIST {handle = IntPtr.Zero};
				return;
			}

			int err;
            m_hpcddatalist = Sasm52.PcdDataListOpen(pcdFileName, out err);
			if (err != 0)
			{
				throw new SymbolsError(
					String.Format("{0} {1}",
					              Sasm52.PcdDataListGetErrorMsg(m_hpcddatalist, err),
					              pcdFileName));
			}

			m_symbolCount = SymUtils.CreateSymbolList(m_hpcddatalist);
			var textDBSizes = SymUtils.CreateTextDBSizeTable(pcdFileName);

			Sasm52.PCDSYM2 p = new Sasm52.PCDSYM2();
			for (int i = 0; i < m_symbolCount; i++)
			{
                Sasm52.PcdDataListGet(m_hpcddatalist, ref p, i);
				var symbol = new Symbol(m_hpcddatalist, p, i);
				// Sizes are keyed by the symbol's value, not its name. Symbols without an entry
				// keep their default size.
				if ((textDBSizes != null) && (textDBSizes.ContainsKey((int)p.Value)))
				{
					symbol.Size = textDBSizes[(int)p.Value];
				}
				// Add throws ArgumentException on a duplicate name, and names that differ only in
				// case count as duplicates here.
				m_symbolHash.Add(p.SymbolName, symbol);
			}
		}

		/// <summary>
		/// Finds a symbol by name; returns null if the symbol table does not contain it.
		/// </summary>
		/// <param name="symbolName">Name of the symbol.</param>
		public Symbol Find(string symbolName)
		{
			// A null name throws ArgumentNullException from the Hashtable.
			if (!m_symbolHash.ContainsKey(symbolName)) return null;
			return m_symbolHash[symbolName] as Symbol;
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (m_hpcddatalist.handle != IntPtr.Zero)
				{
                    Sasm52.PcdDataListClose(m_hpcddatalist);
					// Zeroed after closing so the handle is never closed twice.
					m_hpcddatalist.handle = IntPtr.Zero;
				}
				disposed = true;
			}
		}
	}
}
