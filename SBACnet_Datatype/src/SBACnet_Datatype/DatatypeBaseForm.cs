using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// <summary>
    /// The base of every datatype editor: holds the value string (in BACnet text syntax), the
    /// helpers that split and rebuild it, and the copy/paste context menu of the list editors.
    /// </summary>
    public class DatatypeBaseForm : Form
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(DatatypeBaseForm));

        /// <summary>
        /// the decimal separator of the current culture (values are written with '.')
        /// </summary>
        public static string decimalSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        /// <summary>
        /// the value kind of the Any values (Real, BinaryPV, Unsigned ...)
        /// </summary>
        public AnyType TypeAny = AnyType.Any;
        /// <summary>
        /// true, if an object identifier is to be chosen from a list
        /// </summary>
        public bool bSimple = false;
        /// <summary>
        /// the edited value in BACnet syntax
        /// </summary>
        protected string sProperty;

        /// <summary>
        /// raised by the context menu for the list copy/paste manager
        /// </summary>
        public event EventHandler Cut, Copy, Paste, PasteHere, Delete, SelectAll;

        /// <summary>
        /// the context menu of the lists (cut, copy, paste, paste here, delete, select all)
        /// </summary>
        public ContextMenuStrip TheContextMenu;

        public DatatypeBaseForm()
        {
            TheContextMenu = new ContextMenuStrip();
            AddMenuItem(new ToolStripMenuItem(), "Cut", "cut", (s, e) => Cut?.Invoke(this, e));
            AddMenuItem(new ToolStripMenuItem(), "Copy", "copy", (s, e) => Copy?.Invoke(this, e));
            AddMenuItem(new ToolStripMenuItem(), "Paste", "paste", (s, e) => Paste?.Invoke(this, e));
            AddMenuItem(new HideableToolStripMenuItem(), "Paste here", "pastehere", (s, e) => PasteHere?.Invoke(this, e));
            AddMenuItem(new ToolStripMenuItem(), "Delete", "delete", (s, e) => Delete?.Invoke(this, e));
            AddMenuItem(new ToolStripMenuItem(), "Select all", "selectall", (s, e) => SelectAll?.Invoke(this, e));
        }

        private void AddMenuItem(ToolStripMenuItem item, string text, string tag, EventHandler click)
        {
            item.Text = text;
            item.Tag = tag;
            item.Click += click;
            TheContextMenu.Items.Add(item);
        }

        #region value string

        public void SetPropertyString(string sProp)
        {
            sProperty = sProp;
        }

        public string GetPropertyString()
        {
            return sProperty;
        }

        /// <summary>
        /// fills the controls from sProperty (overridden by each editor)
        /// </summary>
        protected virtual bool ScanPropertyString()
        {
            return true;
        }

        /// <summary>
        /// builds sProperty from the controls (overridden by each editor)
        /// </summary>
        protected virtual bool BuildPropertyString()
        {
            return true;
        }

        #endregion

        #region bracket and sequence helpers

        /// <summary>
        /// Index of the bracket closing the one at iOpen, or -1; quoted text is skipped.
        /// </summary>
        private static int FindClosingBracket(string s, int iOpen)
        {
            int depth = 0;
            bool bQuote = false;
            for (int i = iOpen; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"')
                    bQuote = !bQuote;
                else if (!bQuote && c == '(')
                    depth++;
                else if (!bQuote && c == ')')
                {
                    depth--;
                    if (depth == 0)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// true, if the whole (trimmed) string is enclosed by one pair of brackets
        /// </summary>
        private static bool IsEnclosed(string s)
        {
            return s.Length >= 2 && s[0] == '(' && FindClosingBracket(s, 0) == s.Length - 1;
        }

        /// <summary>
        /// Splits a string at the commas outside brackets and quotes.
        /// </summary>
        private static string[] SplitTopLevel(string s)
        {
            List<string> list = new List<string>();
            int depth = 0, start = 0;
            bool bQuote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"')
                    bQuote = !bQuote;
                else if (bQuote)
                    continue;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == ',' && depth == 0)
                {
                    list.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            list.Add(s.Substring(start).Trim());
            return list.ToArray();
        }

        /// <summary>
        /// Parses a string for a variable number of items: "a,(b,c),d" gives "a", "(b,c)" and "d".
        /// Brackets around the whole list are the caller's to remove first.
        /// </summary>
        public string[] ScanSequence(string sToParse)
        {
            if (sToParse == null)
                return null;
            string s = sToParse.Trim();
            if (s.Length == 0)
                return new string[0];
            return SplitTopLevel(s);
        }

        /// <summary>
        /// Splits off the first element: "(a),(b),(c)" gives "(a)" and "(b),(c)"; the second entry
        /// is null when there is no further element.
        /// </summary>
        public string[] ParseBrackets(string sSrc)
        {
            string[] s = new string[2];
            if (sSrc == null)
                return s;
            string[] parts = SplitTopLevel(sSrc.Trim());
            s[0] = parts[0];
            if (parts.Length > 1)
                s[1] = string.Join(",", parts, 1, parts.Length - 1);
            return s;
        }

        /// <summary>
        /// Removes the outer brackets: "(a,b,c)" gives "a,b,c", "()" gives "". A string without
        /// enclosing brackets comes back unchanged.
        /// </summary>
        public string DeleteOuterBrackets(string sSrc)
        {
            if (sSrc == null)
                return null;
            string s = sSrc.Trim();
            return IsEnclosed(s) ? s.Substring(1, s.Length - 2).Trim() : s;
        }

        /// <summary>
        /// Removes every pair of brackets that encloses the whole string: "((12:05:30.00))" gives
        /// "12:05:30.00", "((a),(b))" gives "(a),(b)".
        /// </summary>
        public string DeleteUnusedBrackets(string sSrc)
        {
            if (sSrc == null)
                return null;
            string s = sSrc.Trim();
            while (IsEnclosed(s))
                s = s.Substring(1, s.Length - 2).Trim();
            return s;
        }

        /// <summary>
        /// number of leading opening brackets: "((08:00:00.00,1))" gives 2
        /// </summary>
        public int GetNumberOfStartingOpenBrackets(string s)
        {
            int n = 0;
            if (s != null)
            {
                foreach (char c in s)
                {
                    if (c == '(')
                        n++;
                    else if (!char.IsWhiteSpace(c))
                        break;
                }
            }
            return n;
        }

        /// <summary>
        /// true, if every bracket (outside quotes) is closed in the right order
        /// </summary>
        public bool CheckBracketConsistency(string s)
        {
            if (s == null)
                return false;
            int depth = 0;
            bool bQuote = false;
            foreach (char c in s)
            {
                if (c == '"')
                    bQuote = !bQuote;
                else if (!bQuote && c == '(')
                    depth++;
                else if (!bQuote && c == ')' && --depth < 0)
                    return false;
            }
            return depth == 0 && !bQuote;
        }

        /// <summary>
        /// true, if the string is a number written with '.' ("?" is not)
        /// </summary>
        public bool IsNumeric(string s)
        {
            double d;
            return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// Scans a date/time string in ISO 8601 form (yyyy-MM-ddTHH:mm:ss).
        /// </summary>
        public DateTime ScanDateString(string sDate)
        {
            return DateTime.Parse(sDate, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a date/time string in ISO 8601 form (yyyy-MM-ddTHH:mm:ss).
        /// </summary>
        public string BuildDateString(DateTime dtDate)
        {
            return dtDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        #endregion

        #region appearance

        /// <summary>
        /// gives the buttons and group boxes of the collection (and their children) the flat look
        /// </summary>
        public void ToFlatStyle(Control.ControlCollection controls)
        {
            foreach (Control ctrl in controls)
            {
                if (ctrl is ButtonBase)
                    ((ButtonBase)ctrl).FlatStyle = FlatStyle.Flat;
                else if (ctrl is GroupBox)
                    ((GroupBox)ctrl).FlatStyle = FlatStyle.Flat;
                if (ctrl.Controls.Count > 0)
                    ToFlatStyle(ctrl.Controls);
            }
        }

        #endregion
    }
}
