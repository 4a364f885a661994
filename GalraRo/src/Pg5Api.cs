/*
 * Provides two channels to the PG5 environment. One is Spglib52.dll: each Pg wrapper switches the
 * process current directory to the DLL's folder so the native library can be loaded, then restores
 * it, and a missing DLL is logged and gives a zero or false result. The other is the SpmWClass
 * window: paths are put into the global atom table, their atom numbers are sent with registered
 * messages through the synchronous SendMessage, and the atoms are deleted once it returns. A
 * device path is derived from a file's folder name.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using log4net;
using System.Resources;
using GalraRo.Properties;

namespace GalraRo
{
    class Pg5Api
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Key looked up in PCD3Config.DllImports for a configured path to the library.
        /// </summary>
        const string dllKey = "SPGLIB";
        const string PG5LIB = "Spglib52.dll";
        /// <summary>
        /// Fallback name, searched one folder above the startup directory when no configured path
        /// exists.
        /// </summary>
        const string dll = "Spglib52";

        /// <summary>
        /// These imports name the DLL without a folder, so Windows resolves it through its DLL
        /// search path, which includes the current directory set by the wrappers below.
        /// </summary>
        [DllImport(PG5LIB, EntryPoint = "GlobalAddMolecule", CharSet = CharSet.Ansi)]
        private static extern ushort GlobalAddMolecule(string pszName);

        [DllImport(PG5LIB, EntryPoint = "GlobalGetMoleculeName", CharSet = CharSet.Ansi)]
        private static extern int GlobalGetMoleculeName(ushort molecule, [Out] StringBuilder pszString, int maxLen);

        [DllImport(PG5LIB, EntryPoint = "GlobalDeleteMolecule", CharSet = CharSet.Ansi)]
        private static extern void GlobalDeleteMolecule(ushort molecule);

        [DllImport(PG5LIB, EntryPoint = "SAIAGetUserName", CharSet = CharSet.Ansi)]
        private static extern bool SAIAGetUserName([Out] StringBuilder pszString);

        [DllImport(PG5LIB, EntryPoint = "SPGGetLocalDir", CharSet = CharSet.Ansi)]
        private static extern int SPGGetLocalDir([Out] StringBuilder pszDir);

        [DllImport(PG5LIB, EntryPoint = "SPGGetUserDir", CharSet = CharSet.Ansi)]
        private static extern int SPGGetUserDir([Out] StringBuilder pszDir);

        internal const string SpmWClass = "Saia52:SpmWClass";

        /// <summary>
        /// Registered once at type initialisation; the names must match the ones the SpmWClass
        /// window registers, or it receives numbers it does not handle.
        /// </summary>
        static readonly UInt32 msgFilePartOfDevice = ApiUser32.RegisterWindowMessage("Saia52.FilePartOfDevice");
        static readonly UInt32 msgGetDevicePath = ApiUser32.RegisterWindowMessage("Saia52.GetDevicePath");
        static readonly UInt32 msgAddOrDeleteFile = ApiUser32.RegisterWindowMessage("Saia52.AddOrDeleteFile");

        /// <summary>
        /// Pattern shared by all six Pg wrappers: switch to the startup folder so a relative
        /// configured path resolves from there, pick the library path, log a DllNotFoundException
        /// if the file is absent, switch to the DLL's folder, call, and restore the caller's
        /// directory in finally. Other exceptions from the native call still propagate, after the
        /// restore.
        /// </summary>
        public static UInt16 PgGlobalAddMolecule(string pszName)
        {
            UInt16 retVal = 0;

            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                // DllImports may be null or lack the key, and both cases use the relative default.
                // Example: startup folder C:\PG5\Bin gives C:\PG5\Spglib52.dll.
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                // File.Exists resolves a relative path against the current directory, which is the
                // startup folder at this point.
                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                // Moving into the DLL's folder lets the first DllImport call find Spglib52.dll
                // there, and DLLs beside it can be found the same way.
                System.Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetFullPath(path));

                retVal = GlobalAddMolecule(pszName);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgGlobalAddMolecule", e);
            }
            finally
            {
                // Restored even after exceptions, because the current directory is process-wide
                // and other code resolves relative paths against it.
                System.Environment.CurrentDirectory = oldCurDir;
            }
            return retVal;
        }

        /// <summary>
        /// Same pattern; fills pszString with at most maxLen characters of the molecule's name and
        /// returns the native result, or 0 when the library is missing.
        /// </summary>
        public static int PgGlobalGetMoleculeName(UInt16 molecule, StringBuilder pszString, int maxLen)
        {
            int retVal = 0;

            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                System.Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetFullPath(path));

                retVal = GlobalGetMoleculeName(molecule, pszString, maxLen);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgGlobalGetMoleculeName", e);
            }
            finally
            {
                System.Environment.CurrentDirectory = oldCurDir;
            }
            return retVal;


        }

        public static void PgGlobalDeleteMolecule(UInt16 molecule)
        {
            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                System.Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetFullPath(path));

                GlobalDeleteMolecule(molecule);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgGlobalDeleteMolecule", e);
            }
            finally
            {
                System.Environment.CurrentDirectory = oldCurDir;
            }
        }

        public static bool PgSAIAGetUserName(StringBuilder pszString)
        {
            bool retVal = false;

            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                // Without GetFullPath, the folder of a relative path is still read from the
                // startup folder, since that is the current directory here.
                System.Environment.CurrentDirectory = Path.GetDirectoryName(path);

                retVal = SAIAGetUserName(pszString);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgSAIAGetUserName", e);
            }
            finally
            {
                System.Environment.CurrentDirectory = oldCurDir;
            }
            return retVal;
        }

        /// <summary>
        /// Same pattern; pszDir receives the directory text and the native int result is returned,
        /// or 0 when the library is missing.
        /// </summary>
        public static int PgSPGGetLocalDir(StringBuilder pszDir)
        {
            int retVal = 0;

            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                System.Environment.CurrentDirectory = Path.GetDirectoryName(path);

                retVal = SPGGetLocalDir(pszDir);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgSPGGetLocalDir", e);
            }
            finally
            {
                System.Environment.CurrentDirectory = oldCurDir;
            }
            return retVal;
        }

        public static int PgSPGGetUserDir(StringBuilder pszDir)
        {
            int retVal = 0;

            string oldCurDir = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Application.StartupPath;

            try
            {
                string path;
                if (!((PCD3Config.DllImports != null) && PCD3Config.DllImports.TryGetValue(dllKey, out path)))
                {
                    path = string.Format(@"..{0}{1}.dll", Path.DirectorySeparatorChar, dll);
                }

                if (!File.Exists(path))
                    throw new System.DllNotFoundException(string.Format("{0} not found!", dll));

                System.Environment.CurrentDirectory = Path.GetDirectoryName(path);

                retVal = SPGGetUserDir(pszDir);
            }
            catch (System.DllNotFoundException e)
            {
                log.Error("PgSPGGetUserDir", e);
            }
            finally
            {
                System.Environment.CurrentDirectory = oldCurDir;
            }
            return retVal;
        }

        /// <summary>
        /// Derives the device file from a file's parent folder: C:\Proj\Dev1\code.src becomes
        /// C:\Proj\Dev1\Dev1.saia5pc.
        /// </summary>
        public static string GetDevicePath(string fileName)
        {
            var paths = Misc.SplitFileName(fileName);
            // Root, one folder and the file are all needed; C:\code.src splits into only two
            // entries and gives an empty result.
            if (paths.Count < 3)    //just in case ;-)
                return string.Empty;
            paths[paths.Count - 1] = paths[paths.Count - 2] + ".saia5pc";
            return Misc.MergeFileName(paths);
        }

        /// <summary>
        /// Asks the running SpmWClass window for its current device path. The reply is a global
        /// atom; its text is read into a 1024-character buffer and the atom is deleted here, so
        /// each reply is consumed once.
        /// </summary>
        public static string GetDevicePath()
        {
            IntPtr hwnd = ApiUser32.FindWindow(SpmWClass, null);
            if (hwnd == IntPtr.Zero)
                return string.Empty;

            // Only the low 16 bits of the reply are kept as the atom number, and 0 is treated as
            // no path.
            UInt16 atom = (UInt16)(int)ApiUser32.SendMessage(hwnd, msgGetDevicePath, UIntPtr.Zero, UIntPtr.Zero);
            if (atom == 0)
                return string.Empty;

            StringBuilder devPath = new StringBuilder(1024);
            UInt32 res = ApiKernel32.GlobalGetAtomName(atom, devPath, 1024);
            ApiKernel32.GlobalDeleteAtom(atom);
            return (res == 0) ? string.Empty : devPath.ToString();
        }

        /// <summary>
        /// Asks the SpmWClass window whether fileName belongs to the device derived from its
        /// folder; false when the window or a device path is missing.
        /// </summary>
        public static bool IsFilePartOfDevice(string fileName)
        {
            IntPtr hwnd = ApiUser32.FindWindow(SpmWClass, null);
            if (hwnd == IntPtr.Zero)
                return false;

            var devpath = GetDevicePath(fileName);
            if (devpath == string.Empty)
                return false;

            // Both atoms must exist until SendMessage returns, because the receiver reads their
            // text during the call.
            UInt16 fileAtom = ApiKernel32.GlobalAddAtom(fileName);
            UInt16 devAtom = ApiKernel32.GlobalAddAtom(devpath);

            // wParam holds the file atom, and lParam carries the device atom in its high word with
            // a zero low word. Example: device atom 0xC012 gives lParam 0xC0120000.
            IntPtr lres = ApiUser32.SendMessage(hwnd,
                msgFilePartOfDevice,
                (UIntPtr)fileAtom,
                (UIntPtr)((UInt32)devAtom << 16));

            ApiKernel32.GlobalDeleteAtom(fileAtom);
            ApiKernel32.GlobalDeleteAtom(devAtom);

            return lres != IntPtr.Zero;
        }

        /// <summary>
        /// Adds path to its device through the SpmWClass window; flags in wParam select how, and a
        /// non-zero reply counts as success.
        /// </summary>
        public static bool AddFile(string path, bool bLink, bool bSymbol)
        {
            IntPtr hwnd = ApiUser32.FindWindow(SpmWClass, null);
            if (hwnd == IntPtr.Zero)
                return false;

            var devpath = GetDevicePath(path);
            if (devpath == string.Empty)
                return false;

            // bLink true gives 0 and false gives 0x02, and bSymbol adds 0x04, so the four cases
            // send 0, 2, 4 or 6.
            int how = (bLink) ? 0 : 0x02;
            if (bSymbol)
                how |= 0x04;

            UInt16 devAtom = ApiKernel32.GlobalAddAtom(devpath);
            UInt16 fileAtom = ApiKernel32.GlobalAddAtom(path);
            // Unlike IsFilePartOfDevice, the device atom goes in the low word and the file atom in
            // the high word: device 0xC012 with file 0xC034 gives 0xC034C012.
            UInt32 lparam = (UInt32)devAtom | ((UInt32)fileAtom << 16);

            IntPtr lres = ApiUser32.SendMessage(hwnd, msgAddOrDeleteFile, (UIntPtr)(uint)how, (UIntPtr)lparam);
            ApiKernel32.GlobalDeleteAtom(devAtom);
            ApiKernel32.GlobalDeleteAtom(fileAtom);

            return lres != IntPtr.Zero;
        }

        /// <summary>
        /// Removes path from its device through the same message and lParam layout as AddFile.
        /// </summary>
        public static bool DelFile(string path)
        {
            IntPtr hwnd = ApiUser32.FindWindow(SpmWClass, null);
            if (hwnd == IntPtr.Zero)
                return false;

            var devpath = GetDevicePath(path);
            if (devpath == string.Empty)
                return false;

            UInt16 devAtom = ApiKernel32.GlobalAddAtom(devpath);
            UInt16 fileAtom = ApiKernel32.GlobalAddAtom(path);
            UInt32 lparam = (UInt32)devAtom | ((UInt32)fileAtom << 16);

            // wParam 3 is odd, so it never collides with the even flag values 0, 2, 4 and 6 that
            // AddFile sends.
            IntPtr lres = ApiUser32.SendMessage(hwnd, msgAddOrDeleteFile, (UIntPtr)3u, (UIntPtr)lparam);
            ApiKernel32.GlobalDeleteAtom(devAtom);
            ApiKernel32.GlobalDeleteAtom(fileAtom);

            return lres != IntPtr.Zero;
        }
    }
}
