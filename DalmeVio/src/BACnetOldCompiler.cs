/*
 * Runs an external compiler executable with the given command line and waits for it to finish. It
 * reports success only when the process started and exited with code 0. The executable is looked
 * for beside the application first, and then under the BACNET folder of Program.AppsDir. In the
 * second case the working directory is switched to AppsDir while the compiler runs and restored
 * afterward.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace DalmeVio
{
    public static class BACnetOldCompiler
    {
        #region "Locals"

        private static readonly ILog log = LogManager.GetLogger(typeof(BACnetOldCompiler));

        #endregion

        public static bool OldCompile(string cmdLine)
        {
            // Add Hack due to compiler test
            var sCurrent = Environment.CurrentDirectory;

            // add hack for unit test. The executable file is in splash dir but assuming it is located in current dir
            string compilerFile = Path.Combine(Application.StartupPath, "SBACnetCompiler.exe");
            // The working directory changes only on this fallback path; the saved sCurrent is put
            // back after the run in either case.
            if (!File.Exists(compilerFile))
            {
                compilerFile = Path.Combine(Program.AppsDir, "BACNET", "SBACnetCompiler.exe");
                Environment.CurrentDirectory = Program.AppsDir;
            }

            // No shell and no window, so nothing from the compiler is shown to the user; only the
            // exit code is used.
            var process = new Process
            {
                StartInfo =
                {
                    FileName = compilerFile,
                    Arguments = cmdLine,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                },
            };
            log.InfoFormat("Start {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments);
            bool started = false;
            try
            {
                // started becomes true only once Start returns, so a start failure leaves it false
                // and goes to the catch, which logs and shows a message box.
                process.Start();
                started = true;
                process.WaitForExit();
                log.InfoFormat("Complete {0} status = {1}", process.StartInfo.FileName, process.ExitCode);
            }
            catch (Exception ex)
            {
                log.Error("Failed to start BACnet compiler", ex);
                MessageBox.Show(string.Format("failed to start {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments));
            }

            // Restore
            Environment.CurrentDirectory = sCurrent;

            // The && short-circuits, so ExitCode is never read for a process that did not start,
            // because Process throws in that case.
            return started && process.ExitCode == 0;
        }
    }
}
