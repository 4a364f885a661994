/*
 * UI helpers: an optional recursive switch of buttons and group boxes to system-drawn style, and a
 * sizing rule for resizable dialogs. The decimal separator is read once, from the culture current
 * at type initialisation.
 */
using log4net;
using System;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace GalraRo
{
    class SystemTools
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string decimalSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        public static bool DoFlat = false;

        /// <summary>
        /// Does nothing unless DoFlat is true; otherwise it walks the whole control tree, including
        /// the children of controls it changed.
        /// </summary>
        public static void ToFlatStyle(Control.ControlCollection coll)
        {
            if (!DoFlat)
                return;

            foreach (Control ctrl in coll)
            {
                if (ctrl is ButtonBase)
                    (ctrl as ButtonBase).FlatStyle = FlatStyle.System;
                else
                    if (ctrl is GroupBox)
                    (ctrl as GroupBox).FlatStyle = FlatStyle.System;

                ToFlatStyle(ctrl.Controls);
            }
        }

        public static void ResizeDialogToDPI(Form Dlg)
        {
            if (Dlg.FormBorderStyle != FormBorderStyle.Sizable && Dlg.FormBorderStyle != FormBorderStyle.SizableToolWindow)
                return;

            try
            {
                // Size 0,0 removes the upper limit and the current size becomes the minimum, so
                // the dialog can grow but not shrink below it.
                Dlg.MaximumSize = new Size(0, 0);
                Dlg.MinimumSize = Dlg.Size;
            }
            catch (Exception x)
            {
                log.Error("ResizeDialogToDPI() failed", x);
            }
        }
    }
}
