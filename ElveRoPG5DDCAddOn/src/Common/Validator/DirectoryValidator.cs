using System.IO;
using System.Linq;

namespace ElveRo.PG5.DDC_Add_On.Common.Validator
{
    /// <summary>
    /// Class for directory validation. Use HtmDirectoryValidator or DevDirectoryValidator for specific file extension
    /// </summary>
    internal class DirectoryValidator : IValidator
    {
        protected string DirPath { get; private set; }
        internal DirectoryValidator(string dirPath)
        {
            DirPath = dirPath;
        }
        /// <summary>
        /// Validator if a directory exists
        /// </summary>
        /// <returns>if the directory exists (no check of children dirs done yet!)</returns>
        public virtual bool IsValid()
        {
            // Null or empty paths are rejected first. Only this folder is checked, not subfolders.
            return !string.IsNullOrEmpty(DirPath) && Directory.Exists(DirPath);
        }
    }

    /// <summary>
    /// Class for directory validation with .saia5pc or .saiadev files in it
    /// </summary>
    internal class DevDirectoryValidator : DirectoryValidator
    {
        internal DevDirectoryValidator(string dirPath) : base(dirPath)
        {
        }
        /// <summary>
        /// Validator if a directory contains .saia5pc or .saiadev files
        /// </summary>
        /// <returns>if the directory and the files exists (no check of children dirs done yet!)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            // Either project (.saia5pc) or device (.saiadev) file counts; only the top folder is
            // searched.
            return FunctionPool.HasFile(DirPath, ".saia5pc") || FunctionPool.HasFile(DirPath, ".saiadev");
        }
    }

    /// <summary>
    /// Class for directory validation with _Main.htm in it
    /// </summary>
    internal class HtmDirectoryValidator : DirectoryValidator
    {
        internal HtmDirectoryValidator(string dirPath) : base(dirPath)
        {
        }
        /// <summary>
        /// Validator if a directory contains _Main.htm file in it
        /// </summary>
        /// <returns>if the directory and the file exists (no check of children dirs done yet!)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            DirectoryInfo dir = new DirectoryInfo(this.DirPath);
            FileInfo[] files = dir.GetFiles();

            // Contains matches any name holding "_Main.htm", e.g. "Room_Main.htm" or
            // "x_Main.html".
            return files.Any(i => i.Name.Contains("_Main.htm"));
        }
    }
}
