// Stand-in for the maker's ElveRo.PG5.DesktopDockingClient (saialib52.dll), which docks the
// suite's windows to one another through the suite's desktop manager. No such manager runs here:
// a subscribed window stays where it is and every window message takes its normal course.
using System;
using System.Windows.Forms;

namespace ElveRo.PG5
{
    public class DesktopDockingClient
    {
        /// <summary>
        /// The message id the docking manager would send to a subscribed window (registered range).
        /// </summary>
        public uint DesktopDockingMsg
        {
            get { return 0xC000; }
        }

        /// <summary>
        /// Without a manager there is no one to register <paramref name="owner"/> with.
        /// </summary>
        public void Subscribe(Form owner, string name)
        {
        }

        public void Unsubscribe()
        {
        }

        public void OnWindowPosChanging(IntPtr wParam, IntPtr lParam)
        {
        }

        public void OnWindowPosChanged(IntPtr wParam, IntPtr lParam)
        {
        }

        public void OnMoving(IntPtr wParam, IntPtr lParam)
        {
        }

        /// <summary>
        /// The hit-test result stays as the window computed it.
        /// </summary>
        public uint OnNcHitTest(uint hitTest)
        {
            return hitTest;
        }

        /// <summary>
        /// False: the system command keeps its default action.
        /// </summary>
        public bool OnSysCommand(IntPtr wParam, IntPtr lParam)
        {
            return false;
        }

        public void OnMsgFromManager(ref Message m)
        {
            m.Result = IntPtr.Zero;
        }
    }
}
