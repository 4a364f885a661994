/*
 * Dialog that edits a list of bit string values by handing the property text and a bit count to an
 * embedded ctrlEVPChangeBitstring. The owner sets BitCount before the form loads. On load, the
 * form copies BitCount and the text into the control, and on OK it takes the control's text back
 * as the new property value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using log4net;
using log4net.Config;
using System.Reflection;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Zusammenfassung für frmEVPBitStringList.
    /// </summary>
    public class frmEVPBitStringList : DatatypeBaseForm
    {
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;

        private uint nBitCount;
        private ctrlEVPChangeBitstring ctrlBitstring;


        /// <summary>
        /// bitcount of the object-type 
        /// </summary>
        public uint BitCount
        {
            get { return nBitCount; }
            set { nBitCount = value; }
        }

        /// <summary>
        /// extracts the sProperty string into the elements of the dialog
        /// </summary>
        /// <returns>true, if successfull</returns>
        protected override bool ScanPropertyString()
        {

            // A null, empty or "---" value becomes an empty string, so the control is never given
            // null or that placeholder.
            if (string.IsNullOrEmpty(sProperty)   ||    sProperty == "---")
            {
                sProperty = "";
            }

            // The count is copied only here on load, so a BitCount set after the form has loaded
            // does not reach the control.
            ctrlBitstring.BitCount         = this.nBitCount;
            ctrlBitstring.PropertyString   = this.sProperty;

            return true;
        }

        /// <summary>
        /// builds the sProperty from the elements of the dialog
        /// </summary>
        /// <returns>true, if successful</returns>
        protected override bool BuildPropertyString()
        {
            // A null sProperty makes this return false and leaves the text as it was. After a
            // normal load, sProperty is at least an empty string.
            if (sProperty == null)
                return false;

            sProperty = ctrlBitstring.PropertyString;

            return true;
        }

        private System.ComponentModel.Container components = null;

        public frmEVPBitStringList()
        {
            //
            // Erforderlich für die Unterstützung des Windows Form-Designers.
            //
            InitializeComponent();

            ToFlatStyle(Controls);

            nBitCount = 0;             
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlBitstring = new SBACnet_Datatype.ctrlEVPChangeBitstring();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(423, 335);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(343, 335);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 319);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(495, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // ctrlBitstring
            // 
            this.ctrlBitstring.BitCount = ((uint)(0u));
            this.ctrlBitstring.Location = new System.Drawing.Point(0, 8);
            this.ctrlBitstring.Name = "ctrlBitstring";
            this.ctrlBitstring.PropertyString = "(),()";
            this.ctrlBitstring.Size = new System.Drawing.Size(496, 307);
            this.ctrlBitstring.TabIndex = 25;
            // 
            // frmEVPBitStringList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(511, 368);
            this.Controls.Add(this.ctrlBitstring);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEVPBitStringList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of Bitstring Values";
            this.Load += new System.EventHandler(this.frmEVPBitStringList_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Event-Handler

        private void frmEVPBitStringList_Load(object sender, System.EventArgs e)
        {
            // The buttons are wired here as well, so Enter runs bu_OK_Click and Escape closes the
            // form with Cancel.
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // If parsing throws, the error is logged and the form still opens instead of failing.
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmEVPBitStringList_Load", ex);
            }
        }


        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The text is built first and DialogResult is then set to OK, which closes the modal
            // form. The caller therefore reads the updated text once ShowDialog reports OK.
            BuildPropertyString();
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
