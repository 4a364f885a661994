// Stand-in for the maker's ElveRo.PG5.Pg5Messaging (saialib52.dll), the client that talks to the
// running suite's project manager through window messages. There is no project manager here:
// a project counts as open when its .saia5pj file exists, AddFile links the file in the device's
// .saia5pc (a section with Name=<file> and Linked=1), and Build runs the BACnet compiler
// BACnet/DalmeVio.exe on the .bnt linked to the device, reporting its end through BuildEnded.
using System;
using System.Diagnostics;
using System.IO;

namespace ElveRo.PG5
{
    public class Pg5Messaging : IDisposable
    {
        private const string NameEntry = "Name";
        private const string LinkedEntry = "Linked";

        /// <summary>
        /// The project manager's message at the end of a build: 0 built, 2 cancelled, else failed.
        /// </summary>
        public static event Action<uint> BuildEnded;

        public bool IsProjectOpened(string projectFile)
        {
            return !string.IsNullOrEmpty(projectFile) && File.Exists(projectFile);
        }

        /// <summary>
        /// Adds the file to the device (its name relative to the device folder when it lies in it)
        /// and links it or not; a file already there only gets its link state.
        /// </summary>
        public bool AddFile(string file, bool link, string deviceFile)
        {
            IniFile device = new IniFile();
            if (string.IsNullOrEmpty(file) || string.IsNullOrEmpty(deviceFile) || !device.Read(deviceFile))
            {
                return false;
            }

            string name = GetFileName(file, deviceFile);
            string section = null;
            for (int i = 0; i < device.GetNumSections(); i++)
            {
                if (string.Equals(device.GetEntryValue(i, NameEntry), name, StringComparison.OrdinalIgnoreCase))
                {
                    section = device.GetSectionName(i);
                    break;
                }
            }

            if (section == null)
            {
                int number = 1;
                while (device.GetSectionIndex("File" + number) != -1)
                {
                    number++;
                }
                section = "File" + number;
                device.SetEntryValue(section, NameEntry, name);
            }

            device.SetEntryValue(section, LinkedEntry, link ? "1" : "0");
            return device.Write(deviceFile);
        }

        /// <summary>
        /// Starts the compiler on the first linked .bnt of the device and returns; false if there
        /// is none or the compiler cannot be started.
        /// </summary>
        public bool Build(string deviceFile, bool changesOnly, bool rebuild)
        {
            IniFile device = new IniFile();
            if (string.IsNullOrEmpty(deviceFile) || !device.Read(deviceFile))
            {
                return false;
            }

            string deviceDir = Path.GetDirectoryName(deviceFile);
            string bnt = null;
            for (int i = 0; i < device.GetNumSections() && bnt == null; i++)
            {
                string name = device.GetEntryValue(i, NameEntry);
                if (name != null && name.EndsWith(".bnt", StringComparison.OrdinalIgnoreCase) && device.GetEntryValue(i, LinkedEntry) == "1")
                {
                    bnt = Path.Combine(deviceDir, name);
                }
            }

            string compiler = Path.Combine(SaiaLib.GetSaiaPG5ApplicationDirectory(), "BACnet", "DalmeVio.exe");
            if (bnt == null || !File.Exists(compiler))
            {
                return false;
            }

            string args = string.Format("\"{0}\" -device \"{1}\" -i", bnt, deviceFile);
            string[] programs = Directory.GetFiles(deviceDir, "*.pcd");
            if (programs.Length > 0)
            {
                args += string.Format(" -s \"{0}\"", programs[0]);
            }

            Process compile = new Process();
            compile.StartInfo = new ProcessStartInfo(compiler, args) { UseShellExecute = false, WorkingDirectory = deviceDir };
            compile.EnableRaisingEvents = true;
            compile.Exited += (sender, e) =>
            {
                uint result = compile.ExitCode == 0 ? 0u : 1u;
                compile.Dispose();
                BuildEnded?.Invoke(result);
            };

            try
            {
                return compile.Start();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
        }

        private static string GetFileName(string file, string deviceFile)
        {
            string deviceDir = Path.GetFullPath(Path.GetDirectoryName(deviceFile));
            string fullFile = Path.GetFullPath(file);
            return string.Equals(Path.GetDirectoryName(fullFile), deviceDir, StringComparison.OrdinalIgnoreCase) ? Path.GetFileName(fullFile) : fullFile;
        }
    }
}
