/*
 * Sends one fake key press and release to the default X display, the one named by DISPLAY, through
 * the XTest extension.
 */
using System;
using System.Runtime.InteropServices;

namespace Tests
{
    /// <summary>
    /// Presses keys on the X display (Xvfb) through the XTest extension.
    /// </summary>
    internal static class XDisplay
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);

        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, UIntPtr delay);

        public static void PressEnter()
        {
            IntPtr display = XOpenDisplay(null);
            // Without a reachable display the call returns quietly instead of throwing.
            if (display == IntPtr.Zero)
            {
                return;
            }
            // XTest takes keycodes, so the keysym is first looked up in the display's current key
            // map.
            uint keycode = XKeysymToKeycode(display, (UIntPtr)0xff0d);
            XTestFakeKeyEvent(display, keycode, true, UIntPtr.Zero);
            // The press is followed by its release so that no key is left held down.
            XTestFakeKeyEvent(display, keycode, false, UIntPtr.Zero);
            // The flush sends the queued fake events to the server before the connection is
            // closed.
            XFlush(display);
            XCloseDisplay(display);
        }
    }
}
