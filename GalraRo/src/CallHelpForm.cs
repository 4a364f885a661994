using System.Linq;
using System.Windows.Forms;

namespace GalraRo
{
    /// <summary>
    /// Base of the configurator's dialogs: F1 opens the help file at the dialog's keyword.
    /// </summary>
    public class CallHelpForm : Form
    {
        /// <summary>
        /// Keyword of the help file index for this dialog (a PcdStrings.HELPKEY_* text); null opens
        /// the table of contents.
        /// </summary>
        public string sHelpKey;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                frmPCD3Main main = Application.OpenForms.OfType<frmPCD3Main>().FirstOrDefault();
                if (main != null)
                {
                    main.ShowHelp(sHelpKey);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
