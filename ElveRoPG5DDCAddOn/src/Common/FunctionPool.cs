using System.IO;

using ElveRo.PG5.DDC_Add_On.Common.Validator;

namespace ElveRo.PG5.DDC_Add_On.Common
{
    /// <summary>
    /// Class providing some functions that are needed multiple times
    /// </summary>
    internal class FunctionPool
    {
        /// <summary>
        /// Looks up the first file with ext in dir
        /// </summary>
        /// <param name="dir">the (device) directory path</param>
        /// <param name="ext">the extension to look for</param>
        /// <returns>null on errors or the file name of the file searched for</returns>
        internal static string GetFile(string dir, string ext)
        {
            //quick check
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return null;
            }
            //format search criteria
            if (ext.StartsWith("."))
            {
                // Turns an extension into a search pattern: ".saia5pc" becomes "*.saia5pc", "dev"
                // becomes "*.dev"; "*.x" is kept as is.
                ext = "*" + ext;
            }
            else if (!ext.StartsWith("*."))
            {
                ext = "*." + ext;
            }
            //search
            string[] files = Directory.GetFiles(dir, ext);
            // The order of Directory.GetFiles is not guaranteed, so with several matches the file
            // returned may vary.
            if (files.Length <= 0)
            {
                return null;
            }
            //only return the first file even if multiple files where found
            return files[0];
        }

        /// <summary>
        /// Checks if the dir contains a file
        /// </summary>
        /// <param name="dir">the (device) directory path</param>
        /// <param name="ext">the extension to look for</param>
        /// <returns>true if at least 1 file was found else false</returns>
        internal static bool HasFile(string dir, string ext)
        {
            return GetFile(dir, ext) != null;
        }

        /// <summary>
        /// Checks if the file is linked within the .saia5pc project file
        /// </summary>
        /// <param name="fileName">the file to search for</param>
        /// <param name="devDir">the (device) directory path</param>
        /// <returns>true if the file is linked else false</returns>
        internal static bool IsFileLinked(string fileName, string devDir)
        {
            // ext may not be null here, since GetFile calls StartsWith on it.
            if (string.IsNullOrEmpty(devDir) || string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            //search .saia5pc file
            string pro = GetFile(devDir, ".saia5pc");
            if (pro == null)
            {
                return false;
            }
            //prepare reading
            IniFile iniFile = new IniFile();
            bool bResult = iniFile.Read(pro);
            if (!bResult)
            {
                return false;
            }
            //search for file by name
            string sectionPath = null;
            // Names are compared case-insensitively; the first section whose Name matches is used.
            for (int i = 0; i < iniFile.GetNumSections(); i++)
            {
                string name = iniFile.GetEntryValue(i, "Name");
                if (!string.IsNullOrEmpty(name) && name.ToUpper().Equals(fileName.ToUpper()))
                {
                    sectionPath = iniFile.GetSectionName(i);
                    break;
                }
            }
            if (string.IsNullOrEmpty(sectionPath))
            {
                return false;
            }
            //check if file is linked
            string value = iniFile.GetEntryValue(sectionPath, "Linked") ?? string.Empty;
            // A missing "Linked" entry becomes an empty string, which fails parsing and counts as
            // not linked.
            if (!int.TryParse(value, out int intValue))
            {
                return false;
            }
            // Only the value 1 means linked; 0 or any other number means not linked.
            return intValue == 1 ? true : false;
        }

        /// <summary>
        /// Returns the path for the project folder
        /// </summary>
        /// <param name="devDir">DDC folder</param>
        /// <returns>Project folder, if DDC folder structure is valid</returns>
        internal static string GetProjectDir(string devDir)
        {
            DirectoryValidator dirValidator = new DirectoryValidator(devDir);
            if (!dirValidator.IsValid())
            {
                // An empty string, not null, signals an invalid folder, so callers must test with
                // IsNullOrEmpty.
                return string.Empty;
            }

            DirectoryInfo devInfo = new DirectoryInfo(devDir);
            // Parent is null for a drive root, which has no project folder above it.
            if (devInfo.Parent == null)
            {
                return string.Empty;
            }
            return devInfo.Parent.FullName;
        }

        /// <summary>
        /// Returns the DDC folder name
        /// </summary>
        /// <param name="devDir">DDC folder</param>
        /// <returns>DDC folder name, if DDC folder structure is valid</returns>
        internal static string GetDeviceName(string devDir)
        {
            DirectoryValidator dirValidator = new DirectoryValidator(devDir);
            if (!dirValidator.IsValid())
            {
                return string.Empty;
            }

            DirectoryInfo devInfo = new DirectoryInfo(devDir);
            return devInfo.Name;
        }
    }
}
