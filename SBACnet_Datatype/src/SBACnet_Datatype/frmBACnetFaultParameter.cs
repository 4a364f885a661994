/*
 * Parses a fault-parameter property string into a fault-type combo and one of two group boxes,
 * then writes it back out when OK is pressed. The constructor builds the three regexes, and Load
 * fills both combos from BACnetFaultTypes.FaultTypes and BACnetPropertyStates.states before it
 * calls ScanPropertyString, so the scan can select items. The scan strips whitespace, matches
 * pattern1 for the type digit and body, and for type 4 runs pattern2 on the body.
 * BuildPropertyString reads the selected fault-type item and writes "([type](body))", while the
 * combo's change handler keeps only the matching group visible.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Dialog that edits a fault parameter of type none [0], change of state [4] or status flags
    /// [5].
    /// </summary>
    public class frmBACnetFaultParameter : DatatypeBaseForm
    {
        /// <summary>
        /// Used only by the Load handler's catch block.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Label txtFaultType;
        private System.Windows.Forms.ComboBox cbbFaultType;
        private System.Windows.Forms.TextBox tbPropStates;
        private System.Windows.Forms.Label txtFaultStateType;
        private System.Windows.Forms.GroupBox grpStatusFlag;
        private System.Windows.Forms.Label txtFaultFlagPropRef;
        private System.Windows.Forms.TextBox tbFaultFlagPropRef;
        private System.Windows.Forms.Button buFaultFlagPropRef;
        private System.Windows.Forms.Label txtFaultStateValues;
        private System.Windows.Forms.ComboBox cbbStateType;
        private System.Windows.Forms.GroupBox grpState;
        private System.ComponentModel.Container components = null;

        public frmBACnetFaultParameter()
        {
            InitializeComponent();
            ToFlatStyle(Controls);
            // pattern1 captures the fault type digit and an optional parenthesised body, e.g.
            // "[4](3,(1,2))" gives "4" and "(3,(1,2))". pattern2 captures the state type and each
            // value of the list.
            pattern1 = new Regex(@"\[([045])\](\(.*\)?)?", RegexOptions.IgnoreCase);
            pattern2 = new Regex(@"(\d+),\((?:(\d+),?)*\)");
            // Created after InitializeComponent but before Load, which calls the scan that uses
            // these regexes.
            clean = new Regex(@"\s+");
        }

        #region DatatypeBaseForm Member

        protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            // All whitespace is stripped before matching, so the patterns never have to allow for
            // spaces.
            sProperty = clean.Replace(sProperty, String.Empty);
            // The second empty check catches a string that only becomes empty after whitespace and
            // brackets are removed.
            sProperty = DeleteUnusedBrackets(sProperty);
            if (String.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            // pattern1 is not anchored, so Match finds the first "[0]", "[4]" or "[5]" anywhere in
            // the string. Any other digit in brackets fails the match.
            Match match1 = pattern1.Match(sProperty);

            if (!match1.Success)
            {
                return false; //not a valid formatted string
            }

            // Combo indices 0, 1 and 2 assume FaultTypes lists the types in the order none, change
            // of state, status flags.
            switch (match1.Groups[1].Value)
            {
                case "0":
                    cbbFaultType.SelectedIndex = 0;
                    break;

                case "4":
                    cbbFaultType.SelectedIndex = 1;
                    string statesGroup = DeleteUnusedBrackets(match1.Groups[2].Value);
                    // pattern2 is not anchored either. For "(3,(1,2))" it matches "3,(1,2)", and
                    // the optional comma lets the last value stand without one. "3,()" also
                    // matches, with no value captures.
                    var match2 = pattern2.Match(statesGroup);
                    if (!match2.Success)
                    {
                        return false; //not a valid formated string
                    }
                    // The parse only ever sees digits, because group 1 of pattern2 is \d+.
                    uint type = uint.Parse(match2.Groups[1].Value);
                    // A number too large for uint makes Parse throw; the Load handler logs it and
                    // leaves the dialog open with its defaults.
                    ObjectPropertyType state = GetStateTypeItem((int)type);
                    // An unknown state type makes the scan fail, so the load handler closes the
                    // dialog.
                    if (state == null)
                    {
                        return false;
                    }
                    // BuildPropertyString maps this name back to a number with GetStateTypeValue.
                    cbbStateType.Text = state.name;
                    // Each repetition of group 2 is a separate capture, so the values are rejoined
                    // with commas, e.g. "1,2".
                    var spx = from Capture x in match2.Groups[2].Captures select x.Value;
                    tbPropStates.Text = string.Join(",", spx);
                    break;

                case "5":
                    cbbFaultType.SelectedIndex = 2;
                    // The greedy .* in pattern1 runs to the end of the string, so group 2 holds
                    // everything from the first "(" after the bracket onward. For example,
                    // "[5](x)" gives "(x)".
                    tbFaultFlagPropRef.Text = match1.Groups[2].Value;
                    break;
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;
            StringBuilder sb = new StringBuilder();
            sb.Append("(");

            // Load selects index 0 first, so SelectedItem is set before OK can be clicked.
            ObjectPropertyType item = (ObjectPropertyType)cbbFaultType.SelectedItem;
            // Writes the type number in brackets, e.g. "[5]", to match the form read back by
            // pattern1.
            sb.AppendFormat("[{0}]", item.type);

            // A type other than 0, 4 or 5 gets no body, giving "([n])".
            switch (item.type)
            {
                case 0: //FAULT_NONE
                    sb.Append("()");
                    break;
                case 4: //FAULT_CHANGE_OF_STATE
                    // An unknown state type name is written as -1.
                    sb.AppendFormat("({0},({1}))", GetStateTypeValue(cbbStateType.Text), DeleteUnusedBrackets(tbPropStates.Text));
                    break;
                case 5: //FAULT_STATUS_FLAGS
                    sb.AppendFormat("({0})", DeleteUnusedBrackets(tbFaultFlagPropRef.Text));
                    break;
            }
            // The whole result gets one more pair of parentheses, e.g. "([0]())".
            sb.Append(")");
            sProperty = sb.ToString();
            // Always reports success; the texts are written as entered, without checking.
            return true;
        }

        #endregion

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
            this.cbbFaultType = new System.Windows.Forms.ComboBox();
            this.txtFaultType = new System.Windows.Forms.Label();
            this.txtFaultStateValues = new System.Windows.Forms.Label();
            this.tbPropStates = new System.Windows.Forms.TextBox();
            this.txtFaultStateType = new System.Windows.Forms.Label();
            this.grpState = new System.Windows.Forms.GroupBox();
            this.cbbStateType = new System.Windows.Forms.ComboBox();
            this.grpStatusFlag = new System.Windows.Forms.GroupBox();
            this.buFaultFlagPropRef = new System.Windows.Forms.Button();
            this.tbFaultFlagPropRef = new System.Windows.Forms.TextBox();
            this.txtFaultFlagPropRef = new System.Windows.Forms.Label();
            this.grpState.SuspendLayout();
            this.grpStatusFlag.SuspendLayout();
            this.SuspendLayout();

            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(296, 256);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";

            this.bu_OK.Location = new System.Drawing.Point(216, 256);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);

            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 240);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(376, 4);
            this.pa_Seperator_001.TabIndex = 24;

            this.cbbFaultType.Location = new System.Drawing.Point(144, 9);
            this.cbbFaultType.Name = "cbbFaultType";
            this.cbbFaultType.Size = new System.Drawing.Size(192, 21);
            this.cbbFaultType.TabIndex = 25;
            this.cbbFaultType.Text = "none";
            this.cbbFaultType.SelectedIndexChanged += new System.EventHandler(this.cbbEventType_SelectedIndexChanged);

            this.txtFaultType.Location = new System.Drawing.Point(24, 8);
            this.txtFaultType.Name = "txtFaultType";
            this.txtFaultType.Size = new System.Drawing.Size(100, 23);
            this.txtFaultType.TabIndex = 26;
            this.txtFaultType.Text = "Fault Type:";
            this.txtFaultType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;


            this.txtFaultStateValues.Location = new System.Drawing.Point(8, 64);
            this.txtFaultStateValues.Name = "txtFaultStateValues";
            this.txtFaultStateValues.Size = new System.Drawing.Size(100, 23);
            this.txtFaultStateValues.TabIndex = 35;
            this.txtFaultStateValues.Text = "List of Values:";
            this.txtFaultStateValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.tbPropStates.Location = new System.Drawing.Point(136, 65);
            this.tbPropStates.Name = "tbPropStates";
            this.tbPropStates.Size = new System.Drawing.Size(189, 20);
            this.tbPropStates.TabIndex = 36;

            this.txtFaultStateType.Location = new System.Drawing.Point(8, 32);
            this.txtFaultStateType.Name = "txtFaultStateType";
            this.txtFaultStateType.Size = new System.Drawing.Size(100, 23);
            this.txtFaultStateType.TabIndex = 35;
            this.txtFaultStateType.Text = "State Type:";
            this.txtFaultStateType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.grpState.Controls.Add(this.cbbStateType);
            this.grpState.Controls.Add(this.txtFaultStateType);
            this.grpState.Controls.Add(this.txtFaultStateValues);
            this.grpState.Controls.Add(this.tbPropStates);
            this.grpState.Location = new System.Drawing.Point(27, 64);
            this.grpState.Name = "grpState";
            this.grpState.Size = new System.Drawing.Size(352, 112);
            this.grpState.TabIndex = 39;
            this.grpState.TabStop = false;
            this.grpState.Text = "Fault State";

            this.cbbStateType.Location = new System.Drawing.Point(133, 32);
            this.cbbStateType.Name = "cbbStateType";
            this.cbbStateType.Size = new System.Drawing.Size(192, 21);
            this.cbbStateType.TabIndex = 41;


            this.grpStatusFlag.Controls.Add(this.buFaultFlagPropRef);
            this.grpStatusFlag.Controls.Add(this.tbFaultFlagPropRef);
            this.grpStatusFlag.Controls.Add(this.txtFaultFlagPropRef);
            this.grpStatusFlag.Location = new System.Drawing.Point(27, 64);
            this.grpStatusFlag.Name = "grpStatusFlag";
            this.grpStatusFlag.Size = new System.Drawing.Size(352, 73);
            this.grpStatusFlag.TabIndex = 40;
            this.grpStatusFlag.TabStop = false;
            this.grpStatusFlag.Text = "Fault Status Flag";

            this.buFaultFlagPropRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buFaultFlagPropRef.Location = new System.Drawing.Point(312, 27);
            this.buFaultFlagPropRef.Name = "buFaultFlagPropRef";
            this.buFaultFlagPropRef.Size = new System.Drawing.Size(24, 20);
            this.buFaultFlagPropRef.TabIndex = 42;
            this.buFaultFlagPropRef.Text = "...";
            this.buFaultFlagPropRef.Click += new System.EventHandler(this.buComFPropRef_Click);

            this.tbFaultFlagPropRef.Location = new System.Drawing.Point(136, 27);
            this.tbFaultFlagPropRef.Name = "tbFaultFlagPropRef";
            this.tbFaultFlagPropRef.Size = new System.Drawing.Size(168, 20);
            this.tbFaultFlagPropRef.TabIndex = 41;

            this.txtFaultFlagPropRef.Location = new System.Drawing.Point(8, 21);
            this.txtFaultFlagPropRef.Name = "txtFaultFlagPropRef";
            this.txtFaultFlagPropRef.Size = new System.Drawing.Size(112, 32);
            this.txtFaultFlagPropRef.TabIndex = 40;
            this.txtFaultFlagPropRef.Text = "Status Flag Property Reference:";
            this.txtFaultFlagPropRef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(386, 295);
            this.Controls.Add(this.grpState);
            this.Controls.Add(this.txtFaultType);
            this.Controls.Add(this.cbbFaultType);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.grpStatusFlag);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetFaultParameter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetEventParameter";
            this.Load += new System.EventHandler(this.frmBACnetEventParameter_Load);
            this.grpState.ResumeLayout(false);
            this.grpState.PerformLayout();
            this.grpStatusFlag.ResumeLayout(false);
            this.grpStatusFlag.PerformLayout();
            this.ResumeLayout(false);

        }

        private void frmBACnetEventParameter_Load(object sender, System.EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            // Items go in list order. The indices 0 to 2 that the scan selects rely on that order.
            foreach (ObjectPropertyType pt in BACnetFaultTypes.FaultTypes)
            {
                cbbFaultType.Items.Add(pt);
            }
            foreach (ObjectPropertyType pt in BACnetPropertyStates.states)
            {
                cbbStateType.Items.Add(pt);
            }

            // Selecting an index here fires the change handler, which shows the matching group
            // before the scan runs.
            cbbFaultType.SelectedIndex = 0;
            cbbStateType.SelectedIndex = 0;
            try
            {
                // A true result may still leave the defaults in place, for example when the
                // property was empty.
                if (!ScanPropertyString())
                {
                    // A property that cannot be scanned is not edited. The dialog closes without
                    // an OK result.
                    MessageBox.Show("Error in expression, cannot edit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Calling Close during Load ends the dialog before the user sees it, without
                    // an OK result.
                    Close();
                }
            }
            catch (Exception exception)
            {
                log.Error("frmBACnetEventParameter_Load", exception);
            }
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The result of the build is ignored, so OK always closes the dialog with an OK
            // result.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        private void cbbEventType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Both groups share one location, so at most one may be visible at a time.
            grpState.Hide();
            grpStatusFlag.Hide();
            // Runs on every index change, including the one Load makes before scanning.
            ObjectPropertyType item = (ObjectPropertyType)cbbFaultType.SelectedItem;

            switch (item.type)
            {
                case 0: //FAULT_NONE
                    break;
                case 4: //FAULT_CHANGE_OF_STATE
                    grpState.Show();
                    break;
                case 5: //FAULT_STATUS_FLAGS
                    grpStatusFlag.Show();
                    break;
            }
        }

        private ObjectPropertyType GetFaultTypeItem(int type)
        {
            // Linear search that returns the first item with a matching type, or null if there is
            // none.
            foreach (ObjectPropertyType item in BACnetFaultTypes.FaultTypes)
            {
                if (item.type == type) return item;
            }
            return null;
        }

        private ObjectPropertyType GetStateTypeItem(int type)
        {
            return BACnetPropertyStates.GetState(type);
        }

        private int GetStateTypeValue(string name)
        {
            ObjectPropertyType item = BACnetPropertyStates.GetState(name);
            // -1 marks a name that no state entry carries.
            return item == null ? -1 : item.type;
        }

        private void buComFPropRef_Click(object sender, System.EventArgs e)
        {
            frmBACnetDevObjPropReference dlg = new frmBACnetDevObjPropReference();
            // The current reference is passed in so the sub-dialog opens prefilled; it is only
            // replaced when that dialog returns OK.
            dlg.SetPropertyString(tbFaultFlagPropRef.Text);
            // Cancelling the sub-dialog leaves the current reference unchanged.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                tbFaultFlagPropRef.Text = dlg.GetPropertyString();
            }
        }

        readonly Regex pattern1;
        readonly Regex pattern2;
        readonly Regex clean;
    }
}
