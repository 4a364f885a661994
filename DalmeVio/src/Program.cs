namespace DalmeVio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using DalmeVio.Decompiler;
    using DalmeVio.Lanverex;

    using log4net;
    using log4net.Appender;
    using log4net.Config;

    /// <summary>
    /// Entry point of the compiler.
    /// </summary>
    public static class Program
    {
        #region Static Fields

        /// <summary>
        /// Filled by currentDomain_AssemblyResolve with each assembly it loads, and logged by Main
        /// after the BNT file has been read.
        /// </summary>
        private static readonly List<string> DynamicModules;

        /// <summary>
        /// Created in Main only after log4net has been configured, so it is null while the static
        /// constructor runs.
        /// </summary>
        private static ILog log;

        /// <summary>
        /// User-facing log, created in Main and initialised once the log file name is known; the
        /// create methods and UpdateHeaderBlock write through it.
        /// </summary>
        public static BACnetUserLogger UserLog;

        /// <summary>
        /// Install directory read from the registry in the static constructor; it stays null when
        /// the key or value is missing, and the assembly resolver then has no second place to look.
        /// </summary>
        public static readonly string AppsDir;

        /// <summary>
        /// Entry assembly version as text; it is stamped into every header block that is written.
        /// </summary>
        private static readonly string Version;

        /// <summary>
        /// Working directory captured before Main switches the current directory to the parent of
        /// the executable's folder.
        /// </summary>
        public static string DirectoryAtStartup;

        /// <summary>
        /// Created just before the check phase, with bNoSpm passed in, and stopped after the
        /// compile try block.
        /// </summary>
        public static SpmProgressNotifier Progress;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs before Main, so the culture change and the AssemblyResolve handler are in place
        /// before Main needs log4net.
        /// </summary>
        static Program()
        {
            DynamicModules = new List<string>();
            UserLog = null;
            AppsDir = null;

            // A copy of the current culture is modified: under de-DE, for example, the separator
            // "," becomes "." while the other culture settings are kept. Only the current thread
            // gets the changed culture.
            string cultureName = Thread.CurrentThread.CurrentCulture.Name;
            CultureInfo culture = new CultureInfo(cultureName);
            if (culture.NumberFormat.NumberDecimalSeparator != ".")
            {
                culture.NumberFormat.NumberDecimalSeparator = ".";
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Registered before any log4net type is used, so a log4net or saialib52 assembly that
            // cannot be found next to the executable can still be loaded.
            AppDomain.CurrentDomain.AssemblyResolve += currentDomain_AssemblyResolve;

            System.Version assemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
            Version = assemblyVersion.ToString();

            RegistryKey localMachine = Registry.LocalMachine;
            string keyName = string.Format("SOFTWARE\\ZALRIVO\\PG5\\{0}.{1}\\Global", assemblyVersion.Major, assemblyVersion.Minor);
            RegistryKey globalKey = localMachine.OpenSubKey(keyName);
            if (globalKey != null)
            {
                AppsDir = globalKey.GetValue("AppsDir") as string;
            }

            // Defaults in place until Main reads a BNT file; bNoSpm is later overwritten by the
            // "-i" option.
            BntInfo = new BntVersionInfo("2014", "UTF8");
            bNoSpm = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Path of the log4net appender named "FileAppender"; it stays null if that appender is
        /// absent or reading the appenders fails.
        /// </summary>
        public static string LogFileName { get; private set; }

        public static string HelpFile { get; private set; }

        public static BntVersionInfo BntInfo { get; set; }

        public static bool bNoSpm { get; set; }

        #endregion

        #region Methods

        [STAThread]
        private static void Main(string[] args)
        {
            // log4net reads its settings from the executable path plus ".config", e.g.
            // DalmeVio.exe.config.
            XmlConfigurator.Configure(new FileInfo(Application.ExecutablePath + ".config"));

            // Any exception while reading or closing appenders is ignored and startup continues,
            // with LogFileName left null.
            try
            {
                IAppender[] appenders = LogManager.GetRepository().GetAppenders();
                FileAppender fileAppender = appenders.Cast<FileAppender>().FirstOrDefault(x => x.Name == "FileAppender");
                if (fileAppender != null)
                {
                    LogFileName = fileAppender.File;
                }

                // Every appender except the file appender is closed, so detailed logging from here
                // on goes only to the log file.
                foreach (IAppender appender in appenders.Where(x => !x.Equals(fileAppender)))
                {
                    appender.Close();
                }
            }
            catch
            {
            }

            log = LogManager.GetLogger(typeof(Program));
            UserLog = new BACnetUserLogger();
            // Captured before the current directory changes below, so it still holds the directory
            // the user started the tool from.
            DirectoryAtStartup = Environment.CurrentDirectory;
            log.InfoFormat("IsDebugEnabled = {0}", log.IsDebugEnabled);

            string message = string.Format(
                "{0} version: {1}\nappsDir: {2}\n curDir: {3}\n",
                Path.GetFileName(Application.ExecutablePath),
                Application.ProductVersion,
                AppsDir,
                DirectoryAtStartup);
            Console.Write(message);
            log.InfoFormat("CommandLine: {0}", string.Join(" ", Environment.GetCommandLineArgs()));
            log.Info(message);

            HelpFile = Utils.MakePath(Application.ExecutablePath) + "DalmeVio.chm";

            string rootDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // Relative paths from here on resolve against the parent of the executable's folder,
            // e.g. C:\Tool\bin\x.exe gives C:\Tool.
            rootDirectory = Path.GetFullPath(Path.Combine(rootDirectory, ".."));
            Directory.SetCurrentDirectory(rootDirectory);

            // GetCommandLineArgs includes the executable path as element 0, unlike the args
            // parameter of Main.
            Options options = new Options(Environment.GetCommandLineArgs());
            if (!options.Isvalid())
            {
                log.ErrorFormat("Invalid option: \"{0}\". Use -h to see a list of valid commands", options.ErrorMessage);
                // A fixed-width font keeps the option columns of the usage text aligned in the
                // message box.
                FlexibleMessageBox.FONT = new System.Drawing.Font("Courier new", 10f);
                FlexibleMessageBox.Show(GetUsage(), "Invalid option specified", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(-1);
            }

            bNoSpm = options.HasOption("i");

            string bntFileName = options.GetBntFileName();
            // A missing BNT file name or a help request prints usage to the console and exits with
            // code 0.
            if (bntFileName == string.Empty || options.Ishelp())
            {
                Usage();
                Environment.Exit(0);
            }

            string userLogFileName = options.GetLogFileName();
            // An empty, non-null name is replaced by the BNT name with a .log extension, e.g.
            // C:\p\a.bnt becomes C:\p\a.log; a null name is passed to Init unchanged.
            if (userLogFileName != null && userLogFileName == string.Empty)
            {
                userLogFileName = Path.ChangeExtension(bntFileName, ".log");
            }

            UserLog.Init(userLogFileName);
            UserLog.Write(log, "{0} version {1}", Application.ExecutablePath, Assembly.GetEntryAssembly().GetName().Version);
            UserLog.Write(log, "Processing {0}", bntFileName);
            UserLog.Write(log, "For a detailed log, see file {0}", LogFileName);

            int result = 0;

            if (options.HasOption("d"))
            {
                string persistenceName = options.GetFileNameAtIndex(1);
                string outputFileName = options.GetFileNameAtIndex(2);
                StringBuilder missingFiles = new StringBuilder();

                SramDecompiler sramDecompiler = new SramDecompiler(options, UserLog);
                string validFileName = sramDecompiler.GetValidFileName(persistenceName);
                if (string.IsNullOrEmpty(validFileName))
                {
                    UserLog.Write(log, "Fast persistency is not valid {0}", persistenceName);
                    missingFiles.Append("SRAM persistence file not found\n");
                    // An empty map lets GenOutput run below without SRAM data; result 1 marks the
                    // SRAM file as missing.
                    sramDecompiler.DeviceMap = new Dictionary<uint, Dictionary<uint, List<PropSram>>>();
                    result = 1;
                }
                else
                {
                    sramDecompiler.Process(validFileName);
                }

                SBDecompiler decompiler = new SBDecompiler(options, UserLog);
                validFileName = decompiler.GetValidFileName(persistenceName);
                bool persistenceMissing = string.IsNullOrEmpty(validFileName);
                if (persistenceMissing)
                {
                    UserLog.Write(log, "Persistency {0} is not valid", persistenceName);
                    missingFiles.Append("Persistence file not found\n");
                    // The message box appears only when both files are missing, i.e. the SRAM file
                    // failed earlier and set result to 1.
                    if (result != 0)
                    {
                        MessageBox.Show(missingFiles.ToString(), "No persitence found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Output is generated unless both files are missing: a missing persistence file
                // alone with a valid SRAM file still reaches Process and GenOutput, and result is
                // reset to 0 in both cases.
                if (!persistenceMissing || result == 0)
                {
                    decompiler.Process(validFileName);
                    decompiler.GenOutput(outputFileName, "2014", "ANSI", validFileName, sramDecompiler.DeviceMap);
                    result = 0;
                }
            }
            else
            {
                string deviceFile = options.GetDeviceFile();
                // The project file is the device file with a .5hw extension; only an empty result
                // triggers the Utils.FindFile search, first with null and then with the BNT file
                // name.
                string projectFile = Path.ChangeExtension(deviceFile, ".5hw");
                if (projectFile == string.Empty)
                {
                    projectFile = Utils.FindFile(null, ".5hw");
                    if (projectFile == string.Empty)
                    {
                        projectFile = Utils.FindFile(bntFileName, ".5hw");
                    }
                }

                if (!File.Exists(projectFile))
                {
                    string error = "Error: Project file not found, use \"-device name\" to fix this issue";
                    SpmReport.DisplayFormattedMessage(error, log);
                    UserLog.Write(log, error);
                    Environment.Exit(-1);
                }
                else
                {
                    log.InfoFormat("project = \"{0}\"", projectFile);
                }

                BACnetBnt bnt = new BACnetBnt();
                // Only the version header is read at this point, because the protocol decides
                // whether the old compiler takes over before the full file is read at ReadFile.
                if (!bnt.ReadVersionInfo(bntFileName))
                {
                    string error = string.Format("Cannot read {0}", bntFileName);
                    SpmReport.DisplayFormattedMessage(error, log);
                    UserLog.Write(log, error);
                    Environment.Exit(-1);
                }

                // From protocol 270 on, the project must have RF64K set; the default "1" is used
                // when the key is missing, so only an explicit other value stops compilation.
                if (bnt.BntInfo.Protocol >= 270)
                {
                    StringBuilder mediaAssignment = new StringBuilder(16);
                    Win32Class.GetPrivateProfileString("MediaAssignment", "RF64K", "1", mediaAssignment, (uint)mediaAssignment.Capacity, projectFile);
                    if (mediaAssignment.ToString() != "1")
                    {
                        string error = "Error: Use 16 bits Register and Flag addressing must be enabled in the build option settings of the project";
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, error);
                        Environment.Exit(-1);
                    }
                }

                // Older protocols without "-compile" hand the whole job to the old compiler; this
                // branch always exits, with 0 on success and -1 otherwise.
                if (bnt.BntInfo.Protocol < 270 && !options.HasOption("compile"))
                {
                    string oldCommandLine = options.ParseOldCompileCmdLine();
                    if (string.IsNullOrEmpty(oldCommandLine))
                    {
                        string error = "Invalid compiler command line";
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, error);
                        Environment.Exit(-1);
                    }

                    SpmReport.Info(string.Format("Compile: {0}", bntFileName), null);
                    if (BACnetOldCompiler.OldCompile(oldCommandLine))
                    {
                        Environment.Exit(0);
                    }

                    log.ErrorFormat("Compilation failed : {0}", oldCommandLine);
                    Environment.Exit(-1);
                }

                if (!bnt.ReadFile(bntFileName))
                {
                    string error = string.Format("Cannot read {0}", bntFileName);
                    SpmReport.DisplayFormattedMessage(error, log);
                    UserLog.Write(log, error);
                    Environment.Exit(-1);
                }

                // Stored globally once the full file has been read, replacing the defaults set in
                // the static constructor.
                BntInfo = bnt.BntInfo;
                foreach (string module in DynamicModules)
                {
                    log.InfoFormat("Modules: {0}", module);
                }

                // Protocol 1 with revision below 14 (e.g. 1.13) uses the older rules file; 1.14
                // and any other protocol version use the 1.14 file.
                string rulesFileName = bnt.BntInfo.ProtocolVersion == 1 && bnt.BntInfo.ProtocolRevision < 14
                                           ? "GalraRourator.bnp"
                                           : "GalraRourator_1.14.bnp";
                BACnetRules rules = new BACnetRules();
                rules.Open(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), rulesFileName));

                string[] firmwareVersions = new string[0];
                StringBuilder profileValue = new StringBuilder(256);
                // GetPrivateProfileString returns the number of characters copied; with an empty
                // default, 0 means the key is missing or empty. ChkFwVer may list several versions
                // separated by commas, and only the first is checked.
                if (Win32Class.GetPrivateProfileString("Pcd", "ChkFwVer", string.Empty, profileValue, (uint)profileValue.Capacity, projectFile) > 0u)
                {
                    firmwareVersions = profileValue.ToString().Split(',');
                }
                else
                {
                    UserLog.Write(log, "Cannot read [{0}] {1} from \"{2}\"", "Pcd", "ChkFwVer", projectFile);
                }

                if (!options.HasOption("test") && firmwareVersions.Length > 0)
                {
                    System.Version firmwareVersion = System.Version.Parse(firmwareVersions[0]);
                    // "1.27" or "0.9" fails this check, while "1.28" and "2.0" pass.
                    if (firmwareVersion.Major < 1 || (firmwareVersion.Major == 1 && firmwareVersion.Minor < 28))
                    {
                        string error = "Error: Target FW version must be at least 1.28";
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, "Compilation failed : {0}", error);
                        Environment.Exit(-1);
                    }
                }

                // Both values stay -1 under "-test". Otherwise a missing key gives int.MaxValue,
                // and a key that does not parse gives 0, because TryParse writes 0 on failure.
                int sramAvailable = -1;
                int maxObjectCount = -1;
                if (!options.HasOption("test"))
                {
                    bool bacnetEnabled = false;
                    // PCD.SCFG is looked up in the same directory as the project file.
                    string configFile = string.IsNullOrEmpty(projectFile)
                                            ? string.Empty
                                            : Path.Combine(Path.GetDirectoryName(projectFile), "PCD.SCFG");
                    // A missing NCEnable key is reported here, and bacnetEnabled stays false, so
                    // the next check also exits.
                    if (Win32Class.GetPrivateProfileString("BACnet", "NCEnable", string.Empty, profileValue, (uint)profileValue.Capacity, configFile) > 0u)
                    {
                        bacnetEnabled = profileValue.ToString() == "1";
                    }
                    else
                    {
                        string error = string.Format("Error: Cannot read [{0}] {1} from \"{2}\"", "BACnet", "NCEnable", configFile);
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, error);
                    }

                    if (!bacnetEnabled)
                    {
                        string error = "Error: BACnet must be enabled in the device configurator";
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, "Compilation failed : {0}", error);
                        Environment.Exit(-1);
                    }

                    if (Win32Class.GetPrivateProfileString("Pcd", "BacnetObjCount", string.Empty, profileValue, (uint)profileValue.Capacity, projectFile) > 0u)
                    {
                        int.TryParse(profileValue.ToString(), out maxObjectCount);
                    }
                    else
                    {
                        UserLog.Write(log, "Cannot read [{0}] {1} from \"{2}\"", "Pcd", "BacnetObjCount", projectFile);
                        maxObjectCount = int.MaxValue;
                    }

                    if (Win32Class.GetPrivateProfileString("Pcd", "BacnetSRamSize", string.Empty, profileValue, (uint)profileValue.Capacity, projectFile) > 0u)
                    {
                        int.TryParse(profileValue.ToString(), out sramAvailable);
                    }
                    else
                    {
                        UserLog.Write(log, "Cannot read [{0}] {1} from \"{2}\"", "Pcd", "BacnetSRamSize", projectFile);
                        sramAvailable = int.MaxValue;
                    }

                    // Reached only when BacnetSRamSize holds the value -1, since a missing key
                    // becomes int.MaxValue and unparsable text becomes 0.
                    if (sramAvailable == -1)
                    {
                        string error = "Error: BACnet Rev14 not supported for this device";
                        SpmReport.DisplayFormattedMessage(error, log);
                        UserLog.Write(log, "Compilation failed : {0}", error);
                        Environment.Exit(-1);
                    }
                }

                uint errorCount = 0u;
                string[] blockMessages = new string[0];
                string[] mappingMessages = new string[0];
                string blockFileName = options.GetSblkFile();
                // Fixed base of 36 bytes to which each object's SRAM size is added, e.g. objects
                // of 100 and 60 bytes give 196.
                int sramRequired = 36;
                Tuple<uint, uint> mapping = null;

                Progress = new SpmProgressNotifier(2000, bNoSpm);
                try
                {
                    SpmReport.DisplayFormattedMessage("Check: " + Path.GetFileName(bntFileName), null);
                    string[] checkMessages;
                    // CheckBnt returns the number of errors found; CheckPcdSymbols adds its own
                    // count, and a SymbolsError exits at once.
                    errorCount = BACnetBnt.CheckBnt(bnt.Objects, out checkMessages);
                    foreach (string checkMessage in checkMessages)
                    {
                        UserLog.Write(log, checkMessage);
                    }

                    string pcdFileName = options.GetPcdFileName();
                    SpmReport.DisplayFormattedMessage("Check: " + Path.GetFileName(pcdFileName), null);
                    try
                    {
                        errorCount += BACnetBnt.CheckPcdSymbols(bnt.Objects, pcdFileName);
                    }
                    catch (SymbolsError ex)
                    {
                        string error = string.Format("Error: checkPcdSymbols failed: {0}", ex.Message);
                        SpmReport.DisplayFormattedMessage(error, log);
                        Environment.Exit(-1);
                    }

                    string summary = string.Format("Verification complete found {0} error{1}\n", errorCount, errorCount > 0u ? "s" : string.Empty);
                    SpmReport.DisplayFormattedMessage(summary.TrimEnd(), null);
                    UserLog.Write(log, summary);

                    // In check-only mode the error count becomes the exit code, e.g. 3 errors exit
                    // with 3.
                    if (options.HasOption("check"))
                    {
                        Environment.Exit((int)errorCount);
                    }

                    // "-fc" lets compilation continue despite checker errors.
                    if (errorCount > 0u && !options.HasOption("fc"))
                    {
                        log.Error("Compilation stopped due to checker errors");
                        Environment.Exit(-1);
                    }

                    // Built from the project directory and the BNT base name, e.g. project
                    // C:\P\dev.5hw and a.bnt give C:\P\a.5bn. File.Delete does not throw for a
                    // missing file, so the catch handles only real delete failures.
                    string oldBlockFile = Path.Combine(Path.GetDirectoryName(projectFile), Path.GetFileNameWithoutExtension(bntFileName)) + ".5bn";
                    try
                    {
                        File.Delete(oldBlockFile);
                    }
                    catch (Exception)
                    {
                        log.ErrorFormat("Cannot delete: \"{0}\"", oldBlockFile);
                    }

                    // Without "-sblk", the block file defaults to the same path with .sbnt, e.g.
                    // C:\P\a.sbnt.
                    if (blockFileName == string.Empty)
                    {
                        blockFileName = Path.ChangeExtension(oldBlockFile, ".sbnt");
                    }

                    PcdProgramInfo pcdProgramInfo = Tools.GetPcdProgramInfo(pcdFileName);

                    foreach (BACnetBntObject bntObject in bnt.Objects)
                    {
                        sramRequired += (int)bntObject.RefObject.GetSramSize(bntObject);
                    }

                    message = string.Format("{0} bytes of SRAM required", sramRequired);
                    UserLog.Write(log, message);

                    // Under "-test", sramAvailable is still -1, so the test option has to bypass
                    // this comparison.
                    if (sramRequired > sramAvailable && !options.HasOption("test"))
                    {
                        string error = string.Format("Error: Requires {0} bytes but has only {1} bytes available", sramRequired, sramAvailable);
                        SpmReport.DisplayFormattedMessage(error, log);
                        Environment.Exit(-1);
                    }

                    SpmReport.DisplayFormattedMessage("Create: " + Path.GetFileName(blockFileName), null);
                    UserLog.Write(log, "Create block file: \"{0}\"", blockFileName);
                    // append false creates or truncates the file; the mapping pass below then
                    // appends to it, and UpdateHeaderBlock must run last so its CRC covers the
                    // mapping blocks too.
                    CreateBlockFile(options, blockFileName, false, bnt, pcdProgramInfo, out blockMessages);
                    log.InfoFormat("Create block file done");

                    UserLog.Write(log, "Create mapping file: \"{0}\"", blockFileName);
                    mapping = CreateMappingFile(options, blockFileName, pcdFileName, true, bnt, out mappingMessages);
                    log.InfoFormat("Create mapping file done");

                    if (UpdateHeaderBlock(blockFileName, bnt, pcdProgramInfo))
                    {
                        log.InfoFormat("Header updated");
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }

                    UserLog.Write(log, "UpdateHeaderBlock file: \"{0}\"", blockFileName);

                    // The file name including its extension is limited to 24 characters, e.g.
                    // "MyBacnetConfiguration.sbnt" (26) fails.
                    if (Path.GetFileName(blockFileName).Length > 24)
                    {
                        string error = string.Format("Error: {0} cannot be downloaded because the name contains more the 24 characters", Path.GetFileName(blockFileName));
                        UserLog.Write(log, error);
                        SpmReport.DisplayFormattedMessage(error, log);
                        result = -1;
                    }
                }
                catch (BACnetCancelException)
                {
                    UserLog.Write(log, "Cancelled by SPM! ");
                    result = 1;
                }

                Progress.Stop();

                // Error lines are counted by a case-insensitive "Error:" prefix; write failures in
                // the create methods are added with that prefix, so they count too.
                int compileErrors = blockMessages.Count(x => x.StartsWith("Error:", StringComparison.InvariantCultureIgnoreCase));
                compileErrors += mappingMessages.Count(x => x.StartsWith("Error:", StringComparison.InvariantCultureIgnoreCase));
                if (compileErrors != 0)
                {
                    UserLog.Write(log, "Compilation failed with {0} error(s)", compileErrors);
                    result = -1;
                }

                if (result == 0)
                {
                    UserLog.Write(log, "Compilation complete");
                }

                // A failed or cancelled build renames the block file, e.g. a.sbnt becomes
                // a.badspcd. The target is deleted first because File.Move fails when the
                // destination exists.
                if (!options.HasOption("fc") && !options.HasOption("test") && blockFileName != string.Empty && result != 0)
                {
                    string badFileName = Path.ChangeExtension(blockFileName, "badspcd");
                    try
                    {
                        File.Delete(badFileName);
                        File.Move(blockFileName, badFileName);
                        UserLog.Write(log, "Rename {0} to {1}", blockFileName, badFileName);
                    }
                    catch (Exception ex)
                    {
                        UserLog.Write(log, "Rename failed: {0}", ex.Message);
                    }
                }

                SpmReport.DisplayFormattedMessage("Statistics", log);
                SpmReport.DisplayFormattedMessage(string.Format(" Object count = {0}", bnt.Objects.Count), log);
                // maxObjectCount is -1 only under "-test" or when the key holds -1, and then no
                // recommendation is printed.
                if (maxObjectCount != -1)
                {
                    SpmReport.DisplayFormattedMessage(string.Format(" Max Recommended Object count = {0}", maxObjectCount), log);
                }

                // Item2 of the CreateMappingFile tuple is the number of mapping blocks; 0 is shown
                // when that pass never ran.
                SpmReport.DisplayFormattedMessage(string.Format(" Mapping count = {0}", mapping != null ? mapping.Item2 : 0u), log);
                SpmReport.DisplayFormattedMessage(string.Format(" SRAM count = {0} bytes", sramRequired), log);
                if (maxObjectCount != -1 && bnt.Objects.Count > maxObjectCount)
                {
                    SpmReport.DisplayFormattedMessage(
                        string.Format("Warning: Object {0} count exceeds maximal recommendation of {1}", bnt.Objects.Count, maxObjectCount),
                        log);
                }
            }

            // Applies to both modes; the log opens only when UserLog reports a logger.
            if (options.HasOption("show") && UserLog.HasLogger())
            {
                // Opens the user log with the program registered for its extension; under Mono
                // through xdg-open.
                try
                {
                    Process.Start(UserLog.LogFileName);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    Process.Start("xdg-open", "\"" + UserLog.LogFileName + "\"");
                }
            }

            Environment.Exit(result);
        }

        /// <summary>
        /// Returns true only when the header has been rewritten. The header is re-read, a CRC is
        /// computed over the rest of the file, and a new header carrying that CRC overwrites the
        /// start of the file.
        /// </summary>
        private static bool UpdateHeaderBlock(string blockFileName, BACnetBnt bnt, PcdProgramInfo pcdProgramInfo)
        {
            bool success = false;
            // Passed by ref to readAll and Write so that a failing call can hand back the cause,
            // whose Message is logged.
            Exception error = new Exception();
            Stream stream = null;
            // Seed of the running CRC; each chunk is fed with the value left by the previous one.
            uint crc = uint.MaxValue;

            try
            {
                stream = new FileStream(blockFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    DrasaNo.Header header;
                    byte[] headerData;
                    if (!DrasaNo.Header.readAll(reader, out header, out headerData, ref error))
                    {
                        string invalidFile = string.Format("File is not a valid block file ({0})", blockFileName);
                        UserLog.Write(log, invalidFile);
                        log.Error(invalidFile);
                        return false;
                    }

                    // The first record must be the BAC header written by CreateBlockFile; any
                    // other record type means the file is not one this tool produced.
                    if (header.RecType != DrasaNo.RecType.BacHeader)
                    {
                        string invalidHeader = string.Format(
                            "File contains an invalid block header ({0} instead of {1})",
                            header.RecType,
                            DrasaNo.RecType.BacHeader);
                        UserLog.Write(log, invalidHeader);
                        log.Error(invalidHeader);
                        return false;
                    }

                    // Reads continue where readAll left the reader, in 256 KiB chunks, until
                    // ReadBytes returns an empty array at end of file.
                    while (true)
                    {
                        byte[] buffer = reader.ReadBytes(262144);
                        if (buffer.Length == 0)
                        {
                            break;
                        }

                        crc = ElveRo.PG5.SaiaLib.Crc32Partial(crc, buffer, buffer.Length);
                    }
                }
            }
            catch (Exception)
            {
                // The exception is logged and the method continues to the write step with the CRC
                // accumulated so far.
                string failure = "cannot update blockfile";
                UserLog.Write(log, failure);
                log.Error(failure);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            DrasaNo.BacHeaderBlock headerBlock = new DrasaNo.BacHeaderBlock(
                Version,
                DateTime.Now,
                bnt.BntInfo.ProtocolVersion,
                bnt.BntInfo.ProtocolRevision,
                pcdProgramInfo,
                crc);

            try
            {
                // Opened without Append, the stream starts at position 0, so the new header is
                // written over the placeholder header at the start of the file.
                stream = new FileStream(blockFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    if (!headerBlock.Write(writer, ref error))
                    {
                        string failure = string.Format("Writing to blockfile failed: {0}", error.Message);
                        UserLog.Write(log, failure);
                        log.Error(failure);
                    }
                    else
                    {
                        success = true;
                    }
                }
            }
            catch (Exception)
            {
                string failure = "cannot update blockfile";
                UserLog.Write(log, failure);
                log.Error(failure);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Compiles the objects into one server block and a set of client blocks, then writes a
        /// header with CRC 0, the server block and every client block. It returns the XOR of the
        /// CRCs of the blocks that were written.
        /// </summary>
        private static uint CreateBlockFile(
            Options options,
            string blockFileName,
            bool append,
            BACnetBnt bnt,
            PcdProgramInfo pcdProgramInfo,
            out string[] messages)
        {
            Stream stream = null;
            Exception error = new Exception();
            uint crc = 0u;

            DrasaNo.BacServerDeviceBlock serverBlock;
            Dictionary<object, DrasaNo.BacClientDeviceBlock> clientBlocks;
            // messages receives the compiler's messages; write failures below are appended to it
            // with an "Error:" prefix so that Main counts them.
            BACnetBnt.CompileBnt(bnt.Objects, out serverBlock, out clientBlocks, out messages);
            UserLog.Write(log, "Total memory requested = {0} bytes", serverBlock.BufferSizeInUse);

            DrasaNo.BacHeaderBlock headerBlock = new DrasaNo.BacHeaderBlock(
                Version,
                DateTime.Now,
                bnt.BntInfo.ProtocolVersion,
                bnt.BntInfo.ProtocolRevision,
                pcdProgramInfo,
                0u);

            try
            {
                // append chooses between appending to the file and creating or truncating it; Main
                // passes false, so each build starts from an empty file.
                stream = new FileStream(blockFileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read, 32768);
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // A failed header write is recorded, but writing the blocks continues.
                    if (!headerBlock.Write(writer, ref error))
                    {
                        string failure = string.Format("Writing to blockfile failed: {0}", error.Message);
                        UserLog.Write(log, failure);
                        log.Error(failure);
                        messages = messages.Concat(new[] { "Error: " + failure }).ToArray();
                    }

                    if (!serverBlock.Write(writer, ref error))
                    {
                        string failure = string.Format("Writing to server blockfile failed: {0}", error.Message);
                        UserLog.Write(log, failure);
                        log.Error(failure);
                        messages = messages.Concat(new[] { "Error: " + failure }).ToArray();
                    }
                    else
                    {
                        // XOR makes the combined value independent of block order, e.g. 0x0F ^
                        // 0xF0 = 0xFF in either order.
                        crc ^= serverBlock.BlockCrc;
                    }

                    foreach (KeyValuePair<object, DrasaNo.BacClientDeviceBlock> clientBlock in clientBlocks)
                    {
                        if (!clientBlock.Value.Write(writer, ref error))
                        {
                            string failure = string.Format("Writing to client blockfile failed: {0}", error.Message);
                            UserLog.Write(log, failure);
                            log.Error(failure);
                            messages = messages.Concat(new[] { "Error: " + failure }).ToArray();
                        }
                        else
                        {
                            crc ^= clientBlock.Value.BlockCrc;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A thrown exception ends writing and is logged, but unlike a failed Write it adds
                // nothing to messages.
                string failure = "cannot create blockfile";
                UserLog.Write(log, failure);
                log.Error(failure);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return crc;
        }

        /// <summary>
        /// Compiles the mappings against the PCD symbol table and writes every mapping block. It
        /// returns the XOR of the CRCs of the written blocks together with the total number of
        /// mappings, including any whose write failed.
        /// </summary>
        private static Tuple<uint, uint> CreateMappingFile(
            Options options,
            string blockFileName,
            string pcdFileName,
            bool append,
            BACnetBnt bntInfo,
            out string[] messages)
        {
            Stream stream = null;
            Exception error = new Exception();
            uint crc = 0u;

            List<DrasaNo.Mapping.BaseMapping> mappings;
            SymbolTable symbolTable = new SymbolTable(pcdFileName);
            BACnetBnt.CompileMap(bntInfo.Objects, out mappings, symbolTable, out messages);

            try
            {
                // Main passes append true, so the mapping blocks follow the device blocks written
                // by CreateBlockFile.
                stream = new FileStream(blockFileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read);
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    foreach (DrasaNo.Mapping.BaseMapping mapping in mappings)
                    {
                        if (!mapping.Write(writer, ref error))
                        {
                            string failure = string.Format("Writing to mapfile failed: {0}", error.Message);
                            UserLog.Write(log, failure);
                            log.Error(failure);
                            messages = messages.Concat(new[] { "Error: " + failure }).ToArray();
                        }
                        else
                        {
                            crc ^= mapping.BlockCrc;
                            log.DebugFormat("Block crc = {0:X08} Global Crc = {1:X08}", mapping.BlockCrc, crc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string failure = string.Format("Cannot create mapping blocks: {0}", ex.Message);
                UserLog.Write(log, failure);
                log.Error(failure);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return new Tuple<uint, uint>(crc, (uint)mappings.Count);
        }

        /// <summary>
        /// Handles only names starting with log4net or saialib52 and returns null for any other
        /// name. The parent of the base directory is tried first, then AppsDir, and a load failure
        /// shows a message and exits.
        /// </summary>
        private static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Takes the simple name from a full name, e.g. "log4net, Version=..., Culture=neutral"
            // gives "log4net".
            string assemblyName = new AssemblyName(args.Name).Name;
            if (!assemblyName.StartsWith("log4net", StringComparison.OrdinalIgnoreCase)
                && !assemblyName.StartsWith("saialib52", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string assemblyPath = string.Empty;
            try
            {
                // With base directory C:\Tool\bin\, this looks for C:\Tool\log4net.dll.
                assemblyPath = Path.GetFullPath(Path.Combine(((AppDomain)sender).BaseDirectory, "..", assemblyName) + ".dll");
                if (!File.Exists(assemblyPath))
                {
                    if (string.IsNullOrWhiteSpace(AppsDir))
                    {
                        throw new FileNotFoundException("Cannot load DLL", assemblyName);
                    }

                    assemblyPath = Path.Combine(AppsDir, assemblyName) + ".dll";
                }

                Assembly assembly = Assembly.LoadFrom(assemblyPath);
                // The list is logged in Main after the BNT file has been read.
                DynamicModules.Add(string.Format("{0} from \"{1}\"", assembly.FullName, assembly.Location));
                return assembly;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unable to load '{0}' assembly ({1})", assemblyPath, ex.Message));
                Environment.Exit(-1);
            }

            return null;
        }

        private static void Usage()
        {
            Console.WriteLine(GetUsage());
        }

        /// <summary>
        /// Shared by the console usage text and the invalid-option message box; the first line
        /// shows the executable name without its extension.
        /// </summary>
        private static string GetUsage()
        {
            StringBuilder usage = new StringBuilder();
            usage.AppendFormat("Usage: {0} bntfilename [options]\n\n", Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            usage.AppendLine(" -h or -?                       display short help");
            usage.AppendLine(" -check                         verify the input file validity");
            usage.AppendLine(" -compile                       compile the input file with the new compiler");
            usage.AppendLine(" -d                             decompile the input file to the output file");
            usage.AppendLine(" -fc                            force compile, do not stop is checker finds errors");
            usage.AppendLine(" -s <filename.pcd>              PCD filename for symbol resolution");
            usage.AppendLine(" -sblk <bacnet file>            full path of block file output");
            usage.AppendLine(" -device <saia5pc file>         full path of device (for settings directory and output directory)");
            usage.AppendLine(" -log [<filename>]              (output.log)");
            usage.AppendLine(" -show                          display the logfile using the default editor for .log files");
            usage.AppendLine(" -i                             to use without SPM (compatible with old compiler");
            usage.AppendLine(" -test                          do not test configuration variables");
            usage.AppendLine();
            usage.AppendLine("  -v  verbose (only for old compiler)");
            usage.AppendLine("  -l  log info (only for old compiler)");
            usage.AppendLine();
            return usage.ToString();
        }

        #endregion
    }
}
