/*
 * Declares user32 P/Invoke entry points for finding windows, reading their titles and exchanging
 * messages with them, including messages registered by name.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalraRo
{
    /// <summary>
    /// The suppression concerns CA1812 for an internal class with no instances; every member here
    /// is a static declaration or a nested delegate type.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    class ApiUser32
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        public static extern int GetWindowText(IntPtr hWnd, [Out] StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(
            string lpClassName,
            string lpWindowName);

        /// <summary>
        /// SendMessage blocks until the target window's procedure returns, so a value the receiver
        /// produces, such as an atom, can be read from the result.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern System.IntPtr SendMessage(
            System.IntPtr hWnd,
            uint uiMsg,
            UIntPtr wParam,
            UIntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern IntPtr PostMessage(
            IntPtr hWnd,
            uint uiMsg,
            UIntPtr wParam,
            UIntPtr lParam);

        /// <summary>
        /// Every process that registers the same string gets the same message number, which lets
        /// two programs agree on a private message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
        public static extern UInt32 RegisterWindowMessage(string sMessage);

        [DllImport("user32.dll", EntryPoint = "ReplyMessage")]
        public static extern bool ReplyMessage(IntPtr lResult);

        [DllImport("user32.dll", EntryPoint = "InSendMessage")]
        public static extern bool InSendMessage();

        public delegate bool EnumWindowsDelegate(IntPtr hWnd, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public static extern bool EnumWindows(
            [MarshalAs(UnmanagedType.FunctionPtr)]ApiUser32.EnumWindowsDelegate lpEnumFunc,
            IntPtr lParam);
    }
}
