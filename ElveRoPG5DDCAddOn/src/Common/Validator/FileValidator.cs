using System.IO;
namespace ElveRo.PG5.DDC_Add_On.Common.Validator
{
    /// <summary>
    /// Class for file validation
    /// </summary>
    internal class FileValidator : IValidator
    {
        protected string FilePath { get; private set; }
        internal FileValidator(string filePath)
        {
            FilePath = filePath;
        }
        /// <summary>
        /// Validator if a file exists
        /// </summary>
        public virtual bool IsValid()
        {
            // File.Exists returns false for null, empty or invalid paths instead of throwing.
            return File.Exists(FilePath);
        }
    }
    /// <summary>
    /// Class for file validation of .csv files inside a "WEB" directory
    /// </summary>
    internal class SWebTextFileValidator : FileValidator
    {
        internal SWebTextFileValidator(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// Validator if this is a .csv file located in a "WEB" directory
        /// </summary>
        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }
            
            FileInfo file = new FileInfo(this.FilePath);
            
            // Directory is null for a root-level path, which cannot sit in a "WEB" folder.
            if (file.Directory == null)
            {
                return false;
            }
            
            // Case-insensitive on both checks, e.g. "web\\Text.CSV" passes.
            return file.Directory.Name.ToUpper().Equals("WEB") && 
                file.Extension.ToLower().Equals(".csv");
        }
    }
}
