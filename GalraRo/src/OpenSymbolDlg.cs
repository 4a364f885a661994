using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalraRo
{

    /// <summary>
    /// Wraps the native symbol browser: ShowDlg runs it, then SelectedSymbol and
    /// SelectSymbolArraySize hold the outcome. SelectedSymbol reads sSymbol, which stays null until
    /// ShowDlg has run at least once.
    /// </summary>
    internal class OpenSymbolDlg
    {
        /// <summary>
        /// ANSI entry point with separate out buffers. ShowDlg calls only the Dlg2 variant below.
        /// </summary>
        [DllImport("SymDlg52", EntryPoint = "PcdBrowseForSymbolDlg", CharSet = CharSet.Ansi)]
        private static extern bool PcdBrowseForSymbolDlg(int hParentWnd,
 [MarshalAs(UnmanagedType.LPStr)] string pszCpuPath, int dwFlags,
 int helpMessage, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszSymbol,
         [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszType,
 [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszValue,
  [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszComment);

        /// <summary>
        /// The struct goes by ref, so the dialog writes its results straight into the fixed-size
        /// ByValTStr fields of PCDBFSDLG2DATA.
        /// </summary>
        [DllImport("SymDlg52", EntryPoint = "PcdBrowseForSymbolDlg2", CharSet = CharSet.Ansi)]
        private static extern bool PcdBrowseForSymbolDlg2(int hParentWnd, ref PCDBFSDLG2DATA pData);

        /// <summary>
        /// Returns SASM_OK (0) for a valid name. Any other value names the first rule the symbol
        /// breaks.
        /// </summary>
        [DllImport("Sasm52", EntryPoint = "PcdIsSymbolValid", CharSet = CharSet.Ansi)]
        public static extern SymbolStatus PcdIsSymbolValid([MarshalAs(UnmanagedType.LPStr)] string pszSymName, bool bAcceptGroups);

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Enums from pcdsdk.h
        /// <summary>
        /// Fixes the szSymbol and szComment buffer sizes in PCDBFSDLG2DATA (80 chars plus the
        /// terminator, so 81). Changing it alters the struct layout the native side expects.
        /// </summary>
        public const int PCD_MAXSYMBOLLEN = 80;
        public const int PCD_MAXCOMMENTLEN = 80;

        internal enum SymbolStatus
        {
            SASM_OK = 0,
            PCD_FIRST_CHAR_INVALID = 1,
            PCD_INVALID_CHARACTERS = 2,
            PCD_RESERVED_WORD = 3,
            PCD_SYMBOL_TOO_LONG = 4,
            PCD_SYMBOL_TOO_SHORT = 5,
        }

        /// <summary>
        /// Values match the native header bit for bit. They are ORed into dwOptionsFlags and must
        /// not be renumbered.
        /// </summary>
        [Flags]
        internal enum PCDBFSDLG2FLG : uint
        {
            VIEWLIST = 0x00000001,
            VIEWGROUP = 0x00000002,
            VIEWFLAT = 0x00000004, // ignored with lists
            HIDEGROUPSINLISTVIEW = 0x00000020, //	"GROUPS" will not be shown if list view is selected (valid with treeviews only).
            SELECTSYMBOL = 0x00000100, //	Select device symbol.
            SELECTGROUP = 0x00000200, //	Select group symbol (valid with treeviews only).
            HIGHLIGHTGROUPS = 0x00001000, //	Only valid with PCDTYPEFLAG GROUP and VIEWLIST=0 (a tree view). Groups are highlighted, other symbols are shown in gray.
            HIGHLIGHTPARENTS = 0x00002000,   // Only valid with PCDTYPEFLAG RELATIVEADDRESSGROUP and VIEWLIST=0 (a tree view). Parents of relative address group entries are highlighted.
            RETURNARRAYSIZE = 0x00010000
        }

        [Flags]
        internal enum PCDSCOPEFLAG : uint
        {
            FBOX = 0x00000001,		// Symbols of the dynamically loadable user function blocks are provided (reserved).
            MACRO = 0x00000002,		// Macro symbols are provided.
            LOCAL = 0x00000010,		// Local symbols are provided.
            PUBLIC = 0x00000020,		// Public symbols are provided.
            SYSTEM = 0x00000040,		// System symbols are provided.
            ABS = 0x00000080,		// Absolute symbols are provided.
            COMM = 0x00000100,		// MALib common segment symbols are provided.
            SYMCOMM = 0x00000200,		// Symbols of the local segment (the segment that contains the publics) can be provided.
        }

        /// <summary>
        /// MEDIA (0x00000FFF) and BLOCKS (0x00FF0000) are masks that cover the single-type bits
        /// below them. SYMBOL and ADDRESS sit in the gap between those ranges.
        /// </summary>
        [Flags]
        internal enum PCDTYPEFLAG : uint
        {
            R = 0x00000001, // The number of variables starting at general register Rn (for example at R0).
            T = 0x00000002, //	The number of table variables starting at general register Tn (for example at T0).
            C = 0x00000004, //	The number of counter variables starting at general register Cn (for example at C0).
            F = 0x00000008, //	The number of flag variables starting at general flag Fn (for example at F0).
            I = 0x00000010, //	The number of global double word flags starting at bit position In (for example at I0).
            O = 0x00000020, //	The number of logical double word flags starting at bit position On (for example at O0).
            X = 0x00000040, //	The maximum number of input channel variables or of external references starting at X0 and up to the highest index (for example at X999).
            DB = 0x00000080, //	The number of data blocks starting at DB0.
            DBX = 0x00000100, //	The size of the largest internal data block on the target in bytes. The precise meaning of "internal vs. external" is defined target specific.
            IB = 0x00000200, //	The size of the largest interrupt block on the target in bytes.
            S = 0x00000400, //	The number of stack blocks starting at STACK.0
            COB = 0x00010000, //	The number of pure code blocks starting at COB0.
            XOB = 0x00020000, //	The number of hardware event driven code blocks starting at XOB0.
            PB = 0x00040000, //	The number of program blocks starting at PB0.
            FB = 0x00080000, //	The number of function blocks starting at FB0.
            SB = 0x00100000, //	The number of subroutine blocks starting at SB0.
            ST = 0x00200000, //	The number of structure text blocks starting at ST0.
            TR = 0x00400000, //	The number of task receiver blocks starting at TR0.
            MEDIA = 0x00000FFF, //	Any media symbols.
            BLOCKS = 0x00FF0000, //	Any block symbols.
            FBPARAM = 0x08000000, //	Function block's parameters and inputs/outputs.
            K = 0x10000000, //	The number of command variables starting at K0.
            TIME = 0x20000000, //	Time format display.
            MACRO = 0x40000000, //	Macros defined in the symbol file.
            GROUP = 0x80000000, //	Group symbols.
            SYMBOL = 0x01000000, //	Other symbols.
            ADDRESS = 0x02000000, //	Other addresses.
        }
        #endregion Enums from pcdsdk.h

        /// <summary>
        /// Turns a list like "R | F | COB" into ORed flag bits. Names are matched after trimming,
        /// case-sensitively, against SaiaSymbolType. Unknown or empty entries are skipped silently,
        /// so "" or "foo" gives 0. Duplicates are harmless because OR is idempotent.
        /// </summary>
        internal static uint ParseSymbolFlags(string sParse)
        {
            uint nFlags = 0;
            string[] sTypes = sParse.Split('|');
            if (sTypes != null)
            {
                foreach (string s in sTypes)
                {
                    if (Enum.IsDefined(typeof(SaiaSymbolType), s.Trim()))
                    {
                        SaiaSymbolType type = (SaiaSymbolType)Enum.Parse(typeof(SaiaSymbolType), s.Trim());
                        nFlags |= (uint)type;
                    }
                }
            }
            return nFlags;
        }

        /// <summary>
        /// Pack = 1 and the field order must match the native struct exactly. Any reorder or resize
        /// shifts every later field and corrupts the data exchanged with the dialog.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct PCDBFSDLG2DATA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszTitle;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszDevicePath;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszFilePaths;
            public uint msgHelpMessage;
            public PCDTYPEFLAG dwTypeFlags;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszGroupTemplate;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszSymbolMasks;
            public PCDBFSDLG2FLG dwOptionsFlags;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszCurrentSymbol;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PCD_MAXSYMBOLLEN+1)] // { PCD_MAXSYMBOLLEN + 1; //out
            public string szSymbol;
            /// <summary>
            /// 11 = TYPELEN+1 and 129 = VALUELEN+1. These lengths are taken from the native header
            /// and must stay in step with it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]// TYPELEN+1 }; //out
            public string szType;     /* The caller must supply a buffer for up to TYPELEN+1 chars */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] // VALUELEN+1 }; //out
            public string szValue;    /* The caller must supply a buffer for up to VALUELEN+1 chars */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PCD_MAXCOMMENTLEN + 1)]// { PCD_MAXCOMMENTLEN + 1; //out
            public string szComment;
        };

        public const int _MAX_PATH = 260;

        private StringBuilder sSymbol = null;
        private int SymbolArraySize = 0;

        public OpenSymbolDlg()
        {
        }

        /// <summary>
        /// nFlags selects the symbol types shown, and symbol is preselected. On cancel or failure,
        /// SelectedSymbol falls back to the passed symbol and SelectSymbolArraySize stays 0.
        /// </summary>
        internal void ShowDlg(string sCPUPath, uint nFlags, string symbol)
        {
            StringBuilder sTitle = new StringBuilder(256);
            StringBuilder sSymName = new StringBuilder(256);
            StringBuilder sComment = new StringBuilder(256);
            sSymbol = new StringBuilder(symbol, 256);
            SymbolArraySize = 0;

            bool bReturnValue = false;
            string dllName = null;

            string current = System.Environment.CurrentDirectory;
            // The working directory is switched so that a relative DLL path resolves against the
            // program folder. The finally block restores it on every exit path.
            System.Environment.CurrentDirectory = System.Windows.Forms.Application.StartupPath;
            #region DLL Find and Load
            dllName = "SymDlg52";
            try
            {
                string newDir;
                // An entry under the key "SYMDLG" overrides the default location, which is the DLL
                // one folder above the startup path.
                if (PCD3Config.DllImports == null || !PCD3Config.DllImports.TryGetValue("SYMDLG", out newDir))
                {
                    newDir = System.IO.Path.Combine("..", dllName + ".dll");
                }

                if (!System.IO.File.Exists(newDir))
                    throw new DllNotFoundException("SymDlg not found!");
                // The working directory moves to the DLL's folder so the native library and its
                // dependencies can be found when the first P/Invoke call loads it.
                System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(newDir);

                PCDBFSDLG2DATA m_DialogParam = new PCDBFSDLG2DATA();
                m_DialogParam.pszDevicePath = sCPUPath;
                m_DialogParam.pszFilePaths = null;
                // RETURNARRAYSIZE makes the dialog add a bracketed size to szValue, which is
                // parsed below.
                m_DialogParam.dwOptionsFlags = PCDBFSDLG2FLG.VIEWFLAT | PCDBFSDLG2FLG.SELECTSYMBOL | PCDBFSDLG2FLG.RETURNARRAYSIZE;
                // SYMBOL is always added, so plain symbols are offered on top of the caller's type
                // bits.
                m_DialogParam.dwTypeFlags = (PCDTYPEFLAG)(nFlags | (uint)PCDTYPEFLAG.SYMBOL);
                m_DialogParam.pszCurrentSymbol = symbol;
                bReturnValue = PcdBrowseForSymbolDlg2(0, ref m_DialogParam);
                sSymbol = new StringBuilder(m_DialogParam.szSymbol);
                string sValue = m_DialogParam.szValue;
                int nIndex;
                // The size is taken from the first bracketed number, e.g. "R 100[16]" gives 16.
                // Text inside the brackets that is not a number makes Convert throw
                // FormatException, which is not caught here.
                if ((nIndex = sValue.IndexOf('[')) != -1)
                {
                    int nIndexEnd = sValue.IndexOf(']', nIndex);
                    if (nIndexEnd != -1)
                        SymbolArraySize = Convert.ToInt32(sValue.Substring(nIndex + 1, nIndexEnd - nIndex - 1)); ;
                }
            }
            catch (DllNotFoundException ex)
            {
                log.Error("PcdBrowseForSymbolDlg2", ex);
                System.Windows.Forms.MessageBox.Show(string.Format(Strings.PcdStrings.SYMBOL_DLG_DLL_MISS, dllName), Strings.PcdStrings.WARNING_HEAD, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                System.Environment.CurrentDirectory = current;
            }
            #endregion DLL Find and Load

            // Without a confirmed selection, the caller's symbol is kept in place of any partial
            // dialog output.
            if (!bReturnValue)
            {
                sSymbol = new StringBuilder(symbol);
            }
        }

        internal string SelectedSymbol
        {
            get { return sSymbol.ToString(); }
        }

        internal int SelectSymbolArraySize
        {
            get { return SymbolArraySize; }
        }
    }
}
