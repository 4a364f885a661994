/*
 * Holds one property of a parent object: a raw value that is either a plain value, a %symbol, a
 * &symbol definition or a $address, plus format, dialog and limit metadata and flags kept in two
 * index-aligned lists. ValueStringType classifies a string by its first character, and IsSymbol,
 * IsAddress, ValueType and FilterString all build on that classification. ExpandString wraps a
 * value in the media syntax through ExpandMedia, and FilterString strips that syntax again.
 * AddFlag and DelFlag always change FlagList and FlagValueList together so a flag and its value
 * share an index. The hide-flag checks search pipe-separated flag strings.
 */
using System;
using System.Collections;
using SBACnet_Datatype;
using System.Linq;

namespace GalraRo
{
	/// <summary>
	/// Property von PCD3Objekten
	/// </summary>
    public class PCD3Property : Base_D_O_P
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// MemberwiseClone copies every field, list references included, so the four ArrayLists are
        /// then replaced with shallow copies; afterwards adding or removing entries on the clone
        /// leaves the original's lists alone, while list items and parentObject stay shared.
        /// </summary>
        public PCD3Property CloneProp()
        {
            PCD3Property clone = null;
            clone = (PCD3Property)this.MemberwiseClone();

            // Clone Collections
            clone.FlagList = (System.Collections.ArrayList)this.FlagList.Clone();
            clone.FlagValueList = (System.Collections.ArrayList)this.FlagValueList.Clone();
            clone.DefinitionList = (System.Collections.ArrayList)this.DefinitionList.Clone();
            clone.GroupList = (System.Collections.ArrayList)this.GroupList.Clone();
            return clone;
        }

        #region Public vars

        // Extern
        public ArrayList FlagList = new ArrayList();
        /// <summary>
        /// Entry i holds the value of the flag at FlagList[i]; GetFlagValue relies on this
        /// alignment.
        /// </summary>
        public ArrayList FlagValueList = new ArrayList();
        public ArrayList DefinitionList = new ArrayList();
        public ArrayList GroupList = new ArrayList();

        public bool bGlbFlag;
        public string sExtraDialogParam;
        #endregion

        #region Attribute

        public string sInfo = "";					// Property-Info vom Server
        public string sName = "";					// For display purpose
        public string sXmlList = "";				// Name des List Entry im XML-File (für Save/Download only)
        /// <summary>
        /// un-expanded value. for expanded value, use ExpandString().
        /// </summary>
        public Object oValue = "---";				// Wert oder Symbol oder Adresse
        public string sFormat = "";					// Beschreibt das Format des Wertes
        public string edeField = "";					// Flag für den Editconnect
        public string sNoFormatFlags = "";			// No_Format_Flags
        public string sNoClientFormatFlags = "";	// No_Client_Format_Flags
        public string sPostEdit = "";				// Zusätzlicher 'Post Edit' Dialog
        public DataType DialogType = DataType.Null;     // Dialog type vom Client.
        public string sDialogParam = "";			// Dialog Parameter
        public UInt32 nSymbolFilter = 0;            // Bitmaske
        public string sMessage = "";
        public string sClientMode = "";
        public double maxval = double.NaN;
        public double minval = double.NaN;
        public int arraySize = 0;                       // array[0..arraysize]
        public string nameFromBnt = "";
        public string sConvertFrom;
        public bool bConvertFromClean;
        public PCD3Object parentObject = null; // in case parent is deleted while working on it
        public bool clientSymbolCreate = false;
        #endregion

        /// <summary>
        /// Stores only the parent reference; every other field keeps its initializer, so oValue
        /// starts as the "---" placeholder.
        /// </summary>
        public PCD3Property(PCD3Object parentObject)
        {
            this.parentObject = parentObject;
        }

        #region internal helper methods
        /// <summary>
        /// true if value is a symbol (%SYMB or &SYMBDEF)
        /// </summary>
        internal bool IsSymbol
        {
            get
            {
                bool rv = false;
                if (oValue != null)
                {
                    String tmp = oValue.ToString();
                    // An empty string and the "---" placeholder both count as no value, so the
                    // result is false for them.
                    if (!string.IsNullOrEmpty(tmp) && tmp != "---")
                    {
                        rv = this.ValueStringType(tmp) == EnumFormat.SYMBOL
                            || this.ValueStringType(tmp) == EnumFormat.SYMBOLDEF;
                    }
                }
                return rv;
            }
        }

        /// <summary>
        /// true if value is an address ($addr)
        /// </summary>
        internal bool IsAddress
        {
            get
            {
                bool rv = false;
                if (oValue != null)
                {
                    String tmp = oValue.ToString();
                    // Same no-value rule as IsSymbol; only a leading '$' gives true.
                    if (!string.IsNullOrEmpty(tmp) && tmp != "---")
                    {
                        rv = this.ValueStringType(tmp) == EnumFormat.ADDRESS;
                    }
                }
                return rv;
            }
        }

        /// <summary>
        /// return expanded string; e.g.:
        /// %symbol = %(symbol).
        /// </summary>
        /// <param name="sValue">unexpanded value.</param>
        /// <param name="fe">format of the value.</param>
        /// <returns>expanded string.</returns>
        public String ExpandString(String sValue, EnumFormat fe)
        {
            string sNewValue = null;

            // Only the three media formats are wrapped; any other format returns the input
            // unchanged. The input is wrapped as given, so ExpandString("a, b", SYMBOL) gives
            // "%(a),%(b)".
            switch(fe)
            {
                case EnumFormat.SYMBOL:
                    sNewValue = PCD3Property.ExpandMedia(sValue, "%");
                    break;
                case EnumFormat.SYMBOLDEF:
                    sNewValue = PCD3Property.ExpandMedia(sValue, "&");
                    break;
                case EnumFormat.ADDRESS:
                    sNewValue = PCD3Property.ExpandMedia(sValue, "$");
                    break;
                default:
                    return sValue;
            }
            return sNewValue;
        }

        /// <summary>
        /// A comma-separated value has each part trimmed and wrapped, then the trailing comma is
        /// cut: "A, B" with "%" gives "%(A),%(B)". A single value is wrapped untrimmed, and an
        /// empty string gives "%()".
        /// </summary>
        private static String ExpandMedia(String sValue, String mediaCode)
        {
            string ret = string.Empty;
            Char[] tmpchs = {','};

            string[] splits = sValue.Split (tmpchs);
            if (splits.Length > 1)
            {
                foreach (string s in splits)
                {
                    ret += mediaCode + "(" + s.Trim () + "),";
                }
                ret = ret.TrimEnd(tmpchs);
            }
            else
            {
                ret = mediaCode + "(" + sValue + ")";
            }

            return ret;
        }

        /// <summary>
        /// return expanded string; e.g.:
        /// %symbol = %(symbol).
        /// </summary>
        /// <param name="fe">format of the value.</param>
        /// <returns>expanded string.</returns>
        public String ExpandString(EnumFormat fe)
        {
            // Applies the expansion to the current value's text.
            return this.ExpandString(oValue.ToString(), fe);
        }

        /// <summary>
        /// return un-expanded string: e.g.:
        /// %(symboltest) = symboltest.
        /// </summary>
        /// <param name="sValue">unexpanded value</param>
        /// <returns>unexpanded string</returns>
        public String FilterString(String sValue)
        {
            string ret = (String)sValue.Clone();

            // Only values starting with %, & or $ are stripped, and all five syntax characters are
            // removed wherever they occur, so "%(A),%(B)" becomes "A,B".
            if (this.ValueStringType(sValue) == EnumFormat.SYMBOL || this.ValueStringType(sValue) == EnumFormat.SYMBOLDEF || this.ValueStringType(sValue) == EnumFormat.ADDRESS)
            {
                ret = ret.Replace("&", "");
                ret = ret.Replace("%", "");
                ret = ret.Replace("$", "");
                ret = ret.Replace("(", "");
                ret = ret.Replace(")", "");
            }
            else
            {
                // Non-media values pass through unchanged, except the "---" placeholder, which
                // becomes an empty string.
                return sValue == "---" ? "" : sValue;
            }

            return ret;
        }

        /// <summary>
        /// return un-expanded string: e.g.:
        /// %(symboltest) = symboltest.
        /// </summary>
        /// <returns>unexpanded string.</returns>
        public String FilterString()
        {
            return this.FilterString(this.oValue.ToString());
        }

        /// <summary>
        /// return token type (%-symbol/$-address/&-def...)
        /// </summary>
        /// <param name="sValue">unexpanded value.</param>
        /// <returns>EnumFormat type.</returns>
        public EnumFormat ValueStringType(String sValue)
        {
            // Null or empty gives UNKNOWN; otherwise only the first character decides, so "A%" is
            // UNKNOWN.
            if (string.IsNullOrEmpty(sValue))
                return EnumFormat.UNKNOWN;

            switch (sValue[0])
            {
                case '%':
                    return EnumFormat.SYMBOL;
                case '$':
                    return EnumFormat.ADDRESS;
                case '&':
                    return EnumFormat.SYMBOLDEF;
                default:
                    return EnumFormat.UNKNOWN;
            }
        }

        /// <summary>
        /// return token type.
        /// </summary>
        /// <param name="bAddrSymb">whether symbol/address is valid.</param>
        /// <returns>EnumFormat type.</returns>
        public EnumFormat ValueType(bool bAddrSymb = false)
        {
            // With bAddrSymb set, a string value with a media prefix wins over sFormat. Otherwise
            // sFormat is used: Enum.IsDefined is case-sensitive, so sFormat must match an
            // EnumFormat name exactly, or UNKNOWN is returned.
            if (this.oValue is String && bAddrSymb)
            {
                String tmp = this.oValue.ToString();
                if (tmp != "") if (ValueStringType(tmp) != EnumFormat.UNKNOWN)
                    return ValueStringType(tmp);
            }

            if (Enum.IsDefined(typeof(EnumFormat), this.sFormat))
                return (EnumFormat)Enum.Parse(typeof(EnumFormat), this.sFormat, true);

            return EnumFormat.UNKNOWN;
        }

        internal bool IsDefinition(string def)
        {
            // Exact, case-sensitive match; Cast<string> throws InvalidCastException if the list
            // holds a non-string item.
            return DefinitionList != null && DefinitionList.Cast<string>().Any(str => str == def);
        }

        internal bool ContainsDefinition(params string[] defs)
        {
            // True if at least one of the given names is in the list; an empty argument list gives
            // false.
            return DefinitionList != null && DefinitionList.Cast<string>().Intersect(defs).Any();
        }

        public override String ToString()
        {
            return this.sName;
        }
        #endregion helper methods

        public bool IsGroupPresent(String grp)
        {
            // A group counts as present only while the property holds a real value (not empty and
            // not "---"); the membership test uses case-sensitive string equality.
            return (this.oValue != null) && (this.oValue.ToString() != "") && (this.oValue.ToString() != "---")
                && this.GroupList.Contains(grp);
        }

        #region Flag functions
        public bool CheckFlag(String Flag)
        {
            // Case-insensitive ordinal comparison against each entry's text.
            for (int i = 0; i < FlagList.Count; i++)
                if (String.Compare(FlagList[i].ToString(), Flag, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            return false;
        }
        public bool CheckFlag(EnumFlag Flag)
        {
            return CheckFlag(Flag.ToString());
        }
		
        /// <summary>
		/// Sobald die flag gefunden wurde, wird deren value retourniert, 
		/// der nach unseren Regeln entweder DALA we ist, oder aber "joker"
		/// </summary>
		public Object GetFlagValue(EnumFlag Flag)
		{
			// The first matching flag wins. When no flag matches, a boxed false is returned, which
			// looks the same as a flag stored with the value false.
			for (int i = 0; i < FlagList.Count; i++)
				if (String.Compare( FlagList[i].ToString(), Flag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
				{
					return FlagValueList[i];
				}

			return false;
		}
		public void AddFlag(Object Flag, Object Value = null)
		{
			// The flag is stored by its ToString text, so an enum flag is kept under its name;
			// Value defaults to null.
			this.AddFlag(Flag.ToString(), Value);
		}
        public void AddFlag(String Flag, Object Value)
        {
            // An existing entry with the same name in any letter case is removed first, so each
            // name occurs at most once and a re-added flag moves to the end.
            if (CheckFlag(Flag))
                this.DelFlag(Flag);
            this.FlagList.Add(Flag);
            this.FlagValueList.Add(Value );
        }

        public void DelFlag(String Flag)
		{
            // Removes every match from both lists; i-- re-checks the index that the removal
            // shifted, so adjacent duplicates are not skipped.
            for (int i = 0; i < FlagList.Count; i++)
				if (String.Compare(FlagList[i].ToString(), Flag, StringComparison.OrdinalIgnoreCase) == 0)
				{
					FlagList.RemoveAt(i);
					FlagValueList.RemoveAt(i);
					i--;
				}
		}
        public void DelFlag(EnumFlag Flag)
        {
            this.DelFlag(Flag.ToString());
        }
        #endregion

        #region hide flags
        public bool HideFlag(HideFlags flag)
        {
            // sNoFormatFlags is a '|'-separated list such as "A|B"; an empty string hides nothing.
            if (this.sNoFormatFlags == "")
                return false;

            char[] delimiter = { '|' };
            string[] splitted = sNoFormatFlags.Split(delimiter);

            if (splitted.Length > 0)
            {
                foreach (string s in splitted)
                {
                    // Parts are not trimmed, so "A| B" matches A but not B; the comparison ignores
                    // letter case.
                    if (String.Compare(s, flag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        return true;
                }
            }
            return false;
        }

        public bool HideClientFlag(HideClientFlags flag)
        {
            // Same pipe-separated, untrimmed, case-insensitive rule as HideFlag, applied to
            // sNoClientFormatFlags.
            if (this.sNoClientFormatFlags == "")
                return false;

            char[] delimiter = { '|' };
            string[] splitted = sNoClientFormatFlags.Split(delimiter);

            if (splitted.Length > 0)
            {
                foreach (string s in splitted)
                {
                    if (String.Compare(s, flag.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        return true;
                }
            }
            return false;
        }
        #endregion hide flags
    }
}
