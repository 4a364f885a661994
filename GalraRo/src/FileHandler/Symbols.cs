/*
 * Wraps symbols read from the native Sasm52 symbol list. Each Symbol keeps the raw record and asks
 * the native library for its module name and the names of its tag groups. It throws SymbolsError
 * when a native call reports anything but PCD_OK. The sSB buffers receive native text output and
 * are shared by all instances. A Symbol can also be matched against "$(R n)" or "$(F n)"
 * references.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ElveRo.PG5.Build;
using GalraRo.Strings;

namespace GalraRo.FileHandler
{
	internal class SymbolsError : Exception
	{
		private readonly string m_msg;
		
		public SymbolsError(string msg)
		{
			m_msg = msg;
		}
		
		/// <summary>
		/// Returns the text given to the constructor instead of the base exception's default
		/// message.
		/// </summary>
		public override string Message {
    		get {
    			return m_msg;
    		}
    	}
	}

	
	/// <summary>
	/// One set of buffers serves every Symbol, so their contents hold only until the next native
	/// call writes into them.
	/// </summary>
	static class sSB 
	{
		// Used in a loop, (never) reallocate memory
		public static StringBuilder m_type = new StringBuilder(100);
		public static StringBuilder m_value = new StringBuilder(100);
		public static StringBuilder m_scope = new StringBuilder(100);
		public static StringBuilder m_properties = new StringBuilder(100);

		public static StringBuilder tagName = new StringBuilder(100);
	}
	
	class Symbol
	{
		private Sasm52.PCDSYM2 m_sym;
		private readonly string[] m_tags;
		private readonly string m_moduleName;
		private int m_size;
		private static readonly Regex pattern = new Regex(@"\$\(([RF])\s*(\d+)\)", RegexOptions.IgnoreCase);

		internal Symbol(Sasm52.HPCDDATALIST hpcddatalist, Sasm52.PCDSYM2 pSym, int index)
		{
			m_sym = pSym;
			m_size = 0;
			IntPtr pModule = IntPtr.Zero;
			
			// Get properties for this symbol
			Sasm52.PcdSym2ToStr(hpcddatalist, ref pSym, sSB.m_type, sSB.m_value, sSB.m_scope, sSB.m_properties, ref pModule);
			
			// Get module name
			m_moduleName = Marshal.PtrToStringAnsi(pModule);
			
			// Get this symbol's attached tags
			if(pSym.nTagGroupNames > 0) {
				ushort[] names = new ushort[pSym.nTagGroupNames];
				m_tags = new string[pSym.nTagGroupNames];
				int ret = 0;

				// The native call fills names with tag group ids, and each id is then turned into
				// its name through the shared tagName buffer.
				if((ret = Sasm52.PcdDataListGetSymbolsTagGroups(hpcddatalist, index, pSym.nTagGroupNames, names)) != (int)Sasm52.PCDCMDERR.PCD_OK) {
					throw new SymbolsError(string.Format("PcdDataListGetSymbolsTagGroups: failed {0}", ret));
				}

				for(int i = 0; i < pSym.nTagGroupNames; i++) {
					if((ret = Sasm52.PcdDataListGetTagGroupName(hpcddatalist, names[i], sSB.tagName) ) != (int)Sasm52.PCDCMDERR.PCD_OK) {
						throw new SymbolsError(string.Format("PcdDataListGetTagGroupName: failed {0}", ret));
					}
					m_tags[i] = sSB.tagName.ToString();
				}
			}
		}
		
		public string Name {
			get {
				return m_sym.SymbolName;
			}
		}
		
		public string Comment {
			get {
				return m_sym.Comment;
			}
		}
		
		public string ModuleName {
			get {
				return m_moduleName;
			}
		}
		
		public string[] Tags   {
			get {
				return m_tags;
			}
		}
		
		/// <summary>
		/// Size starts at zero and is only changed through this setter.
		/// </summary>
		public int Size {
			get {
				return m_size;
			}
			set {
				m_size = value;
			}
		}
		
		public Sasm52.PCDSYM2 Sym {
			get {
				return m_sym;
			}
		}
		
		public bool hasTag(string groupName)
		{
			if(m_tags == null) return false;
			
			foreach(string tag in m_tags) {
				// The comparison ignores case, so "Alarm" matches a tag "ALARM".
				if(string.Compare(groupName, tag, true) == 0)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// True as soon as any of the names is a tag of this symbol; an empty array gives false.
		/// </summary>
		public bool hasTag(string[] TagNames)
		{
			foreach(string TagName in TagNames) {
				if(hasTag(TagName))
					return true;
			}
			return false;
		}

		//Register and Flag Symbols
		//The symbol must always start with a $ sign; then it must have an R for a register or an F for a flag.
		//Then an index number.

		internal bool IsSame(string symbolName)
		{
			// The pattern is not anchored, so it also matches inside longer text. For example "$(r
			// 12)" gives type "R" and index 12, and is true only for a register symbol whose value
			// is 12.
			Match m = pattern.Match(symbolName);
			if(m.Success && m.Groups.Count == 3) {
				uint index;
				//convert match to uint
				if(!uint.TryParse(m.Groups[2].Value, out index)) {
					return false;
				}
				//determine type of symbol (Register, Flag)
				switch(m.Groups[1].Value.ToUpper()) {
					case "R": return m_sym.Type == (int)Sasm52.TYPE.PCD_RTYPE && m_sym.Value == index;
					case "F": return m_sym.Type == (int)Sasm52.TYPE.PCD_FTYPE && m_sym.Value == index;
				}
			}
			return false;
		}

		/// <summary>
		/// Type codes other than flag and register map to "?".
		/// </summary>
		internal static string ToType(byte p)
		{
			switch((Sasm52.TYPE)p) {
				case Sasm52.TYPE.PCD_FTYPE: return "F";
				case Sasm52.TYPE.PCD_RTYPE: return "R";
			}
			return "?";
		}
	}
}
