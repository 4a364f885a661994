/*
 * Holds the device, documentation and BACnet settings as XML-serializable objects. Their
 * properties also carry localized category, name and description attributes for a property grid.
 * Each class keeps its defaults in field initializers that mirror its DefaultValue attributes.
 * Each class also offers Update, which copies the values of another instance of the same class
 * into this one, so the receiving object keeps its identity. The three Loc attributes resolve
 * their text at display time through a static LanguageManager, looking up their key in a section
 * named after OptionsForm and falling back to the key itself.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using ElveRo.PG5.LanguageManagement;
using ElveRo.PG5.DDC_Add_On.Forms;
namespace ElveRo.PG5.DDC_Add_On.Common.Properties
{
    /// <summary>
    /// DeviceProps for the device settings that have to be saved and loaded
    /// </summary>
    [Serializable]
    [XmlRoot("DeviceProps")]
    public class DeviceProperties : IPropertyUpdate
    {
        /// <summary>
        /// Each initializer must equal the DefaultValue on its property. XmlSerializer does not
        /// write a value equal to that default, and on reading a missing element leaves the
        /// initializer in place, so a mismatch would change what is loaded.
        /// </summary>
        private string _toolFile = "DDC_AddOn.ddc";
        private string _logFile = "bacNetLog.txt";

        #region Properties Files
        /// <summary>
        /// ReadOnly only stops editing in the property grid; the value is still serialized and
        /// still copied by Update.
        /// </summary>
        [DefaultValue("DDC_AddOn.ddc")]
        [ReadOnly(true)]
        [XmlElement("ToolFilename")]
        [LocCategory("CatFiles")]
        [LocDisplayName("ToolFilenameName")]
        [LocDescription("ToolFilenameDesc")]
        public string ToolFile
        {
            get { return _toolFile; }
            set { _toolFile = value; }
        }


        [DefaultValue("bacNetLog.txt")]
        [XmlElement("LogFilename")]
        [LocCategory("CatFiles")]
        [LocDisplayName("LogFilenameName")]
        [LocDescription("LogFilenameDesc")]
        public string LogFilename
        {
            get { return _logFile; }
            set { _logFile = value; }
        }
        #endregion   
			
        /// <summary>
        /// The as-cast yields null for null or for any other type, so such input is ignored and
        /// nothing changes.
        /// </summary>
        public void Update(object obj)
        {
            DeviceProperties other = obj as DeviceProperties;
            if (other == null)
            {
                return;
            }

            ToolFile = other.ToolFile;
            LogFilename = other.LogFilename;
        }
    }

    /// <summary>
    /// DocuProps for the documentation settings that have to be saved and loaded
    /// </summary>
    [Serializable]
    [XmlRoot("DocuProps")]
    public class DocuProperties : ICloneable, IPropertyUpdate
    {
        private bool _updateDocu = true;

        [DefaultValue(true)]
        [XmlElement("UpdateDocu")]
        [LocCategory("CatSteps")]
        [LocDisplayName("UpdateDocuName")]
        [LocDescription("UpdateDocuDesc")]
        public bool UpdateDocu
        {
            get { return _updateDocu; }
            set { _updateDocu = value; }
        }
        /// <summary>
        /// MemberwiseClone copies the single bool field, so the clone is fully independent of this
        /// instance.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Any new property must be copied here too, or Update will leave it unchanged.
        /// </summary>
        public void Update(object obj)
        {
            DocuProperties other = obj as DocuProperties;
            if (other == null)
            {
                return;
            }
            UpdateDocu = other.UpdateDocu;
        }
    }


    /// <summary>
    /// The base class passes its own category value to GetLocalizedString; the override ignores it
    /// and uses only the key given to the constructor.
    /// </summary>
    class LocCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Static, so one assignment changes the lookup section for every LocCategory attribute at
        /// once.
        /// </summary>
        internal static string SectionName = typeof(OptionsForm).Name;
        /// <summary>
        /// Must be assigned before a grid reads the category, because GetLocalizedString calls
        /// GetString on it without a null check.
        /// </summary>
        internal static LanguageManager LangMgr;

        internal LocCategoryAttribute(string msgIdx)
        {
            this.msgIdx = msgIdx;
        }

        protected override string GetLocalizedString(string value)
        {
            // A key with no translation is shown as is, e.g. CatFiles appears literally as the
            // category name.
            return LangMgr.GetString(SectionName, msgIdx) ?? msgIdx;
        }

        private readonly string msgIdx;
    }

    /// <summary>
    /// Each Loc attribute class has its own static SectionName and LangMgr, so all three must be
    /// set separately.
    /// </summary>
    class LocDescriptionAttribute : DescriptionAttribute
    {
        internal static string SectionName = typeof(OptionsForm).Name;
        internal static LanguageManager LangMgr;

        internal LocDescriptionAttribute(string msgIdx)
        {
            this.msgIdx = msgIdx;
        }

        public override string Description
        {
            get
            {
                // Read on every access of Description, so a change of LangMgr shows up without
                // recreating the attribute.
                return LangMgr.GetString(SectionName, msgIdx) ?? msgIdx;
            }
        }

        private readonly string msgIdx;
    }

    class LocDisplayNameAttribute : DisplayNameAttribute
    {
        internal static string SectionName = typeof(OptionsForm).Name;
        internal static LanguageManager LangMgr;

        internal LocDisplayNameAttribute(string msgIdx)
        {
            this.msgIdx = msgIdx;
        }

        public override string DisplayName
        {
            get
            {
                // Falls back to the key, e.g. UpdateBntName, when no text is found.
                return LangMgr.GetString(SectionName, msgIdx) ?? msgIdx;
            }
        }

        private readonly string msgIdx;
    }

    /// <summary>
    /// BacnetProps for the bacnet settings that have to be saved and loaded
    /// </summary>
    [Serializable]
    [XmlRoot("BacnetProps")]
    public class BacnetProperties : ICloneable, IPropertyUpdate
    {
        /// <summary>
        /// Every step is enabled by default, matching the DefaultValue(true) on each step property.
        /// </summary>
        private bool updateBnt = true;
        private bool generateDms = true;
        private bool saveBnt = true;
        private bool linkBnt = true;
        private bool buildChanges = true;
        private string bntFile = "BACnet.bnt";
        private string ddcBntFile = "DDC_BACnet.bnt";
        private string dmsInFile = "DDC_BACnet.dms";
        private string dmsOutFileEnding = "_BACnet.dms";
        private bool reassignIds = true;

        #region Steps
        [DefaultValue(true)]
        [XmlElement("UpdateBnt")]
        [LocCategory("CatSteps")]
        [LocDisplayName("UpdateBntName")]
        [LocDescription("UpdateBntDesc")]
        public bool UpdateBnt
        {
            set { this.updateBnt = value; }
            get { return this.updateBnt; }
        }
        [DefaultValue(true)]
        [XmlElement("GenerateDms")]
        [LocCategory("CatSteps")]
        [LocDisplayName("GenerateDmsName")]
        [LocDescription("GenerateDmsDesc")]
        public bool GenerateDms
        {
            set { this.generateDms = value; }
            get { return this.generateDms; }
        }
        [DefaultValue(true)]
        [XmlElement("SaveBnt")]
        [LocCategory("CatSteps")]
        [LocDisplayName("SaveBntName")]
        [LocDescription("SaveBntDesc")]
        public bool SaveBnt
        {
            set { this.saveBnt = value; }
            get { return this.saveBnt; }
        }
        /// <summary>
        /// The XML element name differs from the property name. Stored settings are matched by the
        /// element name, so renaming it would make saved values fall back to the default.
        /// </summary>
        [DefaultValue(true)]
        [XmlElement("UpdateLinkBnt")]
        [LocCategory("CatSteps")]
        [LocDisplayName("LinkBntName")]
        [LocDescription("LinkBntDesc")]
        public bool LinkBnt
        {
            set { this.linkBnt = value; }
            get { return this.linkBnt; }
        }
        /// <summary>
        /// Same as LinkBnt: saved XML uses UpdateBuildChanges, not the property name.
        /// </summary>
        [DefaultValue(true)]
        [XmlElement("UpdateBuildChanges")]
        [LocCategory("CatSteps")]
        [LocDisplayName("BuildChangesName")]
        [LocDescription("BuildChangesDesc")]
        public bool BuildChanges
        {
            set { this.buildChanges = value; }
            get { return this.buildChanges; }
        }
        #endregion

        #region Files
        [DefaultValue("BACnet.bnt")]
        [XmlElement("BntFilename")]
        [LocCategory("CatFiles")]
        [LocDisplayName("BntFilenameName")]
        [LocDescription("BntFilenameDesc")]
        public string BntFile
        {
            set { this.bntFile = value; }
            get { return this.bntFile; }
        }

        [DefaultValue("DDC_BACnet.bnt")]
        [XmlElement("DdcBntFilename")]
        [LocCategory("CatFiles")]
        [LocDisplayName("DdcBntFilenameName")]
        [LocDescription("DdcBntFilenameDesc")]
        public string DdcBntFile
        {
            set { this.ddcBntFile = value; }
            get { return this.ddcBntFile; }
        }
        [DefaultValue("DDC_BACnet.dms")]
        [XmlElement("DmsInFilename")]
        [LocCategory("CatFiles")]
        [LocDisplayName("DmsInFilenameName")]
        [LocDescription("DmsInFilenameDesc")]
        public string DmsInFile
        {
            set { this.dmsInFile = value; }
            get { return this.dmsInFile; }
        }
        [DefaultValue("_BACnet.dms")]
        [XmlElement("DmsOutFileEnding")]
        [LocCategory("CatFiles")]
        [LocDisplayName("DmsOutFileEndingName")]
        [LocDescription("DmsOutFileEndingDesc")]
        public string DmsOutFileEnding
        {
            set { this.dmsOutFileEnding = value; }
            get { return this.dmsOutFileEnding; }
        }
        #endregion

        #region Additional Options
        /// <summary>
        /// Listed under its own category key, so the grid shows it apart from the steps and files.
        /// </summary>
        [XmlElement("ReassignIds")]
        [DefaultValue(true)]
        [LocCategory("CatAdditionalOptions")]
        [LocDisplayName("ReassignIdsName")]
        [LocDescription("ReassignIdsDesc")]
        public bool ReassignIds
        {
            set { this.reassignIds = value; }
            get { return this.reassignIds; }
        }
        #endregion
        /// <summary>
        /// The shallow copy is independent in practice, because the fields are bools and strings,
        /// and strings cannot be changed in place.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Copies all ten settings, five step flags, four file names and ReassignIds, in place, so
        /// code holding this instance sees the new values.
        /// </summary>
        public void Update(object obj)
        {
            BacnetProperties other = obj as BacnetProperties;
            if (other == null)
            {
                return;
            }
            UpdateBnt = other.UpdateBnt;
            GenerateDms = other.GenerateDms;
            SaveBnt = other.SaveBnt;
            LinkBnt = other.LinkBnt;
            BuildChanges = other.BuildChanges;
            BntFile = other.BntFile;
            DdcBntFile = other.DdcBntFile;
            DmsInFile = other.DmsInFile;
            DmsOutFileEnding = other.DmsOutFileEnding;
            ReassignIds = other.ReassignIds;
        }
    }
}
