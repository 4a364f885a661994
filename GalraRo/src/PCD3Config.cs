/*
 * Holds the project-wide configuration for one editing session. It covers paths derived from the
 * project file and the executable, the default server and client device templates and the default
 * object templates parsed from an XML configuration file, the devices of the open project and a
 * type filter. Preset (.bnv) files are read and written through BACNetFile. ReadConfigXML fills
 * DefaultServerDevice, DefaultClientDevice, DefObjList and DefClObjList, and it must run before
 * those are used. It also sets sXmlConfigFile, which the value-list readers reopen.
 * MergeAllPcd3ObjectsFromPresets and SetDefaultValue copy values and flags from a preset folder
 * onto the server device found in DeviceList.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using GalraRo.Strings;
using SBACnet_Datatype;

namespace GalraRo
{

    /// <summary>
    /// Instances are handed to ConfigGeneral and to every BACNetFile created here, so those helpers
    /// reach project settings through the same object.
    /// </summary>
    public class PCD3Config
    {

        /// <summary>
        /// Static, so every PCD3Config instance shares it. It stays null until the configuration
        /// XML contains a DllImport element. Keys are uppercased DLL names mapped to the path
        /// attribute, so lookups must use uppercase keys.
        /// </summary>
        internal static Dictionary<string, string> DllImports;
        /// <summary>
        /// cgConfig is readonly and assigned only here, so SimpleMode and ConfigGeneral have an
        /// object as soon as construction succeeds.
        /// </summary>
        internal PCD3Config(){
            // read special configuration mode flags
            cgConfig = new ConfigGeneral(this);
        }

        
        /// <summary>
        /// Persists the general settings, including any SimpleMode change made through the property
        /// below. Call it once when the configuration is no longer needed.
        /// </summary>
        internal void Close()
        {
            if (cgConfig != null) {
                cgConfig.Save();
            }

        }

        #region Variables
        private readonly ConfigGeneral cgConfig;
        private string sHelpfile = "GalraRo.chm";
        internal string sPrjFile = "";
        internal string sCPUPath = "";
        /// <summary>
        /// Not changed anywhere in this class, so the client-object suffix is always this default
        /// unless other code assigns it.
        /// </summary>
        internal string sClientObjType = "Client";
        /// <summary>
        /// Appended to each default object's shortcut to form its client twin's shortcut, e.g. "AI"
        /// becomes "AI_CL".
        /// </summary>
        internal string sClientObjShortcut = "CL";
        /// <summary>
        /// Set at the start of ReadConfigXML, even if reading then fails. ReadValueListXML falls
        /// back to it when given no file name.
        /// </summary>
        internal string sXmlConfigFile;
        /// <summary>
        /// Comes from the first attribute of the ClientDevice element, whatever that attribute is
        /// named. It changes only when that attribute parses as a Boolean.
        /// </summary>
        internal bool allowEditClientDescription;
        internal bool showAll;

        /// <summary>
        /// Replaced by a fresh device each time ReadConfigXML meets a ServerDevice element.
        /// CheckIfPresetIsType reads its sType.
        /// </summary>
        internal PCD3Device DefaultServerDevice = null;
        internal PCD3Device DefaultClientDevice = null;
        internal PCD3Datalink pcd3Datalink = new PCD3Datalink();

        /// <summary>
        /// DefObjList and DefClObjList grow in step, one entry each per Object element, so index j
        /// in one corresponds to index j in the other.
        /// </summary>
        internal ArrayList DefObjList = new ArrayList();
        internal ArrayList DefClObjList = new ArrayList();
        /// <summary>
        /// Holds PCD3Device instances. Server lookups return the first entry whose IsServer() is
        /// true.
        /// </summary>
        internal ArrayList DeviceList = new ArrayList();
        /// <summary>
        /// Holds object shortcuts chosen for display. HasFilter compares its count with
        /// DefObjList.Count.
        /// </summary>
        internal ArrayList FilterList = new ArrayList();
        /// <summary>
        /// Each Upload element's text is appended. ReadConfigXML does not clear this list, so
        /// reading the file again appends the same entries again.
        /// </summary>
        internal List<string> sUpload = new List<string>();
        internal string sDisassembler = "";
        private bool bKeepOriginalNameFromBnt;
        private bool bKeepTempFiles;
        /// <summary>
        /// Selects the preset folder name: values below 2014 use "Preset", others append the
        /// number.
        /// </summary>
        private uint nStandard;
        private string sMergeProject;

        #endregion

        #region Properties
        /// <summary>
        /// Returns the last path segment of sPrjFile, e.g. "C:\Proj\Site\site.bnt" gives
        /// "site.bnt". An empty sPrjFile gives "".
        /// </summary>
        internal string FileName
        {
            get
            {
                string sPath = sPrjFile;
                var match = sPath.Split(Path.DirectorySeparatorChar);
                if (match.GetLength(0) == 0)
                    return "";
                return match[match.GetLength(0) - 1];
            }
        }

        /// <summary>
        /// Returns the second-to-last segment, the folder holding the project file:
        /// "C:\Proj\Site\site.bnt" gives "Site". Paths with fewer than two segments give "".
        /// </summary>
        internal string PrjName
        {
            get
            {
                string sPath = sPrjFile;
                var match = sPath.Split(Path.DirectorySeparatorChar);
                if (match.GetLength(0) < 2)
                    return "";
                return match[match.Length - 2];
            }
        }

        /// <summary>
        /// Drops the last two segments and adds a trailing separator, so the result is the parent
        /// of the project folder. "C:\Proj\Site\site.bnt" splits into four parts, joins the first
        /// two to "C:\Proj" and returns "C:\Proj\". A two-segment path joins nothing and yields
        /// just the separator.
        /// </summary>
        internal string PrjPath
        {
            get
            {
                string sPath = sPrjFile;
                if (sPath == "")
                    return "";
                var match = sPath.Split(Path.DirectorySeparatorChar);
                if (match.Length == 0 || match.Length == 1)
                    return "";
                return string.Join(Path.DirectorySeparatorChar.ToString(), match, 0, match.Length - 2) + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// With PrjPath "C:\Proj\" and Standard 2016 this gives "C:\Proj\Preset2016\". With
        /// Standard 0 it gives "C:\Proj\Preset\". The trailing separator lets callers append a file
        /// name directly.
        /// </summary>
        internal string ProjectPresetPath
        {
            get
            {
                var presetFolder = Standard < 2014 ? "Preset" : $"Preset{Standard}";
                return $"{PrjPath}{presetFolder}{Path.DirectorySeparatorChar}";
            }
        }

        /// <summary>
        /// Same folder rule as ProjectPresetPath, but rooted at the executable's folder.
        /// GetPresetDevice and GetPresetObject use it when given an empty path.
        /// </summary>
        internal string ServerPresetPath
        {
            get
            {
                var presetFolder = Standard < 2014 ? "Preset" : $"Preset{Standard}";
                return $"{AppPath}{presetFolder}{Path.DirectorySeparatorChar}";
            }
        }

        /// <summary>
        /// The directory of the running executable, ending in a separator.
        /// </summary>
        internal string AppPath
        {
            get
            {
                return MakePath(Application.ExecutablePath);
            }
        }

        /// <summary>
        /// Fixed at 10.0 because there is no setter and nothing here assigns it.
        /// </summary>
        private decimal dScaleDefault = 10.0M;
        internal decimal ScaleDefault
        {
            get
            {
                return dScaleDefault;
            }
        }

        /// <summary>
        /// Removes the last segment and keeps the separator, e.g. "C:\App\GalraRo.exe" gives
        /// "C:\App\". Null or empty input gives "".
        /// </summary>
        private string MakePath(string str)
        {
            string retVal = "";
            if (!String.IsNullOrEmpty(str))
            {
                string[] match = str.Split(Path.DirectorySeparatorChar);
                if (match.GetLength(0) == 0)
                    return "";
                retVal = string.Join(Path.DirectorySeparatorChar.ToString(), match, 0, match.Length - 1) + Path.DirectorySeparatorChar;
            }
            return retVal;
        }

        /// <summary>
        /// Stored in ConfigGeneral rather than here, so it is saved by Close() along with the other
        /// general settings.
        /// </summary>
        internal bool SimpleMode
        {
            get
            {
                return cgConfig.bSimpleMode;
            }
            set
            {
                cgConfig.bSimpleMode = value;
            }
        }

        internal ConfigGeneral ConfigGeneral
        {
            get
            {
                return cgConfig;
            }
        }

        /// <summary>
        /// sHelpfile starts as "GalraRo.chm" and may be replaced by the HelpFile element in the
        /// configuration XML. It is always resolved against the executable's folder.
        /// </summary>
        internal string HelpFile => AppPath + sHelpfile;

        internal bool KeepOriginalNameFromBnt
        {
            get => bKeepOriginalNameFromBnt;
            set => bKeepOriginalNameFromBnt = value;
        }

        internal bool KeepTempFiles
        {
            get => bKeepTempFiles;
            set => bKeepTempFiles = value;
        }

        public uint Standard
        {
            get => nStandard;
            set => nStandard = value;
        }

        public string MergeProject
        {
            get => sMergeProject;
            set => sMergeProject = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses the same file twice, once as a device and once as an object. A device result wins
        /// when both parse. The device is read in server mode only when sType equals the default
        /// server device's type. Both type and shortcut must match for true, and a file that yields
        /// neither gives false without a log entry.
        /// </summary>
        internal bool CheckIfPresetIsType(string sPath, string sFilename, string sType, string sShortcut)
        {
            PCD3Device device = GetPresetDevice(sPath, sFilename, -1, string.Empty, sType == DefaultServerDevice.sType);
            PCD3Object pcd3Object = GetPresetObject(sPath, sFilename, -1);
            if (device == null && pcd3Object == null)
                return false;
            string foundType = "";
            string foundShortcut = "";
            if(device != null)
            {
                foundType = device.sType;
                foundShortcut = device.sShortcut;
            }
            else
            {
                foundType = pcd3Object.sType;
                foundShortcut = pcd3Object.sShortcut;
            }
            if (foundType == sType && foundShortcut == sShortcut)
            {
                log.DebugFormat("Preset {0} found in {1}{2}", foundType, sPath, sFilename);
                return true;
            }
            log.WarnFormat("Preset {0} not found in {1}{2}", foundType, sPath, sFilename);
            return false;
        }

        /// <summary>
        /// An empty sPath means the server preset folder. A non-empty sPath must end with a
        /// separator because the file is opened as sPath + sFilename.
        /// </summary>
        internal PCD3Device GetPresetDevice(string sPath, string sFilename, int nId, string sId = "", bool bServer = false)
        {
            PCD3Device device = null;
            if (sPath == "")
                sPath = ServerPresetPath;
            // check file existing
            if (sPath != "")
            {
                log.DebugFormat("GetPresetDevice from {0}", sPath);
                // GetFiles is outside the try block, so a missing directory throws to the caller
                // instead of being logged.
                DirectoryInfo di = new DirectoryInfo(sPath);
                FileInfo[] rgFiles = di.GetFiles("*.bnv");
                foreach (FileInfo fi in rgFiles)
                {
                    // Exact, case-sensitive comparison with the listed names, so the file must
                    // exist under this exact name in the folder.
                    if (sFilename == fi.Name)
                    {
                        StreamReader sr = null;
                        try
                        {
                            // The last argument lets a byte-order mark override
                            // BntInputFileEncoding.
                            sr = new System.IO.StreamReader(sPath + sFilename, PCD3Config.BntInputFileEncoding, true);
                            BACNetFile bntfile = new BACNetFile(this);
                            device = bntfile.GetPresetDevice(sr, nId, sId, bServer);
                        }
                        catch (Exception exe)
                        {
                            // A parse error is only logged. The method still returns immediately
                            // with a null device and skips the not-found warning below.
                            log.Error("GetPresetDevice()", exe);
                        }
                        finally
                        {
                            if (sr != null)
                                sr.Close();
                        }
                        return device;
                    }
                }
            }
            log.WarnFormat("Preset Device {0} {1} id={2} not found", sPath, sFilename, nId);
            return null;
        }

        /// <summary>
        /// Same lookup and failure behaviour as GetPresetDevice, but parses the file as a single
        /// object. nId is passed to the parser, and -1 is used by callers here.
        /// </summary>
        internal PCD3Object GetPresetObject(string sPath, string sFilename, int nId)
        {
            PCD3Object retval = null;
            if (sPath == "")
                sPath = ServerPresetPath;
            // check file existing
            if (sPath != "")
            {
                log.DebugFormat("GetPresetObject from : {0}", sPath);
                DirectoryInfo di = new DirectoryInfo(sPath);
                FileInfo[] rgFiles = di.GetFiles("*.bnv");
                foreach (FileInfo fi in rgFiles)
                {
                    if (sFilename == fi.Name)
                    {
                        StreamReader sr = null;
                        try
                        {
                            sr = new System.IO.StreamReader(sPath + sFilename, PCD3Config.BntInputFileEncoding, true);
                            BACNetFile bntfile = new BACNetFile(this);
                            retval = bntfile.GetPresetObject(sr, nId);
                        }
                        catch (Exception exe)
                        {
                            log.Error("GetPresetObject()", exe);
                        }
                        finally
                        {
                            if (sr != null)
                                sr.Close();
                        }
                        return retval;
                    }
                }
            }
            log.WarnFormat("Preset Object {0} {1} id={2} not found", sPath, sFilename, nId);
            return null;
        }

        /// <summary>
        /// Writes expItem as a preset into either the server folder under the executable or the
        /// project's preset folder, creating that folder if needed. It returns false when the user
        /// declines to overwrite an existing file, or when any step throws. In the throwing case an
        /// error box is shown first.
        /// </summary>
        internal bool SavePresetFile(IWin32Window owner, object expItem, string sFilename, bool bServerTemplate)
        {
            bool retval = true;
            try
            {
                // Check directory exist
                string sFullname = "";
                if (bServerTemplate)
                    sFullname = ServerPresetPath;
                else
                    sFullname = ProjectPresetPath;
                if (!Directory.Exists(sFullname))
                {
                    // CreateDirectory also creates missing parent folders, so a Preset2016 folder
                    // under a fresh project works.
                    DirectoryInfo di = Directory.CreateDirectory(sFullname);
                }
                sFullname += sFilename;

                // An existing file is overwritten only after the user confirms with OK. Cancel
                // leaves the file and returns false without an error box.
                if (File.Exists(sFullname))
                {
                    string sMsg = string.Format(GalraRo.Strings.PcdStrings.OVERWRITE_PRESET, sFilename);
                    if (MessageBox.Show(owner, sMsg, "", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.OK)
                        return false;
                }
                BACNetFile bntfile = new BACNetFile(this);
                bntfile.ExportPreset(owner, sFullname, expItem);
            }
            catch (Exception exe)
            {
                log.Error("SavePresetFile", exe);
                string sErrMsg = string.Format(GalraRo.Strings.PcdStrings.ERR_TEMPLATE_SAVE, exe.Message);
                MessageBox.Show(sErrMsg, GalraRo.Strings.PcdStrings.ERR_FILE_SAVE_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Tracks which section of the configuration XML the reader is in. Property, Type and
        /// Shortcut text are routed by it. It is not reset when an Object ends, so it stays Obj
        /// until the next section element.
        /// </summary>
        private enum EnumXmlPos { None, ServerDev, ClientDev, Obj, GblObj }

        /// <summary>
        /// Streams the file once as a state machine. An Element node either switches section,
        /// creates the current object or property, or records its name in sElement. The following
        /// Text node is applied according to sElement. EndElement nodes release the current
        /// property or object. It returns false on any exception or when the user stops on a
        /// version mismatch.
        /// </summary>
        internal bool ReadConfigXML(string sFile)
        {
            log.InfoFormat("Read from {0}", sFile);
            bool retval = true;
            sXmlConfigFile = sFile;
            EnumXmlPos epos;

            try
            {
                using XmlTextReader xtr = new XmlTextReader(sXmlConfigFile);
                // Stops the reader from fetching external DTDs or entities referenced by the file.
                xtr.XmlResolver = null;
                PCD3Object currentObj = null;
                PCD3Object currentClObj = null;
                PCD3Property currentProp = null;
                epos = EnumXmlPos.None;
                string sElement = "";
                // Only the default object lists are reset. DllImports, sUpload and the device
                // defaults are replaced or extended element by element.
                DefClObjList.Clear();
                DefObjList.Clear();
                while (xtr.Read()) {
                        switch (xtr.NodeType) {
                        case XmlNodeType.Element: // The node is an element.
                            switch(xtr.Name)
                            {
                                case "ServerDevice":
                                    DefaultServerDevice = new PCD3Device();
                                    epos = EnumXmlPos.ServerDev;
                                    break;
                                case "ClientDevice":
                                    DefaultClientDevice = new PCD3Device();
                                    if (xtr.HasAttributes)
                                    {
                                        // GetAttribute(0) takes the first attribute by position,
                                        // not by name.
                                        string value = xtr.GetAttribute(0);
                                        bool bValue = false;
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            if (Boolean.TryParse(value, out bValue))
                                            {
                                                allowEditClientDescription = bValue;  
                                            }
                                        }
                                    }
                                    epos = EnumXmlPos.ClientDev;
                                    break;
                                case "ObjList":
                                    break;
                                // Each DllImport element discards entries gathered earlier,
                                // including entries from a previous read, because the dictionary
                                // is static. Dll elements met before any DllImport are dropped
                                // because the dictionary is still null.
                                case "DllImport":
                                    if(DllImports == null)
                                        DllImports = new Dictionary<string, string>();
                                    else
                                        DllImports.Clear();                                
                                    break;

                                case "Dll":
                                    if (xtr.HasAttributes)
                                    {
                                        try
                                        {
                                            // A Dll element without a name attribute makes
                                            // GetAttribute return null, so ToUpperInvariant
                                            // throws. The catch below logs it and skips that
                                            // entry. A repeated name overwrites the earlier path.
                                            string name = xtr.GetAttribute("name").ToUpperInvariant();
                                            string path = xtr.GetAttribute("path");
                                            if (DllImports != null)
                                            {
                                                DllImports[name] = path;
                                            }
                                        }
                                        catch (Exception exe)
                                        {
                                            log.Error("Processing \"Dll\" element", exe);
                                        }
                                    }
                                    break;
                                // Every Object yields a server template and a client template that
                                // share name, type and standard. The client shortcut gets a suffix
                                // later. When attributes exist but "standard" is absent,
                                // GetAttribute yields null rather than an empty string.
                                case "Object":
                                    currentObj = new PCD3Object();
                                    currentObj.Standard = xtr.HasAttributes ? xtr.GetAttribute("standard") : String.Empty;
                                    currentClObj = new PCD3Object();
                                    currentClObj.Standard = currentObj.Standard;
                                    DefObjList.Add(currentObj);            // copy all default properties
                                    DefClObjList.Add(currentClObj);
                                    epos = EnumXmlPos.Obj;
                                    break;
                                case "GblPropList":
                                    epos = EnumXmlPos.GblObj;
                                    break;
                                // The property's parent is currentObj, which is null inside the
                                // device sections. epos decides whether the property joins the
                                // server device, the client device, the current object or the
                                // server device's global object properties.
                                case "Property":
                                    currentProp = new PCD3Property(currentObj);
                                    currentProp.Standard = xtr.HasAttributes ? xtr.GetAttribute("standard") : String.Empty;
                                    if (epos == EnumXmlPos.ServerDev)
                                        DefaultServerDevice.AddProperty(currentProp);
                                    else if (epos == EnumXmlPos.ClientDev)
                                        DefaultClientDevice.AddProperty(currentProp);
                                    else if (epos == EnumXmlPos.Obj)
                                        currentObj.AddProperty(currentProp); // and to lasted object
                                    else if (epos == EnumXmlPos.GblObj)
                                        DefaultServerDevice.AddGblObjProp(currentProp);
                                    else
                                        log.Warn($"ReadConfigXML(...) can't handle Property {epos}");
                                    break;
                                // The property is attached only to the client template and only
                                // inside an Object section. It still becomes currentProp either
                                // way, so its child elements fill it.
                                case "ClientProperty":
                                    currentProp = new PCD3Property(currentObj);
                                    currentProp.Standard = xtr.HasAttributes ? xtr.GetAttribute("standard") : String.Empty;
                                    if (epos == EnumXmlPos.Obj)
                                        currentClObj.AddProperty(currentProp); // and to lasted object
                                    else
                                        log.Warn($"ReadConfigXML() can't handle Property {epos}");
                                    break;
                                // These elements carry their value as text, so only the name is
                                // remembered here. The next Text node applies it.
                                case "Name":
                                case "Type":
                                case "Flags":
                                case "Definition":
                                case "Shortcut":
                                case "Format":
                                case "Info":
                                case "ConfigFormat":
                                case "ConfigSubversion":
                                case "UserVersion":
                                case "EDEKey":
                                case "NoFormatFlags":
                                case "NoClientFormatFlags":
                                case "PostEdit":
                                case "Client":
                                case "Group":
                                case "HelpFile":
                                case "Upload":
                                case "Disassembler":
                                    sElement = xtr.Name; // save name
                                    break;
                                // The optional "clean" attribute decides whether
                                // ConvertFromProperty later overwrites the source property with
                                // "---". A missing or unparsable value counts as false. Without
                                // any attributes the flag is left untouched.
                                case "ConvertFrom":
                                    if (xtr.HasAttributes)
                                    {
                                        string sclean = xtr.GetAttribute("clean");
                                        bool b_clean = false;
                                        if (!string.IsNullOrEmpty(sclean))
                                        {
                                            if (!Boolean.TryParse(sclean, out b_clean))
                                            {
                                                b_clean = false;  
                                            }
                                        }
                                        currentProp.bConvertFromClean = b_clean;
                                    }
                                    sElement = xtr.Name; // save name
                                    break;
                                case "SymbolType":
                                    sElement = xtr.Name; // save name
                                    if (xtr.HasAttributes)
                                    {
                                        string size = xtr.GetAttribute("array");
                                        if (!String.IsNullOrEmpty(size))
                                        {
                                            // int.Parse and Boolean.Parse throw on bad text. The
                                            // outer catch then ends the whole read with false.
                                            currentProp.arraySize = int.Parse(size);

                                        }
                                        size = xtr.GetAttribute("clidef");
                                        if (!String.IsNullOrEmpty(size))
                                        {
                                            currentProp.clientSymbolCreate = Boolean.Parse(size);

                                        }
                                    }
                                    break;
                                default:
                                break;
                            }
                            break;
                        case XmlNodeType.Text: // Display the text in each element.
                            switch(sElement)
                            {
                                case "Name":
                                    if (epos == EnumXmlPos.Obj)
                                    {
                                        currentObj.sName = xtr.Value;
                                        currentClObj.sName = xtr.Value; // same as master object
                                    }
                                    // A Name inside Object but outside a Property names only the
                                    // object.
                                    if (currentProp != null)
                                        currentProp.sName = xtr.Value;
                                    break;
                                // Type text inside GblPropList or outside any section is ignored.
                                case "Type":
                                    if (epos == EnumXmlPos.ServerDev)
                                        DefaultServerDevice.sType = xtr.Value;
                                    else if (epos == EnumXmlPos.ClientDev)
                                        DefaultClientDevice.sType = xtr.Value;
                                    else if (epos == EnumXmlPos.Obj)
                                    {
                                        currentObj.sType = xtr.Value;
                                        currentClObj.sType = xtr.Value; // same as master object
                                    }
                                    break;
                                // Each '|'-separated part is trimmed and added as a flag with no
                                // value, e.g. "Hide | ReadOnly" adds "Hide" and "ReadOnly". Flags
                                // outside a property are ignored.
                                case "Flags":
                                    if (currentProp != null)
                                    {
                                        var splitLine = xtr.Value.Split('|');
                                        for (int ix = 0; ix < splitLine.Length; ix++)
                                        {
                                            var smatch = splitLine[ix];
                                            currentProp.AddFlag(smatch.Trim(), null);
                                        }
                                    }
                                    break;
                                // Parts are stored trimmed. SetDefaultValue later matches
                                // properties by the first entry of this list.
                                case "Definition":
                                    if (currentProp != null)
                                    {
                                        var splitLine = xtr.Value.Split('|');
                                        for (int ix = 0; ix < splitLine.Length; ix++)
                                        {
                                            var smatch = splitLine[ix];
                                            currentProp.DefinitionList.Add(smatch.Trim());
                                        }
                                    }
                                    break;
                                case "Shortcut":
                                    if (epos == EnumXmlPos.ServerDev)
                                        DefaultServerDevice.sShortcut = xtr.Value;
                                    else if (epos == EnumXmlPos.ClientDev)
                                        DefaultClientDevice.sShortcut = xtr.Value;
                                    else if (epos == EnumXmlPos.Obj)
                                    {
                                        currentObj.sShortcut = xtr.Value;
                                        // The client template gets the suffixed form, so
                                        // GetDefClObjFromShortcut must be asked for e.g. "AI_CL",
                                        // not "AI".
                                        currentClObj.sShortcut = xtr.Value + "_" + sClientObjShortcut;
                                    }
                                    break;
                                // Splits at the first '|', ';' or ',' into at most two parts. The
                                // first part is the format name. Format text must sit inside a
                                // property, otherwise currentProp is null and the outer catch ends
                                // the read.
                                case "Format":
                                    var delimiter = new char[] { '|', ';', ',' };
                                    var fstring = xtr.Value.Split(delimiter, 2);

                                    currentProp.sFormat = fstring[0];
                                    if (fstring.Length == 2)
                                    {
                                        // Parsing ignores case here. An unknown format name throws
                                        // and ends the read through the outer catch.
                                        EnumFormat f = (EnumFormat)Enum.Parse(typeof(EnumFormat), fstring[0], true);
                                        switch (f)
                                        {
                                            // The second part is split again on '|'. Its first
                                            // piece names a DataType, optionally with a bracketed
                                            // parameter, and an optional second piece becomes
                                            // sExtraDialogParam. For "DIALOG|Date(x)|y" the pieces
                                            // are "Date(x)" and "y". "Date(x)" is not an exact
                                            // enum name, so the bracket branch yields type "Date"
                                            // and parameter "x".
                                            case EnumFormat.DIALOG:
                                            {
                                                currentProp.DialogType = DataType.Default;
                                                var formatValues = fstring[1].Split('|');
                                                if (formatValues.Length > 1)
                                                    currentProp.sExtraDialogParam = formatValues[1];
                                                // Enum.IsDefined is case-sensitive, so only
                                                // exact-case names take this path. Unmatched names
                                                // without a bracket leave DialogType at Default.
                                                if (Enum.IsDefined(typeof(DataType), formatValues[0]))
                                                    currentProp.DialogType = (DataType) Enum.Parse(typeof(DataType), formatValues[0], true);
                                                else
                                                {
                                                    var bracketIndex = formatValues[0].IndexOf("(", StringComparison.Ordinal);
                                                    if (bracketIndex > -1)
                                                    {
                                                        var sDialogTypeString = formatValues[0].Substring(0, bracketIndex);
                                                        var typeAndParam = formatValues[0].Replace(sDialogTypeString,"");
                                                        var sParamString = typeAndParam.Trim(new [] { '(', ')' });

                                                        if (Enum.IsDefined(typeof (DataType), sDialogTypeString))
                                                        {
                                                            currentProp.DialogType = (DataType)Enum.Parse(typeof(DataType), sDialogTypeString, true);
                                                            currentProp.sDialogParam = sParamString;
                                                        }
                                                    }
                                                }

                                                break;
                                            }
                                            case EnumFormat.CHOICE_XML:
                                            {
                                                currentProp.sXmlList = fstring[1]; // to be solved by dialog
                                                break;
                                            }
                                            default:
                                            {
                                                currentProp.DialogType = DataType.Default;
                                                // For numeric formats the rest is a colon list in
                                                // which a Min or Max marker applies to the next
                                                // number. "INT|Min:0:Max:100" sets minval 0 and
                                                // maxval 100. Numbers are parsed with the current
                                                // culture. A number without a preceding marker is
                                                // ignored, and the markers reset after every number.
                                                switch (currentProp.ValueType(false))
                                                {
                                                    case EnumFormat.INT:
                                                    case EnumFormat.UINT:
                                                    case EnumFormat.UINTNN:
                                                    case EnumFormat.REAL:
                                                    case EnumFormat.UREAL:
                                                        {
                                                            var sMinMax = fstring[1];
                                                            var sarMinMax = sMinMax.Split(':');
                                                            if (sarMinMax != null && sarMinMax.Length > 0)
                                                            {
                                                                bool bMin = false, bMax = false;
                                                                foreach (string s in sarMinMax)
                                                                {
                                                                    if (s.Trim() == "Max")
                                                                        bMax = true;
                                                                    else if (s.Trim() == "Min")
                                                                        bMin = true;
                                                                    else
                                                                    {
                                                                        double dMMval;
                                                                        if (Double.TryParse(s.Trim(), out dMMval)) { 
                                                                            if (bMax && !bMin)
                                                                                currentProp.maxval = dMMval;
                                                                            else if (bMin)
                                                                                currentProp.minval = dMMval;
                                                                        }
                                                                        bMin = bMax = false;
                                                                    }

                                                                }
                                                            }
                                                            break;
                                                        }
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no second part, only DATE and TIME formats get a
                                        // dedicated dialog type, and only if DataType defines that
                                        // name.
                                        currentProp.DialogType = DataType.Default;
                                        switch (currentProp.ValueType(false))
                                        {
                                            case EnumFormat.DATE:
                                                if (Enum.IsDefined(typeof (DataType), "Date"))
                                                    currentProp.DialogType = DataType.Date;
                                                break;
                                            case EnumFormat.TIME:
                                                if (Enum.IsDefined(typeof (DataType), "Time"))
                                                    currentProp.DialogType = DataType.Time;
                                                break;
                                            default:
                                                currentProp.DialogType = DataType.Default;
                                                break;
                                        }
                                    }
                                    break;
                                case "Info":
                                    currentProp.sInfo = xtr.Value;
                                    break;
                                case "EDEKey":
                                    currentProp.edeField = xtr.Value;
                                    break;
                                case "NoFormatFlags":
                                    currentProp.sNoFormatFlags = xtr.Value;
                                    break;
                                case "NoClientFormatFlags":
                                    currentProp.sNoClientFormatFlags = xtr.Value;
                                    break;
                                case "PostEdit":
                                    currentProp.sPostEdit = xtr.Value;
                                    break;
                                case "ConfigFormat":
                                    // only some things to ckeck - could be different from file
                                    sVerInfo.cConfigFormatFound = xtr.Value.Trim(); 
                                    // On a mismatch the user chooses to continue or stop. Stopping
                                    // returns while still inside the try, so the Scale pass below
                                    // is skipped and the object lists keep whatever was read so
                                    // far.
                                    if (String.CompareOrdinal(xtr.Value.Trim(), sVerInfo.cConfigFormat.Trim()) != 0)
                                    {
                                        string sMsg = string.Format(GalraRo.Strings.PcdStrings.ERR_WRONG_CONFIG_VERSION, xtr.Value, sVerInfo.cConfigFormat);
                                        if (MessageBox.Show(sMsg, GalraRo.Strings.PcdStrings.WARNING_HEAD, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == DialogResult.No)
                                            return false; // stop reading
                                        sVerInfo.cConfigFormatFound = xtr.Value.Trim(); 
                                    }
                                    // else ok
                                    break;
                                case "ConfigSubversion":
                                    sVerInfo.cConfigSubersion = xtr.Value.Trim();
                                    break;
                                case "UserVersion":
                                    sVerInfo.cUserVersion = xtr.Value.Trim();
                                    break;
                                // Replaces the help file name used by the HelpFile property, still
                                // resolved against the executable folder.
                                case "HelpFile":
                                    sHelpfile = xtr.Value.Trim();
                                    break;
                                // Inside an Object (but not in GblPropList) the current property
                                // is also added to the client template. The same property instance
                                // then sits in both the server and client lists. This needs a
                                // current property.
                                case "Client":
                                    currentProp.sClientMode = xtr.Value.Trim();
                                    if (currentClObj != null)
                                    {
                                        var obj = epos == EnumXmlPos.GblObj;
                                        if (!obj)
                                            currentClObj.AddProperty(currentProp);
                                    }
                                    break;
                                case "SymbolType":
                                    currentProp.nSymbolFilter = OpenSymbolDlg.ParseSymbolFlags(xtr.Value);
                                    break;
                                case "Group":
                                    var splitLine1 = xtr.Value.Split('|');
                                    for (int ix = 0; ix < splitLine1.Length; ix++)
                                    {
                                        var group = splitLine1[ix];
                                        currentProp.GroupList.Add(group.Trim());
                                    }             
                                    break;
                                // Every Upload element adds one entry, so several may be listed.
                                case "Upload":
                                    sUpload.Add(xtr.Value);
                                    break;
                                case "Disassembler":
                                    sDisassembler = xtr.Value;
                                    break;
                                case "ConvertFrom":
                                    currentProp.sConvertFrom = xtr.Value;
                                    break;
                            }
                            // Clearing after each text stops a later Text node, e.g. of an
                            // unlisted element, from being applied to the previous field.
                            sElement = ""; 
                            break;
                        // CDATA sections are reported as their own node type, so a value wrapped
                        // in CDATA is not read.
                        case XmlNodeType.CDATA:
                        case XmlNodeType.EntityReference:
                        case XmlNodeType.ProcessingInstruction:
                        case XmlNodeType.Comment:
                        case XmlNodeType.Document:
                        case XmlNodeType.DocumentType:
                        case XmlNodeType.XmlDeclaration:
                            break;
                        case XmlNodeType.EndElement:
                            // Ending a Property releases currentProp, so Flags or Definition text
                            // outside a property is ignored afterwards. Without a current object
                            // the log label comes from the device section instead.
                            if (xtr.Name == "Property")
                            {
                                if(currentObj != null)
                                    log.DebugFormat("{0,-20}, Obj      : \"{1}\" Prop: \"{2}\"", xtr.Name, currentObj.sType, currentProp.sName);
                                else
                                {
                                    string sDevice = "Unknown";
                                    switch (epos)
                                    {
                                        case EnumXmlPos.ServerDev: sDevice = "ServerDev"; break;
                                        case EnumXmlPos.ClientDev: sDevice = "ClientDev"; break;
                                    }
                                    log.DebugFormat("{0,-20}, Obj      : \"{1}\" Prop: \"{2}\"", sDevice, "Device", currentProp.sName);
                                }
                                currentProp = null;
                            }
                            else if (xtr.Name == "ClientProperty")
                            {
                                if (currentObj != null)
                                    log.DebugFormat("{0,-20}, ObjClient: \"{1}\" Prop: \"{2}\"", xtr.Name, currentObj.sType, currentProp.sName);
                                currentProp = null;
                            }
                            else if (xtr.Name == "Object")
                            {
                                currentObj = null; // leave object mode
                                currentClObj = null; // leave client object mode
                            }
                            break;
                     }
                }
            } catch (Exception exe)
            {
                log.Error("ReadConfigXML()", exe);
                retval = false;
            }
                  
            // IMPORTANT: add default "Scale" property for each BACnet object to be able to enter physical scales for readed values
           foreach (PCD3Object obj in DefObjList)
            {
                if (obj.PropList != null)
                {
                    // Only server templates get the flag. Client templates and device properties
                    // are left as parsed. A property whose HideFlag reports Scale keeps no Scale
                    // flag.
                    foreach (PCD3Property prop in obj.PropList)
                    {
                        if (!prop.HideFlag(HideFlags.Scale))
                        {
                            prop.AddFlag("Scale", "1.0");
                        }
                    }
                }
            }

            return retval;
        }
  
        /// <summary>
        /// One entry of a choice list. ToString returns the display text, so list controls show
        /// sDispVal. useWriteVal tells ReadSimpleValueListXML to return sWriteVal instead.
        /// </summary>
        public class ChoiceValueType
        {
            internal string sDispVal = "";
            internal string sWriteVal = "";
            internal bool useWriteVal = false;
            public override string ToString()
            {
                return sDispVal;
            }
        } 
        /// <summary>
        /// Scans a value-list file for Ident, Value and WriteValue texts. Consecutive Ident texts
        /// of the form "shortcut|property" form one group, and the next Ident after a Value or
        /// WriteValue starts a new group. Each Value that follows a group entry matching sName and
        /// the shortcut (or "*") adds one entry. A failure is logged, and the entries collected so
        /// far are returned.
        /// </summary>
        public List<ChoiceValueType> ReadValueListXML(string sFile, string sObjShortCut, string sName)
        {
            List<ChoiceValueType> retval = new List<ChoiceValueType>();
            try
            {
                using XmlTextReader xtr = new XmlTextReader(string.IsNullOrEmpty(sFile) ? sXmlConfigFile : sFile);
                xtr.XmlResolver = null;
                ArrayList palObjShortCut = new ArrayList();
                ArrayList palPropName = new ArrayList();
                bool bIdent = false, bValue = false, bObjectMatch = false, bWriteValue = false, boolUseWriteValue = false;
                while (xtr.Read())
                {
                    switch (xtr.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            switch (xtr.Name)
                            {
                                case "Ident":
                                    bIdent = true;
                                    break;
                                case "Value":
                                    bValue = true;
                                    break;
                                case "WriteValue":
                                    bWriteValue = true;
                                    break;
                            }
                            break;
                        case XmlNodeType.Text: // Display the text in each element.
                            // Each element flag is consumed by the next Text node only. An element
                            // with no text leaves its flag set for the following text.
                            if (bIdent)
                            {
                                if (!bObjectMatch)
                                {
                                    palObjShortCut.Clear();
                                    palPropName.Clear();
                                }
                                bObjectMatch = true;
                                // Ident text without a '|' is only warned about and does not join
                                // the group.
                                var match = xtr.Value.Split('|');
                                if (match.GetLength(0) >= 2)
                                {
                                    palObjShortCut.Add(match[0]);
                                    palPropName.Add(match[1]);
                                }
                                else
                                    log.WarnFormat("ReadValueListXML() wrong Ident Format '*|Property': {0}", xtr.Value);
                                bIdent = false;
                            }
                            else if (bValue)
                            {
                                bObjectMatch = false;
                                for (int ix = 0; ix < palPropName.Count; ix++)
                                {
                                    if ((sName == palPropName[ix].ToString()) 
                                        && ((sObjShortCut == palObjShortCut[ix].ToString()) || (palObjShortCut[ix].ToString() == "*")))
                                        {
                                            ChoiceValueType r = new ChoiceValueType();
                                            // "Display,Write" yields both values, and "@@" stands
                                            // for a literal comma inside either part: "1@@5 m,15"
                                            // shows "1,5 m" and writes "15". A single part is used
                                            // for both. Parts after the second are ignored.
                                            var match = xtr.Value.Split(',');
                                            if (match.GetLength(0) >= 2)
                                            {
                                                r.sDispVal = match[0].Replace("@@", ",");
                                                r.sWriteVal = match[1].Replace("@@", ",");
                                            }
                                            else if (match.GetLength(0) == 1)
                                            {
                                                r.sDispVal = match[0].Replace("@@", ",");
                                                r.sWriteVal = match[0].Replace("@@", ",");
                                            }
                                            else
                                            {
                                                r.sDispVal = "";
                                                r.sWriteVal = "";
                                            }
                                            // The flag applies to this entry and to every later
                                            // match. It is never reset during the call.
                                            r.useWriteVal = boolUseWriteValue;
                                            retval.Add(r);
                                        }
                                }
                                bValue = false;
                            }
                            else if (bWriteValue)
                            {
                                bObjectMatch = false;
                                for (int ix = 0; ix < palPropName.Count; ix++)
                                {
                                    if ((sName == palPropName[ix].ToString()) && ((sObjShortCut == palObjShortCut[ix].ToString()) || (palObjShortCut[ix].ToString() == "*")))
                                    {
                                        // Only the exact texts "true" and "TRUE" switch write
                                        // values on.
                                        if (xtr.Value == "true" || xtr.Value == "TRUE")
                                        {
                                            boolUseWriteValue =  true;
                                        }
                                    }
                                }

                                bWriteValue = false;
                            }
                            break;
                    }
                }
            }
            catch (Exception exe)
            {
                log.ErrorFormat("Checking {0} {1}", sObjShortCut, sName);
                log.Error("ReadValueList()", exe);
            }
            // Only the Units list is sorted, by display text with the default string comparer.
            // Other lists keep file order.
            if (sName == "Units") // sort Units lexicographically
            {
                List<ChoiceValueType> newList = retval.OrderBy(x => x.sDispVal).ToList();
                retval = newList;
            }
            return retval;
        }
        #region CyviraScpecific
        /// <summary>
        /// Returns null rather than an empty array when nothing matches. Each entry becomes its
        /// write value or its display value according to useWriteVal.
        /// </summary>
        internal string[] ReadSimpleValueListXML(string sObjShortCut, string sName)
        {
            List<ChoiceValueType> readValList = ReadValueListXML(null, sObjShortCut, sName);
            if (readValList.Count == 0)
                return null;
            string[] retval = new string[readValList.Count];
            for (int i = 0; i < readValList.Count; i++)
            {
                ChoiceValueType r = readValList[i];
                retval[i] = r.useWriteVal ? r.sWriteVal : r.sDispVal;
            }
            return retval;
        }
        #endregion

        #region Device
        /// <summary>
        /// Returns the first server device in DeviceList, or null when none exists.
        /// MergeAllPcd3ObjectsFromPresets depends on one being present.
        /// </summary>
        internal PCD3Device GetServerDevice()
        {
            foreach (PCD3Device d in DeviceList)
            {
                if (d.IsServer())
                {
                    return d;
                }
            }
            return null;
        }

        internal bool CheckIfServerExist()
        {
            PCD3Device d = GetServerDevice();
            return (d != null)?true:false;
        }

        /// <summary>
        /// Server devices are skipped even when their nID matches. The first matching client wins.
        /// </summary>
        internal PCD3Device GetClientDevice(int nID)
        {
            foreach (PCD3Device d in DeviceList)
            {
                if (d.nID == nID && !d.IsServer())
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search by textual ID. The comparison is exact and case-sensitive.
        /// </summary>
        internal PCD3Device GetClientDevice(string sID)
        {
            foreach (PCD3Device d in DeviceList)
            {
                if (d.sID == sID && !d.IsServer())
                {
                    return d;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// An empty sID gives a numeric address, e.g. "AI 3". Otherwise the ID is quoted, e.g. AI
        /// "Room". A null sID is not string.Empty, so it takes the quoted form with empty quotes.
        /// </summary>
        internal string BuildObjAddr(int nID, string sID, string sShortcut)
        {
            return sID == string.Empty ? $"{sShortcut} {nID}" : $"{sShortcut} \"{sID}\"";
        }

        /// <summary>
        /// Counts other devices with the same number. Passing the device being edited keeps it from
        /// clashing with itself.
        /// </summary>
        internal bool CheckIfDevExist(PCD3Device devSelf, int nID)
        {
            int cnt = DeviceList.Cast<PCD3Device>().Count(x => (x.nID == nID) && (x != devSelf));
            return (cnt > 0);
        }

        internal bool CheckIfDevExist(PCD3Device devSelf, string sID)
        {
            int cnt = DeviceList.Cast<PCD3Device>().Count(x => (x.sID == sID) && (x != devSelf));
            return (cnt > 0);
        }

        internal bool CheckIfObjExist(PCD3Device dev, PCD3Object objSelf, string sAddr, string sName)
        {
            PCD3Object objFound = GetIfObjExist(dev, objSelf, sAddr, sName);
            return (objFound != null);
        }

        /// <summary>
        /// Objects other than objSelf are checked in list order, and a null objSelf checks all of
        /// them. On the server device an equal name counts as a clash. On any device an equal
        /// address built by BuildObjAddr does. The first clash found is returned.
        /// </summary>
        internal PCD3Object GetIfObjExist(PCD3Device dev, PCD3Object objSelf, string sAddr, string sName)
        {
            foreach (PCD3Object obj in dev.ObjList.Cast<PCD3Object>().Where(x => (objSelf == null) || (objSelf != x)))
            {
                if (dev.IsServer() && obj.sName == sName)
                {
                    return obj;
                }
                string sTest = BuildObjAddr(obj.nID, obj.sID, obj.sShortcut);
                if (sTest == sAddr)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Null is ignored. Nothing here prevents adding the same device twice.
        /// </summary>
        internal void AddDevice(PCD3Device aDevice)
        {
            if (aDevice != null)
                DeviceList.Add(aDevice);
        }

        /// <summary>
        /// Remove takes out only the first occurrence.
        /// </summary>
        internal void DelDevice(PCD3Device rdevice)
        {
            if (DeviceList.Contains(rdevice))
            {
                DeviceList.Remove(rdevice);
            }
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// UTF8Encoding(true) writes a byte-order mark. The CSV encodings use false and write none.
        /// Encoding.Default depends on the runtime and system, and readers here let a byte-order
        /// mark override it.
        /// </summary>
        internal static Encoding OutputFileEncoding = new UTF8Encoding(true);
        internal static Encoding InputFileEncoding = Encoding.Default;
        internal static Encoding BntOutputFileEncoding = new UTF8Encoding(true);
        internal static Encoding AsmOutputFileEncoding = Encoding.GetEncoding("iso-8859-1");
        internal static Encoding BntInputFileEncoding = Encoding.Default;
        internal static Encoding CsvOutEncoding = new UTF8Encoding(false);
        internal static Encoding CsvInEncoding = new UTF8Encoding(false);

        /// <summary>
        /// Copies the value of the property in the same list whose nameFromBnt equals sConvertFrom.
        /// When bConvertFromClean is set, the source is then set to "---", the same marker that
        /// SetDefaultValue replaces with a preset value. It returns true only when a copy happened.
        /// </summary>
        private static bool ConvertFromProperty(IEnumerable propList, PCD3Property currentProperty)
        {
            if (string.IsNullOrEmpty(currentProperty.sConvertFrom))
                return false;
            var refProperty = propList.OfType<PCD3Property>().FirstOrDefault(p => p.nameFromBnt == currentProperty.sConvertFrom);

            if (refProperty == null)
                return false;
            currentProperty.oValue = refProperty.oValue;
            log.InfoFormat("Replace {0} {1} {2} with {3}", currentProperty.parentObject, currentProperty, currentProperty.oValue, refProperty.oValue);
            if (currentProperty.bConvertFromClean)
                refProperty.oValue = "---";
            return true;
        }

        /// <summary>
        /// Runs each property through ConvertFromProperty within its own list: device properties
        /// only see device properties, and object properties only see that object's properties.
        /// Because sources may be cleaned to "---" as the loop runs, results for chained
        /// conversions depend on list order. The log shows converted and total counts.
        /// </summary>
        public void ConvertAllProperties()
        {
            int pc = 0;
            int pv = 0;
            foreach (PCD3Device device in DeviceList)
            {   
                foreach (PCD3Property p in device.PropList)
                {
                    pc++;
                    if (ConvertFromProperty(device.PropList, p))
                        pv++;
                }
                foreach (PCD3Object obj in device.ObjList)
                {   
                    foreach (PCD3Property p in obj.PropList)
                    {
                        pc++;
                        if (ConvertFromProperty(obj.PropList, p))
                            pv++;
                    }
                }
            }
            log.InfoFormat("Converted {0} / {1} properties", pv, pc );
        }

        #region BacNet Default lists

        /// <summary>
        /// Linear search returning the first match. A miss is logged as an error and yields null.
        /// </summary>
        internal PCD3Object GetDefObjFromShortcut(string sShortcut)
        {
            for (int i = DefObjList.Count, j = 0; j < i; j++)
            {
                string objShortcut = ((PCD3Object)DefObjList[j]).sShortcut;

                if (objShortcut == sShortcut)

                {
                    return (PCD3Object)DefObjList[j];
                }
            }
            log.ErrorFormat("ObjFromShortcut {0} not found", sShortcut);
            return null;
        }

        /// <summary>
        /// The returned index is also valid for DefClObjList, since both lists are filled in step.
        /// A miss gives -1.
        /// </summary>
        internal int GetDefObjIndexFromShortcut(string sShortcut)
        {
            for (int i = DefObjList.Count, j = 0; j < i; j++)
            {
                string objShortcut = ((PCD3Object)DefObjList[j]).sShortcut;

                if (objShortcut == sShortcut)

                {
                    return j;
                }
            }
            log.ErrorFormat("ObjIndexFromShortcut {0} not found", sShortcut);
            return -1;
        }

        /// <summary>
        /// Client templates carry the suffixed shortcut, e.g. "AI_CL".
        /// </summary>
        internal PCD3Object GetDefClObjFromShortcut(string sShortcut)
        {
            for (int i = DefClObjList.Count, j = 0; j < i; j++)
            {
                string objShortcut = ((PCD3Object)DefClObjList[j]).sShortcut;

                if (objShortcut == sShortcut)
                {
                    return (PCD3Object)DefClObjList[j];
                }
            }
            log.ErrorFormat("ClObjFromShortcut {0} not found", sShortcut);
            return null;
        }

        internal PCD3Object GetDefObjFromType(string sType)
        {
            for (int i = DefObjList.Count, j = 0; j < i; j++)
            {
                string objType = ((PCD3Object)DefObjList[j]).sType;
                if (objType == sType)
                {
                    return (PCD3Object)DefObjList[j];
                }
            }
            log.ErrorFormat("ObjFromType {0} not found", sType);
            return null;
        }

        internal PCD3Object GetDefClObjFromType(string sType)
        {
            for (int i = DefClObjList.Count, j = 0; j < i; j++)
            {
                string objType = ((PCD3Object)DefClObjList[j]).sType;
                if (objType == sType)
                {
                    return (PCD3Object)DefClObjList[j];
                }
            }
            log.ErrorFormat("ClObjFromType {0} not found", sType);
            return null;
        }
        #endregion

        #region Filter
        /// <summary>
        /// Appends every default shortcut without clearing first, so entries already present are
        /// added again.
        /// </summary>
        internal void FilterAll()
        {
            foreach (PCD3Object obj in DefObjList)
            {
                FilterAdd(obj.sShortcut);
            }
        }

        internal void FilterNone()
        {
            FilterList.Clear();
        }

        internal void FilterAdd(object sShort)
        {
            FilterList.Add(sShort);
        }

        internal int FilterCount()
        {
            return FilterList.Count;
        }

        internal bool FilterContains(object sShort)
        {
            return FilterList.Contains(sShort);
        }

        /// <summary>
        /// True when fewer shortcuts are selected than there are default objects. For example, 7 of
        /// 10 means a filter is active.
        /// </summary>
        internal bool HasFilter()
        {
            return FilterList.Count < DefObjList.Count;
        }

        #endregion

        #endregion

        /// <summary>
        /// Reads every .bnv file in the folder as an object keyed by its shortcut. That includes
        /// files matching *DE.bnv. A file that fails to parse, or a second file with a shortcut
        /// already present, makes that step throw. The throw is logged, and the first entry is
        /// kept.
        /// </summary>
        private static Dictionary<string, PCD3Object> GetAllPcd3ObjectsFromPresets(string sPath, PCD3Config config) {
 
            
            Dictionary<string, PCD3Object> retval = new Dictionary<string, PCD3Object>();

            log.DebugFormat("GetAllPcd3ObjectsFromPresets from : {0}", sPath);
             DirectoryInfo di = new DirectoryInfo(sPath);
                FileInfo[] rgFiles = di.GetFiles("*.bnv");
                foreach (FileInfo fi in rgFiles)
                {
                   
                        StreamReader sr = null;
                        try
                        {
                            sr = new System.IO.StreamReader(fi.FullName, PCD3Config.BntInputFileEncoding, true);
                            BACNetFile bntfile = new BACNetFile(config);
                            PCD3Object device = bntfile.GetPresetObject(sr, -1);
                            retval.Add(device.sShortcut, device);
                        }
                        catch (Exception exe)
                        {
                            log.Error("GetPresetObject()", exe);
                        }
                        finally
                        {
                            if (sr != null)
                                sr.Close();
                        }                      
                    }

            return retval;
        }

        /// <summary>
        /// Takes the first *DE.bnv file that parses as a server device. It wraps that device's
        /// shortcut and properties in a plain object so SetDefaultValue can treat it like an object
        /// preset. Files that fail are logged and the next one is tried. Null means none worked.
        /// </summary>
        private static PCD3Object GetDevicePropertiesFromPresets(string sPath, PCD3Config config)
        {
            log.DebugFormat("GetDevicePropertiesFromPresets from : {0}", sPath);
            DirectoryInfo di = new DirectoryInfo(sPath);
            FileInfo[] rgFiles = di.GetFiles("*DE.bnv");
            foreach (FileInfo fi in rgFiles)
            {

                StreamReader sr = null;
                try
                {
                    sr = new System.IO.StreamReader(fi.FullName, BntInputFileEncoding, true);
                    BACNetFile bntfile = new BACNetFile(config);
                    PCD3Device device = bntfile.GetPresetDevice(sr, -1, string.Empty, true);
                    PCD3Object obj = new PCD3Object();
                    obj.sShortcut = device.sShortcut;
                    // The property instances themselves are added, not copies.
                    obj.PropList.AddRange(device.PropList);
                    return obj;
                   
                }
                catch (Exception exe)
                {
                    log.Error("GetPresetDevice()", exe);
                }
                finally
                {
                    if (sr != null)
                        sr.Close();
                }
            }
           return null;

        }


        /// <summary>
        /// Applies a preset folder to the project's server device. Device properties are matched
        /// against the device preset stored under "DE". Each server object is matched against the
        /// preset with the same shortcut. Objects without a matching preset are left alone. A
        /// server device must exist, because GetServerDevice is used without a null check.
        /// </summary>
        public static void MergeAllPcd3ObjectsFromPresets(string sPath, PCD3Config config)
        {
            PCD3Object deviceObj =  GetDevicePropertiesFromPresets(sPath, config);
            Dictionary<string, PCD3Object> projectObjects = GetAllPcd3ObjectsFromPresets(sPath, config);
            // deviceObj is null when no device preset could be read, and the device then keeps
            // its values.
            projectObjects.Add("DE", deviceObj);
            PCD3Object fileObj;
            if (projectObjects.TryGetValue("DE", out fileObj) && fileObj != null)
            {
                // get all properties from device
                foreach (PCD3Property props in config.GetServerDevice().PropList.Cast<PCD3Property>())
               
                    {
                        var p = props;
                        var value = p.oValue as string;
                         // Only string values are passed on. Non-string values arrive as null and
                         // SetDefaultValue skips them.
                         SetDefaultValue(value, p, fileObj);
                    }
                } 
            
           
            foreach (PCD3Object obj in config.GetServerDevice().ObjList.Cast<PCD3Object>())
            {
                if (projectObjects.TryGetValue(obj.sShortcut, out fileObj))
                {
                    foreach (PCD3Property props in obj.PropList.Cast<PCD3Property>())
                    {
                        var p = props;
                        var value = p.oValue as string;
                        SetDefaultValue(value, p, fileObj);
                    }
                }
            }


        }

        /// <summary>
        /// Finds the preset property with the same first definition entry, so both DefinitionList
        /// collections must be non-empty. A value of "---" is replaced by the preset's value, e.g.
        /// "---" becomes "20" while "25" stays. Flags and flag values are always copied into fresh
        /// lists when a match is found.
        /// </summary>
        private static void SetDefaultValue(string value, PCD3Property props, PCD3Object presetObj)
        {
            if (value != null)
            {

                PCD3Property foundProp = presetObj.PropList.Cast<PCD3Property>().FirstOrDefault(x => x.DefinitionList[0] == props.DefinitionList[0] );
                if (foundProp != null)
                {
                    if(value == "---")
                    {
                        props.oValue = foundProp.oValue;
                    }
                    // New lists keep later flag edits from changing the preset's own lists. The
                    // elements themselves are still shared.
                    props.FlagList = new ArrayList();
                    props.FlagList.AddRange(foundProp.FlagList);
                    props.FlagValueList = new ArrayList();
                    props.FlagValueList.AddRange(foundProp.FlagValueList);

                }


            }
        }


    }
}
