using System;
using System.Threading;
using log4net;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Tells the project manager (SPM) at a fixed interval that the compiler is still working, and
    /// takes its answer as the request to cancel. Without SPM it does nothing and never cancels.
    /// </summary>
    public class SpmProgressNotifier
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SpmProgressNotifier));

        private const string SpmWindowClass = "Saia52:SpmWClass";
        private const string ProgressMessage = "SPM_BUILD_PROGRESS";

        private readonly Timer timer;
        private volatile bool cancelled;

        /// <summary>
        /// Starts the notification every <paramref name="intervalMs"/> milliseconds unless
        /// <paramref name="noSpm"/>.
        /// </summary>
        public SpmProgressNotifier(int intervalMs, bool noSpm)
        {
            if (!noSpm)
            {
                timer = new Timer(Notify, null, intervalMs, intervalMs);
            }
        }

        /// <summary>
        /// True once SPM asked to cancel the build.
        /// </summary>
        public bool Cancelled
        {
            get { return cancelled; }
        }

        /// <summary>
        /// Ends the notification.
        /// </summary>
        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        private void Notify(object state)
        {
            UIntPtr spm = Win32Class.FindWindow(SpmWindowClass, null);
            if (spm == UIntPtr.Zero)
            {
                return;
            }
            uint message = Win32Class.RegisterWindowMessage(ProgressMessage);
            if (Win32Class.SendMessage(spm, message, UIntPtr.Zero, UIntPtr.Zero) != UIntPtr.Zero)
            {
                log.Info("Cancel requested by SPM");
                cancelled = true;
            }
        }
    }
}
