/*
 * Dialog that edits a trend log buffer location held in sProperty: either the word "SRAM" or a
 * path on a storage device. The constructor swaps the default device names for those from
 * getValueChoice("*", "FileSystem") when that call returns any. On load, ScanPropertyString splits
 * the current string into a device and a path. OK then runs BuildPropertyString, which joins them
 * again as "DEVICE:/path". The last entry of cbPathChoice works as a free-form choice whose text
 * box holds the whole string.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
    public partial class frmTrendlogBuffer : DatatypeBaseForm
    {
        Button bu_Cancel;
        Button bu_OK;
        Panel pa_Seperator_001;
        TextBox tbPath;
        RadioButton rbSRAM;
        RadioButton rbPath;
        ComboBox cbPath;
        /// <summary>
        /// Default device names. Whichever array is in use, its last element counts as the
        /// free-form entry.
        /// </summary>
        readonly String[] cbPathChoice = new String[] { "M1_FLASH", "M2_FLASH", "SL0FLASH", "SL1FLASH", "SL2FLASH", "SL3FLASH", "INTFLASH", "CUSTOM" };
        /// <summary>
        /// Leading slashes or backslashes are trimmed from the path part, so a built string has
        /// exactly one "/" after the colon.
        /// </summary>
        readonly char[] pathSep = new char[] { '/', '\\' };

        public frmTrendlogBuffer(DatatypeInterface.GetValueChoice getValueChoice)
        {
            InitializeComponent();
            ToFlatStyle(Controls);

            // Setting this raises rbSRAM_CheckedChanged, which disables the path controls before
            // the form loads.
            rbSRAM.Checked = true;

            String[] paths = getValueChoice("*", "FileSystem");
            if (paths.Length > 0)
            {
                cbPathChoice = new String[paths.Length];
                paths.CopyTo(cbPathChoice, 0);
            }
        }

        protected override bool ScanPropertyString()
        {
            // Empty or "---" is normalised to "" and leaves SRAM selected.
            if (String.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            sProperty = sProperty.Trim();
            if (String.Compare(sProperty, "SRAM") == 0)
            {
                rbSRAM.Checked = true;
            }
            else
            {
                rbPath.Checked = true;
                // Splitting at most twice keeps later colons in the path, so "M1_FLASH:/a:b" gives
                // "M1_FLASH" and "/a:b".
                String[] path = sProperty.Split(new char[] { ':' }, 2);
                if (path.Length == 2)
                {
                    // The free-form last entry is left out, so it can never be picked as a device
                    // prefix.
                    String[] choice = new String[cbPathChoice.Length - 1];
                    Array.Copy(cbPathChoice, 0, choice, 0, cbPathChoice.Length - 1);
                    foreach (String item in choice)
                    {
                        // Case-insensitive, so "m2_flash:\\log" selects M2_FLASH with "log" as the
                        // path.
                        if (String.Compare(item, path[0], true) == 0)
                        {
                            cbPath.Text = item;
                            tbPath.Text = path[1].TrimStart(pathSep);
                            return true;
                        }
                    }
                }
                // If no device prefix matches, the whole string goes in the text box under the
                // free-form choice.
                cbPath.Text = cbPathChoice[cbPathChoice.Length - 1];
                tbPath.Text = sProperty;
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;
            if (rbSRAM.Checked)
            {
                sProperty = "SRAM";
            }
            else
            {
                if (cbPath.Text == cbPathChoice[cbPathChoice.Length - 1])
                {
                    sProperty = tbPath.Text;
                }
                else
                {
                    // For example, SL0FLASH with "\\logs\\t1" gives "SL0FLASH:/logs\\t1", since
                    // only leading separators are trimmed.
                    sProperty = cbPath.Text + ":/" + tbPath.Text.TrimStart(pathSep);
                }
            }
            return true;
        }

        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void frmTrendlogBuffer_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;

            // Items are filled here, after the constructor may have replaced the array. The
            // free-form entry is preselected before scanning.
            cbPath.Items.AddRange(cbPathChoice);
            cbPath.Text = cbPathChoice[cbPathChoice.Length - 1];

            try
            {
                // A failing scan is only logged, and the dialog still opens.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmTrendlogBuffer_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            BuildPropertyString();
            // The return value of BuildPropertyString is ignored.
            DialogResult = DialogResult.OK;
        }

        private void rbSRAM_CheckedChanged(object sender, EventArgs e)
        {
            // rbPath has no handler of its own. Checking it unchecks SRAM, and this branch then
            // re-enables the path controls.
            if (rbSRAM.Checked)
            {
                tbPath.Enabled = cbPath.Enabled = false;
                tbPath.Text = "";
                cbPath.Text = "";
            }
            else
            {
                tbPath.Enabled = cbPath.Enabled = true;
            }
        }
    }
}
