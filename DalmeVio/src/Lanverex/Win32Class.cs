/*
 * Declares P/Invoke bindings to user32 and kernel32. They cover finding top-level windows,
 * enabling them and reading their text, and sending or posting messages to them, including
 * WM_COPYDATA payloads and registered message ids. They also cover global atoms and reading values
 * from INI-style profile files.
 */
namespace DalmeVio.Lanverex
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The sequential ANSI layout mirrors the native COPYDATASTRUCT carried in the lParam of
    /// WM_COPYDATA. lpData is marshalled as a pointer to a null-terminated ANSI string, and cbData
    /// gives the receiver the number of bytes to read from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct COPYDATASTRUCT
    {
        public uint dwData;
        public uint cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }

    static class Win32Class
    {
        [DllImport("user32.dll")]
        public static extern bool IsWindowEnabled(UIntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool EnableWindow(UIntPtr hWnd, 
            bool bEnabled);
        [DllImport("user32.dll")]
        public static extern int GetWindowText(UIntPtr hWnd, 
            [Out] StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll")]
        public static extern UIntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// SendMessageCLOSE, SendMessageCOPYDATA and SendMessage all bind to the same native
        /// SendMessage. They differ only in how lParam and the result are typed, so the copy-data
        /// variant can pass the struct by reference.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessageCLOSE(UIntPtr hWnd, uint iMsg, UIntPtr wParam, UIntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessageCOPYDATA(UIntPtr hWnd, uint iMsg, UIntPtr wParam, ref COPYDATASTRUCT cd);

        [DllImport("user32.dll")]
        public static extern UIntPtr SendMessage(UIntPtr hWnd, uint uiMsg, UIntPtr wParam, UIntPtr lParam);

        [DllImport("user32.dll")]
        public static extern UIntPtr PostMessage(UIntPtr hWnd, uint uiMsg, UIntPtr wParam, UIntPtr lParam);

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, so
        /// cooperating windows can agree on a private message number.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint RegisterWindowMessage(string sMessage);
        [DllImport("user32.dll")]
        public static extern bool ReplyMessage(UIntPtr lResult);
        [DllImport("kernel32.dll")]
        public static extern int GlobalSize(UIntPtr hmem);
        [DllImport("kernel32.dll")]
        public static extern uint GlobalGetAtomName(ushort nAtom, [Out] StringBuilder lpBuffer, int nSize);
        /// <summary>
        /// Global atoms map a string to a system-wide 16-bit number. GlobalAddAtom creates the
        /// atom, GlobalGetAtomName reads the string back, and GlobalDeleteAtom releases it.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern ushort GlobalAddAtom(string lpString);
        [DllImport("kernel32.dll")]
        public static extern ushort GlobalDeleteAtom(ushort nAtom);
        [DllImport("user32.dll")]
        public static extern bool InSendMessage();
        /// <summary>
        /// This is bound to the ANSI entry point, so every string argument is marshalled as LPStr.
        /// The value is written into lpReturnedString, which needs capacity for nSize characters.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringA")]
        public static extern uint GetPrivateProfileString([In, MarshalAs(UnmanagedType.LPStr)] string
     lpAppName, [In, MarshalAs(UnmanagedType.LPStr)] string lpKeyName,
     [In, MarshalAs(UnmanagedType.LPStr)] string lpDefault, [Out, MarshalAs(UnmanagedType.LPStr)]
     StringBuilder lpReturnedString, uint nSize, [In, MarshalAs(UnmanagedType.LPStr)] string
     lpFileName);

    }



}
