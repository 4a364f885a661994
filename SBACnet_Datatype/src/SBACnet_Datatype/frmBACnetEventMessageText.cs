/*
 * Edits three event message texts, one each for the transitions to off-normal, fault and normal,
 * held in sProperty as a bracketed sequence of three quoted strings. On Load, ScanPropertyString
 * splits the incoming sProperty into the three boxes; on OK, BuildPropertyString checks each box's
 * percent codes and rebuilds sProperty, and the dialog stays open if a check fails. The insert
 * buttons splice their Tag token into the box that last had focus and save that box's previous
 * text, so Ctrl+Z can restore it until the next plain key press in a box.
 */
using SBACnet_Datatype.Strings;
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace SBACnet_Datatype
{
    public class frmBACnetEventMessageText : DatatypeBaseForm
    {
        #region Private Member
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Snapshot of one box's text taken just before an insert-button edit; toUndo marks the
        /// snapshot as pending.
        /// </summary>
        struct UndoHelp
        {
            public Boolean toUndo;
            public TextBox box;
            public String text;
        }
        private UndoHelp lastButAction;
        #endregion

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.TextBox tb2OffNormal;
        private System.Windows.Forms.TextBox tb2Fault;
        private System.Windows.Forms.TextBox tb2Normal;
        private System.Windows.Forms.Label txt2OffNormal;
        private System.Windows.Forms.Label txt2Fault;
        private System.Windows.Forms.Label txt2Normal;
        private System.Windows.Forms.Button btDescription;
        private System.Windows.Forms.GroupBox gbInsert;
        private System.Windows.Forms.Button btName;
        private System.Windows.Forms.Button btPresent;
        private System.Windows.Forms.Button btPercent;        
        /// <summary>
        /// Set by tb_Enter and stays null until a box is entered; while it is null the insert
        /// buttons do nothing.
        /// </summary>
        private System.Windows.Forms.TextBox activeBox = null;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Null, empty or "---" input becomes "" and leaves the boxes blank. The boxes are filled
        /// only when ScanSequence yields exactly three parts, in the order off-normal, fault,
        /// normal. Any other count leaves them unchanged, and the method still returns true.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            sProperty = DeleteOuterBrackets(sProperty);
            if (String.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            String[] str = ScanSequence(sProperty);
            if (str != null && str.Length == 3)
            {
                // Trim strips quotes only at the ends, so quotes inside a message are kept.
                char[] trimChar = new [] { '\"' };
                tb2OffNormal.Text = str[0].Trim(trimChar);
                tb2Fault.Text = str[1].Trim(trimChar);
                tb2Normal.Text = str[2].Trim(trimChar);
            }
            return true;
        }

        /// <summary>
        /// Boxes holding a, b%% and c give ("a","b%%","c"). Checking stops at the first box that
        /// fails, and sProperty then holds only the parts before it plus ")", for example ("a",)
        /// when the fault box fails.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;
            sProperty = "(";

            bool ok = false;
            ok = CheckString(tb2OffNormal.Text);
            if (ok)
            {
                sProperty += "\"";
                sProperty += tb2OffNormal.Text;
                sProperty += "\",";
                ok = CheckString(tb2Fault.Text);
            }
            if (ok)
            {
                sProperty += "\"";
                sProperty += tb2Fault.Text;
                sProperty += "\",";
                ok = CheckString(tb2Normal.Text);
            }
            if (ok)
            {
                sProperty += "\"";
                sProperty += tb2Normal.Text;
                sProperty += "\"";
            }
            sProperty += ")";
            return ok;
        }

        /// <summary>
        /// A '%' passes only as half of a "%%" pair or when followed by D, N or V. Traces: "50%%"
        /// passes, "%N" passes, "50%" fails, and "%%%" fails at the middle '%' because it has '%'
        /// on both sides. On the first failure the whole string is shown in the error box and false
        /// is returned.
        /// </summary>
        private Boolean CheckString(String p)
        {
            for (int i = 0; i < p.Length; i++)
            {
                Char ch = p[i];
                Char prev = (i > 0) ? p[i - 1] : '\0';
                Char next = (i < p.Length - 1) ? p[i + 1] : '\0';

                if (ch == '%')
                {
                    if (((prev != '%') || (next == '%')) && ((next != '%') || (prev == '%')) && !((next == 'D') || (next == 'N') || (next == 'V')))
                    {
                        MessageBox.Show(this, String.Format(DtStrings.EVTMESSAGE_ERR, p), DtStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Boxes and the undo snapshot start empty; Load then fills the boxes from sProperty.
        /// </summary>
        public frmBACnetEventMessageText()
        {
            InitializeComponent();
            ToFlatStyle(Controls);
            tb2OffNormal.Text = "";
            tb2Fault.Text = "";
            tb2Normal.Text = "";
            ClearLastAction();
        }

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

        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.tb2OffNormal = new System.Windows.Forms.TextBox();
            this.tb2Fault = new System.Windows.Forms.TextBox();
            this.tb2Normal = new System.Windows.Forms.TextBox();
            this.txt2OffNormal = new System.Windows.Forms.Label();
            this.txt2Fault = new System.Windows.Forms.Label();
            this.txt2Normal = new System.Windows.Forms.Label();
            this.btDescription = new System.Windows.Forms.Button();
            this.gbInsert = new System.Windows.Forms.GroupBox();
            this.btPercent = new System.Windows.Forms.Button();
            this.btPresent = new System.Windows.Forms.Button();
            this.btName = new System.Windows.Forms.Button();
            this.gbInsert.SuspendLayout();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(312, 176);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 5;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(232, 176);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 160);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(376, 4);
            this.pa_Seperator_001.TabIndex = 9;
            // 
            // tb2OffNormal
            // 
            this.tb2OffNormal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb2OffNormal.Location = new System.Drawing.Point(144, 8);
            this.tb2OffNormal.Name = "tb2OffNormal";
            this.tb2OffNormal.Size = new System.Drawing.Size(240, 20);
            this.tb2OffNormal.TabIndex = 0;
            this.tb2OffNormal.Text = "";
            this.tb2OffNormal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            this.tb2OffNormal.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // tb2Fault
            // 
            this.tb2Fault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb2Fault.Location = new System.Drawing.Point(144, 40);
            this.tb2Fault.Name = "tb2Fault";
            this.tb2Fault.Size = new System.Drawing.Size(240, 20);
            this.tb2Fault.TabIndex = 1;
            this.tb2Fault.Text = "";
            this.tb2Fault.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            this.tb2Fault.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // tb2Normal
            // 
            this.tb2Normal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb2Normal.Location = new System.Drawing.Point(144, 72);
            this.tb2Normal.Name = "tb2Normal";
            this.tb2Normal.Size = new System.Drawing.Size(240, 20);
            this.tb2Normal.TabIndex = 2;
            this.tb2Normal.Text = "";
            this.tb2Normal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            this.tb2Normal.Enter += new System.EventHandler(this.tb_Enter);
            // 
            // txt2OffNormal
            // 
            this.txt2OffNormal.Location = new System.Drawing.Point(8, 8);
            this.txt2OffNormal.Name = "txt2OffNormal";
            this.txt2OffNormal.TabIndex = 6;
            this.txt2OffNormal.Text = "To Off-Normal:";
            this.txt2OffNormal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt2Fault
            // 
            this.txt2Fault.Location = new System.Drawing.Point(8, 40);
            this.txt2Fault.Name = "txt2Fault";
            this.txt2Fault.TabIndex = 7;
            this.txt2Fault.Text = "To Fault:";
            this.txt2Fault.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt2Normal
            // 
            this.txt2Normal.Location = new System.Drawing.Point(8, 72);
            this.txt2Normal.Name = "txt2Normal";
            this.txt2Normal.TabIndex = 8;
            this.txt2Normal.Text = "To Normal:";
            this.txt2Normal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btDescription
            // 
            this.btDescription.Location = new System.Drawing.Point(16, 16);
            this.btDescription.Name = "btDescription";
            this.btDescription.TabIndex = 0;
            this.btDescription.Tag = "%D";
            this.btDescription.Text = "Description";
            this.btDescription.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // gbInsert
            // 
            this.gbInsert.Controls.Add(this.btPercent);
            this.gbInsert.Controls.Add(this.btPresent);
            this.gbInsert.Controls.Add(this.btName);
            this.gbInsert.Controls.Add(this.btDescription);
            this.gbInsert.Location = new System.Drawing.Point(8, 104);
            this.gbInsert.Name = "gbInsert";
            this.gbInsert.Size = new System.Drawing.Size(376, 48);
            this.gbInsert.TabIndex = 3;
            this.gbInsert.TabStop = false;
            this.gbInsert.Text = "Insert Variable";
            // 
            // btPercent
            // 
            this.btPercent.Location = new System.Drawing.Point(294, 16);
            this.btPercent.Name = "btPercent";
            this.btPercent.Size = new System.Drawing.Size(66, 23);
            this.btPercent.TabIndex = 3;
            this.btPercent.Tag = "%%";
            this.btPercent.Text = "%";
            this.btPercent.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // btPresent
            // 
            this.btPresent.Location = new System.Drawing.Point(197, 16);
            this.btPresent.Name = "btPresent";
            this.btPresent.Size = new System.Drawing.Size(88, 23);
            this.btPresent.TabIndex = 2;
            this.btPresent.Tag = "%V";
            this.btPresent.Text = "Present-Value";
            this.btPresent.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // btName
            // 
            this.btName.Location = new System.Drawing.Point(100, 16);
            this.btName.Name = "btName";
            this.btName.Size = new System.Drawing.Size(88, 23);
            this.btName.TabIndex = 1;
            this.btName.Tag = "%N";
            this.btName.Text = "Object-Name";
            this.btName.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // frmBACnetEventMessageText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(394, 207);
            this.Controls.Add(this.gbInsert);
            this.Controls.Add(this.txt2Normal);
            this.Controls.Add(this.txt2Fault);
            this.Controls.Add(this.txt2OffNormal);
            this.Controls.Add(this.tb2Normal);
            this.Controls.Add(this.tb2Fault);
            this.Controls.Add(this.tb2OffNormal);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetEventMessageText";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EventMessageText";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmBACnetEventMessageText_KeyDown);
            this.Load += new System.EventHandler(this.frmBACnetEventMessageText_Load);
            this.gbInsert.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A parse exception is only logged, so the dialog still opens with whatever boxes were
        /// already filled.
        /// </summary>
        private void frmBACnetEventMessageText_Load(object sender, System.EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                ScanPropertyString();
            }
            catch (Exception exception)
            {
                log.Error("frmBACnetEventMessageText_Load", exception);
            }
        }

        /// <summary>
        /// DialogResult.None keeps the form open so the user can correct the text that failed the
        /// check.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            if (BuildPropertyString())
            {
                DialogResult = DialogResult.OK;
            }
            else DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Replaces the selection with the button's Tag token and puts the caret after it. Example:
        /// in "abcd", with selection start 2 and length 1, pressing %N gives "ab%Nd" and the caret
        /// moves to 4.
        /// </summary>
        private void btInsert_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is Button)
            {
                Button button = sender as Button;
                if (activeBox != null)
                {
                    // The snapshot is taken before the edit, so undo also brings back any replaced
                    // selection.
                    SetLastAction(activeBox);

                    int start = activeBox.SelectionStart;
                    int length = activeBox.SelectionLength;
                    String text = activeBox.Text;
                    if (length > 0)
                    {
                        text = text.Remove(start, length);
                    }

                    activeBox.Text = text.Insert(start, button.Tag.ToString());
                    int diff = button.Tag.ToString().Length;
                    activeBox.SelectionStart = start + diff;
                    activeBox.SelectionLength = 0;
                    activeBox.Focus();
                }
            }
        }
        
        private void SetLastAction(TextBox box)
        {
            lastButAction.toUndo = true;
            lastButAction.box = box;
            lastButAction.text = box.Text;
        }

        private void UndoLastAction()
        {
            if (lastButAction.toUndo && lastButAction.box != null)
            {
                lastButAction.box.Text = lastButAction.text;
                ClearLastAction();
            }
        }

        private void ClearLastAction()
        {
            lastButAction.toUndo = false;
            lastButAction.box = null;
            lastButAction.text = "";
        }

        private void tb_Enter(object sender, System.EventArgs e)
        {
            if (sender != null && sender is TextBox) activeBox = sender as TextBox;
        }

        /// <summary>
        /// A pending insert snapshot is reverted first. Otherwise the box's own undo runs, and
        /// ClearUndo then stops a second Ctrl+Z from reapplying the change.
        /// </summary>
        private void frmBACnetEventMessageText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Z)
            {
                // Undo last insertion-operation
                if (lastButAction.toUndo)
                {
                    UndoLastAction();
                }
                // Undo last text-editing
                else if (activeBox.CanUndo)
                {
                    activeBox.Undo();
                    activeBox.ClearUndo();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// A key press without Control, while a snapshot is pending, discards that snapshot. This
        /// keeps a later Ctrl+Z from overwriting typed text with the older text. The key event is
        /// also marked handled.
        /// </summary>
        private void tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control && e.KeyCode != Keys.Shift && lastButAction.toUndo)
            {
                ClearLastAction();
                e.Handled = true;
            }
        }
    }
}
