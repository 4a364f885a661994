using System;
using System.Runtime.InteropServices;
using log4net;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Messages of the compiler for the suite's project manager (SPM): one line each; errors start
    /// with "Error:", warnings with "Warning:" (the callers count errors by that prefix). Without
    /// SPM (-i) or when no SPM window is found, the lines go to the console.
    /// </summary>
    public static class SpmReport
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SpmReport));

        /// <summary>
        /// Window class of the project manager that receives the message lines.
        /// </summary>
        private const string SpmWindowClass = "Saia52:SpmWClass";

        private const uint WM_COPYDATA = 0x004A;

        /// <summary>
        /// An error line naming file, object and property.
        /// </summary>
        public static string ErrorStr(string fileName, string objectName, string propertyName, string message)
        {
            return string.Format("Error: {0} {1} {2}: {3}", fileName, objectName, propertyName, message);
        }

        /// <summary>
        /// A warning line naming file, object and property.
        /// </summary>
        public static string WarningStr(string fileName, string objectName, string propertyName, string message)
        {
            return string.Format("Warning: {0} {1} {2}: {3}", fileName, objectName, propertyName, message);
        }

        /// <summary>
        /// Shows a message line in SPM (or on the console) and writes it to <paramref name="logger"/>
        /// when one is given.
        /// </summary>
        public static void DisplayFormattedMessage(string message, ILog logger)
        {
            if (logger != null)
            {
                if (message.StartsWith("Error:", StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.Error(message);
                }
                else if (message.StartsWith("Warning:", StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.Warn(message);
                }
                else
                {
                    logger.Info(message);
                }
            }
            Send(message);
        }

        /// <summary>
        /// Shows an information line.
        /// </summary>
        public static void Info(string message, ILog logger)
        {
            if (logger != null)
            {
                logger.Info(message);
            }
            Send(message);
        }

        private static void Send(string message)
        {
            UIntPtr spm = Program.bNoSpm ? UIntPtr.Zero : Win32Class.FindWindow(SpmWindowClass, null);
            if (spm == UIntPtr.Zero)
            {
                Console.WriteLine(message);
                return;
            }
            COPYDATASTRUCT data = new COPYDATASTRUCT();
            data.dwData = 0;
            data.cbData = (uint)(message.Length + 1);
            data.lpData = message;
            Win32Class.SendMessageCOPYDATA(spm, WM_COPYDATA, UIntPtr.Zero, ref data);
        }
    }
}
