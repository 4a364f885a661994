/*
 * Presents a raw window handle as an IWin32Window so WinForms calls that take an owner window can
 * use it.
 */
using System;
using System.Windows.Forms;

namespace GalraRo
{
    class WindowWrapper : IWin32Window
    {
        private readonly IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
