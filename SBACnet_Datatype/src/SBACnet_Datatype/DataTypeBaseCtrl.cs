using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    /// 
    /// Summary description for DataTypeBase.
    /// 
    public class DataTypeBaseCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The helpers below forward to the parent form when it is a DatatypeBaseForm. Otherwise
        /// they return null, "", DateTime.Now or false, and callers must cope with these.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Read once when the type is initialised. Later culture changes are not picked up.
        /// </summary>
        public static string decimalSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        protected string sPropertyString;
        /// 
        /// Required designer variable.
        /// 
        private System.ComponentModel.Container components = null;
        protected AnyType TypeAny = AnyType.Any;

        public DataTypeBaseCtrl()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
        }

        /// 
        /// Clean up any resources being used.
        /// 
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// 
        private void InitializeComponent()
        {
            this.Name = "DataTypeBaseCtrl";
            this.Size = new System.Drawing.Size(192, 168);

            Load += new System.EventHandler(this.DataTypeBaseCtrl_Load);
        }
        #endregion


        #region Properties

        public string PropertyString
        {
            // Every read rebuilds the string through the virtual BuildPropertyString.
            get { BuildPropertyString(); return sPropertyString; }
            set
            {
                // Stored before scanning because ScanPropertyString reads this field.
                sPropertyString = value;
                try
                {
                    ScanPropertyString();
                }
                catch (Exception ex)
                {
                    // Errors are logged with the input and then swallowed, so the control may be
                    // only partly filled.
                    log.ErrorFormat("Checking {0}", sPropertyString);
                    log.Error("PropertyString", ex);
                }
            }
        }

        #endregion

        #region vitrual procedures and functions

        protected virtual bool BuildPropertyString()
        {
            sPropertyString = "";
            return true;
        }

        protected virtual bool ScanPropertyString()
        {
            sPropertyString = "";
            return true;
        }

        #endregion


        #region common procedures and functions (used of ParentForm)
        /// 
        /// Parses a string is a string arry.
        /// 
        /// To split it in a list, split char is ','. Brackets '(' and ')' has higher precedence than the split char.
        /// String to split.
        /// String list
        public string[] ParseBrackets(String sSrc)
        {
            // ParentForm is null until the control sits on a form, so calls made earlier get the
            // fallback.
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).ParseBrackets(sSrc);
            else
                return null;
        }

        /// 
        /// Delete brackets that are not used to define sublists.
        /// 
        /// String with brackets
        /// Given string without unused brackets
        public string DeleteUnusedBrackets(String sSrc)
        {
            // The "" fallback discards the input rather than returning it unchanged.
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).DeleteUnusedBrackets(sSrc);
            else
                return "";
        }

        /// 
        /// Removes the outer brackets.
        /// 
        /// The given string should be "(a,b,c)". This Fkt returns "a,b,c".
        /// The string
        /// The string without outer brackets
        public string DeleteOuterBrackets(String sSrc)
        {
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).DeleteOuterBrackets(sSrc);
            else
                return "";
        }

        /// 
        /// Scan a date/time string for ISO 8601 connected to BACnet
        /// 
        /// String to scan
        /// datetime given by the string
        public DateTime ScanDateString(string sDate)
        {
            // DateTime.Now is a fallback, not a parsed value.
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).ScanDateString(sDate);
            else
                return DateTime.Now;
        }

        /// 
        /// Creates a BACnet date string
        /// 
        /// datetime
        /// date string
        public string BuildDateString(DateTime dtDate)
        {
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).BuildDateString(dtDate);
            else
                return "";
        }

        /// 
        /// Parses a string for a variable number of items
        /// 
        /// String to parse
        /// String list
        public string[] ScanSequence(string sToParse)
        {
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).ScanSequence(sToParse);
            else
                return null;
        }

        public bool IsNumeric(string s)
        {
            if (ParentForm is DatatypeBaseForm)
                return ((DatatypeBaseForm)ParentForm).IsNumeric(s);
            else
                return false;
        }
        #endregion

        private void DataTypeBaseCtrl_Load(object sender, System.EventArgs e)
        {
            if (ParentForm is DatatypeBaseForm)
            {
                // Copied only once, at load. Without a DatatypeBaseForm parent, AnyType.Any stays.
                TypeAny = (ParentForm as DatatypeBaseForm).TypeAny;
            }
        }
    }
}
