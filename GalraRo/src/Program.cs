/*
 * Starts the application: log4net is configured from the executable's .config file, an optional
 * first argument moves the log file, and the main form runs inside a catch that shows any escaping
 * error in a message box. An assembly-resolve hook loads log4net and saialib52 from the folder
 * above the application folder.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Linq;
using log4net.Appender;

namespace GalraRo
{
    static class Program
    {
        public static frmOutputLog OutputLog = null;
        public static string DetailedLofFile = string.Empty;

        /// <summary>
        /// The hook is set in the static constructor so the handler exists before Main first
        /// touches log4net types.
        /// </summary>
        static Program()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
        }

        [STAThread]
        static void Main(string[] args)
        {
            System.IO.FileInfo exeConfigInfo1 = new System.IO.FileInfo(Application.ExecutablePath + ".config");
            log4net.Config.XmlConfigurator.Configure(exeConfigInfo1);

            if (args.Length > 0)
                DetailedLofFile = UpdateLogFile(args[0]);
                 

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            OutputLog = new frmOutputLog();

            try
            {
                Application.Run(new frmPCD3Main(args));
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
        }

        /// <summary>
        /// Returns a reversed copy and leaves the input array unchanged.
        /// </summary>
        static byte[] Reverse(byte[] a)
        {
            var clone = a.Clone();
            var retVal = clone as byte[];
            if (retVal != null)
            {
                Array.Reverse(retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Update FileAppender.File to the folder of the given path
        /// </summary>
        /// <param name="newPath">new file path</param>
        /// <returns>Full path of the new filename</returns>
        private static string UpdateLogFile(string newPath)
        {
            string fullPath = string.Empty;

            try
            {
                var appenders = log4net.LogManager.GetRepository().GetAppenders();
                // Only a FileAppender named exactly "FileAppender" is moved; without one, the
                // empty string is returned.
                var fileAppender = appenders.FirstOrDefault(iAppender => iAppender is FileAppender && iAppender.Name == "FileAppender") as FileAppender;
                if (fileAppender == null) return fullPath;
                fullPath = fileAppender.File;

                if (string.IsNullOrEmpty(newPath))
                    return fullPath;

                string path = Path.GetDirectoryName(newPath);

                //if the file doesn't exist, its folder must exist and must not be a drive root
                if (!File.Exists(newPath)) 
                    if (path == Path.GetPathRoot(path) || !Directory.Exists(path)) return fullPath; 


                // Keeps the current log file name and moves it into newPath's folder. Example: log
                // C:\Logs\GalraRo.log with argument D:\Proj\x.txt gives D:\Proj\GalraRo.log.
                string file = Path.GetFileName(fullPath);
                if (path != null && file != null)
                    if (Directory.Exists(path))
                    {
                        fullPath = Path.Combine(path, file);
                        fileAppender.File = fullPath;
                        // ActivateOptions makes the appender reopen at the new File path.
                        fileAppender.ActivateOptions();
                    }

            }
            catch
            {
            }
            // Errors are swallowed, and the path reached so far is returned.
            return fullPath;
        }


        internal static Assembly currentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            //Get the Name of the AssemblyFile 
            string dllName = (new AssemblyName(args.Name)).Name;

            // Any other assembly returns null so normal resolution failure applies; the prefix
            // test ignores case.
            if (!dllName.StartsWith("log4net", StringComparison.OrdinalIgnoreCase) &&
                !dllName.StartsWith("saialib52", StringComparison.OrdinalIgnoreCase))
                return null;

            string appBasePath = System.AppDomain.CurrentDomain.BaseDirectory;
            // Example: base directory C:\PG5\Bin\ and name log4net give C:\PG5\log4net.dll.
            string dllPath = Path.GetFullPath(Path.Combine(appBasePath, @"..", dllName) + @".dll");

            if (!File.Exists(dllPath))
            {
                MessageBox.Show(string.Format("Unable to load '{0}' ({1})", dllPath, "File not found"));
                return null;
            }

            try
            {
                return Assembly.LoadFrom(dllPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unable to load '{0}' ({1})", dllPath, ex.Message));
                return null;
            }
        }
    }
}
