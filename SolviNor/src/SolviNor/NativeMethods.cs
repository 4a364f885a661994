using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SolviNor
{
    /// <summary>
    /// kernel32 calls of this library.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringA", CharSet = CharSet.Ansi)]
        private static extern uint GetPrivateProfileStringA(string lpAppName, string lpKeyName,
            string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// The value of <paramref name="key"/> in <paramref name="section"/> of an INI file, or
        /// <paramref name="defaultValue"/> when absent. A missing file throws FileNotFoundException.
        /// </summary>
        public static string GetPrivateProfileString(string section, string key, string defaultValue, string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("File not found", fileName);
            }
            StringBuilder value = new StringBuilder(1024);
            GetPrivateProfileStringA(section, key, defaultValue, value, (uint)value.Capacity, fileName);
            return value.ToString();
        }
    }
}
