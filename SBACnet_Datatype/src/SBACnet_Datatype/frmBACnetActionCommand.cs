/*
 * Edits a BACnet action command that is held as text in the inherited sProperty string. On Load,
 * the type combo is filled from the ValueType enum, and ScanPropertyString splits the string into
 * an optional device, an object/property reference, a tagged value, a priority, a post delay and
 * two T/F flags, then pushes each into its control. Choosing a property in ctrlProp or a type in
 * cbbType decides which value editor is shown and records it in activeControl, which the Null
 * checkbox then disables or enables. OK calls BuildPropertyString, which reads the controls back
 * into a parenthesised, comma-separated string in the same field order.
 */
using System;
using System.Windows.Forms;
using bacnet = SBACnet_Datatype;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Dialog form whose input and output is the inherited sProperty string; the scan and build
    /// methods must keep the same field order for the text to round-trip.
    /// </summary>
    public class frmBACnetActionCommand : DatatypeBaseForm
    {

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.ComboBox cbbType;
        private System.Windows.Forms.Label txtDevice;
        private System.Windows.Forms.GroupBox grpPropId;
        private System.Windows.Forms.GroupBox grpPropVal;
        private System.Windows.Forms.Label txtValType;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label txtValue;
        private System.Windows.Forms.Label txtPrio;
        private ExtendedComponents.ExtNumericUpDown nudPrio;
        private System.Windows.Forms.Label txtPost;
        private System.Windows.Forms.CheckBox cbQuit;
        private System.Windows.Forms.CheckBox cbWrite;
        private ExtendedComponents.ExtNumericUpDown nudDevice;
        /// <summary>
        /// Picks the object and property; its PropertyString holds the reference part of the
        /// command, and its PropertyChanged event drives the choice of value editor.
        /// </summary>
        private ctrlBACnetObjPropReference ctrlProp;
        private ExtendedComponents.ExtNumericUpDown nudPost;
        /// <summary>
        /// Shared numeric editor for Real, Unsigned and Signed values; each SetValue method resets
        /// its range and decimal places before use.
        /// </summary>
        private ExtendedComponents.ExtNumericUpDown nudValInt;
        private System.Windows.Forms.ComboBox cbbValue;
        /// <summary>
        /// The value editor currently shown (tbValue, nudValInt or cbbValue); it stays null until
        /// one of the SetValue methods has run, and cbToNull_CheckedChanged enables or disables it.
        /// </summary>
        private System.Windows.Forms.Control activeControl = null;
        private System.Windows.Forms.CheckBox cbToNull;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// True only inside cbToNull_OnHide, so resetting the checkbox there does not run the
        /// CheckedChanged logic.
        /// </summary>
        private bool bInit = false;

        public frmBACnetActionCommand() : base()
        {
            InitializeComponent();

            // Called after InitializeComponent because the controls only exist from then on.
            ToFlatStyle(this.Controls);

            // Attached in code rather than in the designer block; every property selection in
            // ctrlProp routes through ctrlProp_PropertyChanged to pick the value editor.
            ctrlProp.PropertyChanged += new PropertyEvent(ctrlProp_PropertyChanged);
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

        #region Windows Form Designer generated code
        /// <summary>
        /// The three value editors tbValue, nudValInt and cbbValue share the location 176,72 inside
        /// grpPropVal, so only one may be visible at a time; the SetValue methods hide the other
        /// two.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cbbType = new System.Windows.Forms.ComboBox();
            this.txtDevice = new System.Windows.Forms.Label();
            this.nudDevice = new ExtendedComponents.ExtNumericUpDown();
            this.grpPropId = new System.Windows.Forms.GroupBox();
            this.ctrlProp = new ctrlBACnetObjPropReference();
            this.grpPropVal = new System.Windows.Forms.GroupBox();
            this.cbToNull = new System.Windows.Forms.CheckBox();
            this.cbbValue = new System.Windows.Forms.ComboBox();
            this.txtValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.txtValType = new System.Windows.Forms.Label();
            this.nudValInt = new ExtendedComponents.ExtNumericUpDown();
            this.txtPrio = new System.Windows.Forms.Label();
            this.nudPrio = new ExtendedComponents.ExtNumericUpDown();
            this.nudPost = new ExtendedComponents.ExtNumericUpDown();
            this.txtPost = new System.Windows.Forms.Label();
            this.cbQuit = new System.Windows.Forms.CheckBox();
            this.cbWrite = new System.Windows.Forms.CheckBox();

            ((System.ComponentModel.ISupportInitialize)(this.nudDevice)).BeginInit();
            this.grpPropId.SuspendLayout();
            this.grpPropVal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudValInt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPost)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(512, 360);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            
            // 
            // bu_OK
            // 
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(432, 360);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 344);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(592, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // cbbType
            // 
            this.cbbType.Location = new System.Drawing.Point(176, 33);
            this.cbbType.Name = "cbbType";
            this.cbbType.Size = new System.Drawing.Size(121, 21);
            this.cbbType.TabIndex = 25;
            this.cbbType.SelectedIndexChanged += new System.EventHandler(this.cbbType_SelectedIndexChanged);
            // 
            // txtDevice
            // 
            this.txtDevice.Location = new System.Drawing.Point(16, 8);
            this.txtDevice.Name = "txtDevice";
            this.txtDevice.Size = new System.Drawing.Size(184, 23);
            this.txtDevice.TabIndex = 26;
            this.txtDevice.Text = "Device Inst. No. (-1 = local):";
            this.txtDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDevice
            // 
            this.nudDevice.Location = new System.Drawing.Point(200, 8);
            this.nudDevice.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudDevice.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudDevice.Name = "nudDevice";
            this.nudDevice.Size = new System.Drawing.Size(120, 20);
            this.nudDevice.TabIndex = 27;
            this.nudDevice.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // grpPropId
            // 
            this.grpPropId.Controls.Add(this.ctrlProp);
            this.grpPropId.Location = new System.Drawing.Point(16, 40);
            this.grpPropId.Name = "grpPropId";
            this.grpPropId.Size = new System.Drawing.Size(304, 176);
            this.grpPropId.TabIndex = 28;
            this.grpPropId.TabStop = false;
            this.grpPropId.Text = "Property Identifier";
            // 
            // ctrlProp
            // 
            this.ctrlProp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlProp.Location = new System.Drawing.Point(3, 16);
            this.ctrlProp.Name = "ctrlProp";
            this.ctrlProp.PropertyString = "";
            this.ctrlProp.Size = new System.Drawing.Size(298, 157);
            this.ctrlProp.TabIndex = 0;
            // 
            // grpPropVal
            // 
            this.grpPropVal.Controls.Add(this.cbToNull);
            this.grpPropVal.Controls.Add(this.cbbValue);
            this.grpPropVal.Controls.Add(this.txtValue);
            this.grpPropVal.Controls.Add(this.tbValue);
            this.grpPropVal.Controls.Add(this.cbbType);
            this.grpPropVal.Controls.Add(this.txtValType);
            this.grpPropVal.Controls.Add(this.nudValInt);
            this.grpPropVal.Location = new System.Drawing.Point(16, 224);
            this.grpPropVal.Name = "grpPropVal";
            this.grpPropVal.Size = new System.Drawing.Size(576, 112);
            this.grpPropVal.TabIndex = 29;
            this.grpPropVal.TabStop = false;
            this.grpPropVal.Text = "Property Value";
            // 
            // cbToNull
            // 
            this.cbToNull.AutoSize = true;
            this.cbToNull.Location = new System.Drawing.Point(323, 72);
            this.cbToNull.Name = "cbToNull";
            this.cbToNull.Size = new System.Drawing.Size(44, 17);
            this.cbToNull.TabIndex = 38;
            this.cbToNull.Text = "Null";
            this.cbToNull.UseVisualStyleBackColor = true;
            this.cbToNull.Visible = false;
            this.cbToNull.CheckedChanged += new System.EventHandler(this.cbToNull_CheckedChanged);
            // 
            // cbbValue
            // 
            this.cbbValue.Location = new System.Drawing.Point(176, 72);
            this.cbbValue.Name = "cbbValue";
            this.cbbValue.Size = new System.Drawing.Size(121, 21);
            this.cbbValue.TabIndex = 37;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(24, 72);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(100, 23);
            this.txtValue.TabIndex = 32;
            this.txtValue.Text = "Value:";
            this.txtValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(176, 72);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(121, 20);
            this.tbValue.TabIndex = 31;
            // 
            // txtValType
            // 
            this.txtValType.Location = new System.Drawing.Point(24, 32);
            this.txtValType.Name = "txtValType";
            this.txtValType.Size = new System.Drawing.Size(100, 23);
            this.txtValType.TabIndex = 30;
            this.txtValType.Text = "Value Type:";
            this.txtValType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudValInt
            // 
            this.nudValInt.Location = new System.Drawing.Point(176, 72);
            this.nudValInt.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudValInt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudValInt.Name = "nudValInt";
            this.nudValInt.Size = new System.Drawing.Size(120, 20);
            this.nudValInt.TabIndex = 36;
            this.nudValInt.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // txtPrio
            // 
            this.txtPrio.Location = new System.Drawing.Point(336, 48);
            this.txtPrio.Name = "txtPrio";
            this.txtPrio.Size = new System.Drawing.Size(120, 23);
            this.txtPrio.TabIndex = 30;
            this.txtPrio.Text = "Priority (0 = none):";
            this.txtPrio.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudPrio
            // 
            this.nudPrio.Location = new System.Drawing.Point(472, 49);
            this.nudPrio.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudPrio.Name = "nudPrio";
            this.nudPrio.Size = new System.Drawing.Size(120, 20);
            this.nudPrio.TabIndex = 31;

            this.nudPost.Location = new System.Drawing.Point(472, 86);
            this.nudPost.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudPost.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudPost.Name = "nudPost";
            this.nudPost.Size = new System.Drawing.Size(120, 20);
            this.nudPost.TabIndex = 33;
            this.nudPost.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // txtPost
            // 
            this.txtPost.Location = new System.Drawing.Point(336, 85);
            this.txtPost.Name = "txtPost";
            this.txtPost.Size = new System.Drawing.Size(120, 23);
            this.txtPost.TabIndex = 32;
            this.txtPost.Text = "Post Delay (-1 = none):";
            this.txtPost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbQuit
            // 
            this.cbQuit.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbQuit.Location = new System.Drawing.Point(336, 122);
            this.cbQuit.Name = "cbQuit";
            this.cbQuit.Size = new System.Drawing.Size(152, 24);
            this.cbQuit.TabIndex = 34;
            this.cbQuit.Text = "Quit on Failure";
            // 
            // cbWrite
            // 
            this.cbWrite.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbWrite.Location = new System.Drawing.Point(336, 160);
            this.cbWrite.Name = "cbWrite";
            this.cbWrite.Size = new System.Drawing.Size(152, 24);
            this.cbWrite.TabIndex = 35;
            this.cbWrite.Text = "Write Successful";
            // 
            // frmBACnetActionCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 391);
            this.Controls.Add(this.cbWrite);
            this.Controls.Add(this.cbQuit);
            this.Controls.Add(this.nudPost);
            this.Controls.Add(this.txtPost);
            this.Controls.Add(this.nudPrio);
            this.Controls.Add(this.txtPrio);
            this.Controls.Add(this.grpPropVal);
            this.Controls.Add(this.grpPropId);
            this.Controls.Add(this.nudDevice);
            this.Controls.Add(this.txtDevice);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetActionCommand";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetActionCommand";
            this.Load += new System.EventHandler(this.frmBACnetActionCommand_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudDevice)).EndInit();
            this.grpPropId.ResumeLayout(false);
            this.grpPropVal.ResumeLayout(false);
            this.grpPropVal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudValInt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPost)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        #region BACnetActionCommand - Init

        private void frmBACnetActionCommand_Load(object sender, System.EventArgs e)
        {
            // Clearing first keeps a repeated Load from adding each enum value twice, which would
            // break the index-equals-value rule below.
            this.cbbType.Items.Clear();
            // Adds consecutive ValueType values from 0 until the first undefined one, so the combo
            // index equals the enum value. Scanning and building rely on this.
            bacnet.ValueType vaType = (bacnet.ValueType)0;
            int i = 0;
            while (Enum.IsDefined(typeof(bacnet.ValueType), vaType))
            {
                this.cbbType.Items.Add(vaType);
                i++;
                vaType = (bacnet.ValueType)i;
            }
            try
            {
                // Runs after the combo is filled, because scanning selects types by combo index.
                ScanPropertyString();
            }
            catch (Exception oException)
            {
                // A parse failure is only logged. The dialog still opens with whatever controls
                // were set before the exception.
                log.Error("frmBACnetActionCommand_Load",oException);
            }
        }


        /// <summary>
        /// Writes the controls back into sProperty before the dialog result is set, so the caller
        /// reads the updated command.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        #endregion


        #region BACnetActionCommand - GUI

        /// <summary>
        /// Class-wide logger; Load uses it to record scan failures.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Resets every value control, then picks the editor from the newly selected property. A
        /// concrete type locks the type combo and offers the Null option. A Null type or no
        /// property falls back to free text.
        /// </summary>
        private void ctrlProp_PropertyChanged(ObjectsProperty prop)
        {
            // Done first so that an editor disabled by a checked Null box is enabled again before
            // a new one is picked.
            cbToNull_OnHide();
            cbbValue.Hide();
            tbValue.Hide();
            nudValInt.Hide();
            // Clearing the selection makes the assignment below a change from index -1, so
            // SelectedIndexChanged fires and cbbType_SelectedIndexChanged shows the matching
            // editor.
            cbbType.SelectedItem = null;
            if (prop != null)
            {
                cbbType.SelectedItem = prop.vType;
                if (prop.vType != bacnet.ValueType.Null)
                {
                    // A property with a fixed type keeps its type combo locked; the user can only
                    // switch the value to Null.
                    cbbType.Enabled = false;
                    cbToNull.Show();
                }
                else
                {
                    cbbType.Enabled = true;
                    // A property typed Null accepts any value, so free text is offered and the
                    // type stays selectable.
                    SetValueAny();
                }
            }
            else
            {
                cbbType.SelectedItem = null;
                SetValueAny();
                cbbType.Enabled = true;
            }
        }

        /// <summary>
        /// Free-text editor for types without a dedicated control; it also hides the Null option,
        /// because only typed properties offer it.
        /// </summary>
        private void SetValueAny()
        {
            cbbValue.Hide();
            nudValInt.Hide();
            cbToNull_OnHide();
            tbValue.Show();
            activeControl = tbValue;
        }

        /// <summary>
        /// Opens the numeric range as far as decimal allows and shows 4 decimal places, so
        /// fractional Real and Double values can be entered.
        /// </summary>
        private void SetValueReal()
        {
            cbbValue.Hide();
            nudValInt.Show();
            tbValue.Hide();
            nudValInt.Minimum = decimal.MinValue;
            nudValInt.Maximum = decimal.MaxValue;
            nudValInt.DecimalPlaces = 4;
            activeControl = nudValInt;
        }

        /// <summary>
        /// Lists the property's allowed values and selects the first; when the property has no
        /// value list, it falls back to the text box.
        /// </summary>
        private void SetValueEnumerated(ObjectsProperty prop)
        {
            nudValInt.Hide();
            tbValue.Hide();
            cbbValue.Hide();
            cbbValue.Items.Clear();

            if (prop != null && prop.Values != null && prop.Values.Length > 0)
            {
                foreach (string sValue in prop.Values)
                {
                    cbbValue.Items.Add(sValue);
                }
                cbbValue.SelectedIndex = 0;
                cbbValue.Show();
                activeControl = cbbValue;
            }
            else
            {
                tbValue.Show();
                activeControl = tbValue;
            }
        }

        /// <summary>
        /// Range 0 to uint.MaxValue with no decimals, matching the uint parse in
        /// ScanPropertyString.
        /// </summary>
        private void SetValueUnsigned()
        {
            nudValInt.Show();
            tbValue.Hide();
            cbbValue.Hide();
            nudValInt.Minimum = 0;
            nudValInt.Maximum = System.Convert.ToDecimal(uint.MaxValue);
            nudValInt.DecimalPlaces = 0;
            activeControl = nudValInt;

        }

        /// <summary>
        /// Range of a 32-bit signed integer with no decimals, matching the Int32 parse in
        /// ScanPropertyString.
        /// </summary>
        private void SetValueSigned()
        {
            nudValInt.Show();
            tbValue.Hide();
            cbbValue.Hide();
            nudValInt.Minimum = System.Convert.ToDecimal(Int32.MinValue);
            nudValInt.Maximum = System.Convert.ToDecimal(Int32.MaxValue);
            nudValInt.DecimalPlaces = 0;
            activeControl = nudValInt;
        }

        private void cbbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 (the first enum value) is skipped, so selecting it keeps the current editor.
            if (cbbType.SelectedIndex > 0)
            {
                switch ((bacnet.ValueType)cbbType.SelectedItem)
                {
                    case bacnet.ValueType.Real:
                    case bacnet.ValueType.Double:
                        SetValueReal();
                        break;
                    case bacnet.ValueType.Unsigned:
                        SetValueUnsigned();
                        break;
                    case bacnet.ValueType.Signed:
                        SetValueSigned();
                        break;
                    case bacnet.ValueType.Enumerated:
                        // The value list comes from the property currently selected in ctrlProp,
                        // not from the scanned text.
                        SetValueEnumerated(ctrlProp.GetSelectedProp());
                        break;
                    default:
                        SetValueAny();
                        // Types without a dedicated editor unlock the type combo again, even when
                        // ctrlProp_PropertyChanged had locked it.
                        cbbType.Enabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Checking Null disables the active editor, so its content is ignored; BuildPropertyString
        /// then writes "[0] NULL" instead.
        /// </summary>
        private void cbToNull_CheckedChanged(object sender, EventArgs e)
        {
            // bInit suppresses this handler while cbToNull_OnHide resets the checkbox. Otherwise
            // unchecking it would touch activeControl, which may still be null.
            if (!bInit)
                activeControl.Enabled = !cbToNull.Checked;
        }

        /// <summary>
        /// Hides and unchecks the Null option and re-enables all three value editors. This reverses
        /// whatever CheckedChanged disabled.
        /// </summary>
        private void cbToNull_OnHide()
        {
            // Set before Checked is changed, because unchecking raises CheckedChanged
            // synchronously.
            bInit = true;
            cbToNull.Hide();
            cbToNull.Checked = false;
            nudValInt.Enabled = true;
            tbValue.Enabled = true;
            cbbValue.Enabled = true;
            bInit = false;
        }

        #endregion

        #region BACnetActionCommand - ScanPropertyString

        /// <summary>
        /// Returns true in every path shown; exceptions from parsing are left to the caller, and
        /// Load catches them.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // "---" is treated the same as an empty command.
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")	//no property
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteUnusedBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty))
            {
                sProperty = "";
                return true;
            }

            //first level sequence
            string[] command1L = ScanSequence(sProperty);
            // ScanSequence splits the outer level into fields. 8 fields means no device, 9 means a
            // leading device field; fewer than 8 leaves every control as it is.
            if (command1L.Length >= 8) // ((device,1316),(analogInput,2),present-value,[3] 12.23,12,-1,T,F) 
            {
                string sProperty2 = "";
                // Index of the value field in the 9-field form; the else branch lowers it to 3 for
                // the 8-field form.
                int iScanId = 4;
                // With 9 fields the device pair comes first, so the object/property triple starts
                // at index 1 and the value at index 4. Otherwise the triple starts at 0 and the
                // value is at index 3.
                if (command1L.Length == 9)
                {
                    string[] commandDev = ScanSequence(DeleteUnusedBrackets(command1L[0]));
                    // The device is read only from a two-element "(device,N)" pair with a numeric
                    // N. If it is missing, nudDevice keeps its prior value.
                    if (commandDev.Length == 2 && IsNumeric(commandDev[1]))
                        nudDevice.Value = int.Parse(commandDev[1]);
                    // Rejoins the object, property and third reference field so ctrlProp can parse
                    // them as one reference string.
                    sProperty2 = command1L[1] + "," + command1L[2] + "," + command1L[3];
                }
                else
                {
                    sProperty2 = command1L[0] + "," + command1L[1] + "," + command1L[2];
                    iScanId = 3;
                }

                // ctrlProp is set before the value is parsed, because GetSelectedProp below reads
                // the property that this string selects.
                ctrlProp.PropertyString = sProperty2;

                // May be null if ctrlProp cannot match the reference; the value is then shown as
                // plain text further down.
                ObjectsProperty prop = ctrlProp.GetSelectedProp();
                // If the first field was bracketed, the outer brackets are stripped from the value
                // field before its type tag is read.
                string sValue = command1L[0].Trim().StartsWith("(") ? DeleteOuterBrackets(command1L[iScanId]) : command1L[iScanId];

                //Datatype der unterstrichenen Value Scananalyse holen
                if (sValue.Contains("["))
                {
                    // The type tag is taken as the single character after "[", so only tags 0 to 9
                    // can be read this way. For example "[3] 12.23" gives sType "3" and sValue "
                    // 12.23".
                    string sType = sValue.Substring(command1L[iScanId].IndexOf("[", 0, 1) + 1, 1);
                    sValue = sValue.Substring(command1L[iScanId].IndexOf("]", 0) + 1);
                    if (IsNumeric(sType))
                    {
                        int iType = int.Parse(sType);
                        if (Enum.IsDefined(typeof(bacnet.ValueType), iType))
                        {
                            // A tag of 0 marks a null value. When the property has a concrete
                            // type, the combo shows that type rather than Null.
                            if (iType == 0 && prop != null && prop.vType != bacnet.ValueType.Null)
                                cbbType.SelectedIndex = (int)prop.vType;
                            else
                                cbbType.SelectedIndex = iType;
                        }
                    }
                }
                else
                {
                    // With no "[n]" tag, the type comes from the selected property, if there is
                    // one.
                    if (prop != null)
                        cbbType.SelectedIndex = (int)prop.vType;
                }

                // iScanId now points at the priority field, and each later field follows in fixed
                // order: priority, post delay, quit flag, write flag.
                iScanId++;
                // Removes the space left after the tag, so " 12.23" becomes "12.23" before the
                // numeric parses.
                sValue = sValue.Trim();

                // Scan Value
                if (prop != null)
                {
                    // Parsing goes by the property's own type, not by the scanned tag. A value
                    // that fails to parse (for example "NULL") sets cbToNull. This happens after
                    // the matching SetValue call, so cbToNull_CheckedChanged disables the control
                    // just made active.
                    switch (prop.vType)
                    {
                        case bacnet.ValueType.Real:
                            SetValueReal();
                            float fValue = 0;
                            // The text always uses "." as the decimal point and is converted to
                            // the local separator before parsing. BuildPropertyString does the
                            // reverse conversion.
                            if (Single.TryParse(sValue.Replace(".", decimalSep), out fValue))
                                nudValInt.Value = Convert.ToDecimal(fValue);
                            else
                            {
                                // Unparsable text shows 0 with the Null box checked, and the
                                // editor is disabled.
                                nudValInt.Value = 0;
                                cbToNull.Checked = true;
                            }
                            break;
                        case bacnet.ValueType.Unsigned:
                            SetValueUnsigned();
                            uint uValue = 0;
                            if (uint.TryParse(sValue, out uValue))
                                nudValInt.Value = Convert.ToDecimal(uValue); 
                            else
                            {
                                // The unsigned control falls back to its minimum, as set by
                                // SetValueUnsigned.
                                nudValInt.Value = nudValInt.Minimum;
                                cbToNull.Checked = true;
                            }
                            break;
                        case bacnet.ValueType.Signed:
                            SetValueSigned();
                            Int32 iValue = 0;
                            if (Int32.TryParse(sValue, out iValue))
                                nudValInt.Value = Convert.ToDecimal(iValue);
                            else
                            {
                                nudValInt.Value = 0;
                                cbToNull.Checked = true;
                            }
                            break;
                        case bacnet.ValueType.Enumerated:
                            SetValueEnumerated(prop);
                            // A numeric enumerated value is treated as an index into the list. An
                            // index that is out of range leaves the first entry selected, as
                            // SetValueEnumerated set it, without marking the value null.
                            if (IsNumeric(sValue))
                            {
                                // IsNumeric may accept text that Int32 cannot hold, such as a
                                // number beyond its range; that case falls to the else branch and
                                // marks the value null.
                                int iSel = 0;
                                if (Int32.TryParse(sValue, out iSel))
                                {
                                    if (iSel >= 0 && iSel < cbbValue.Items.Count)
                                        cbbValue.SelectedIndex = iSel;
                                }
                                else
                                {
                                    cbbValue.SelectedIndex = 0;
                                    cbToNull.Checked = true;
                                }
                            }
                            else
                            {
                                // Named values must match a list entry exactly after trimming;
                                // case and inner spacing count.
                                bool bFound = false;
                                foreach (object o in cbbValue.Items)
                                {
                                    if (o.ToString() == sValue.Trim())
                                    {
                                        cbbValue.SelectedItem = o;
                                        bFound = true;
                                        break;
                                    }
                                }
                                if (!bFound)
                                {
                                    cbbValue.SelectedIndex = 0;
                                    cbToNull.Checked = true;
                                }
                            }
                            break;
                        default:
                            SetValueAny();
                            // Values of other types that contain commas are wrapped in parentheses
                            // for display. BuildPropertyString recognises a leading "(" and moves
                            // the type tag inside it.
                            if(sValue.Contains(","))
                            {
                                sValue = string.Format("({0})", sValue);
                            }
                            tbValue.Text = sValue;
                            break;
                    }
                }
                else
                {
                    // Without a resolved property there is no type to parse by, so the raw value
                    // text is shown unchanged.
                    SetValueAny();
                    tbValue.Text = sValue;
                }

                // Scan Prio
                nudPrio.Value = IsNumeric(command1L[iScanId]) ? int.Parse(command1L[iScanId]) : 0;
                iScanId++;

                // A "-" field, which BuildPropertyString writes for no delay, is not numeric and
                // gives -1, just as a "-" priority above gives 0.
                nudPost.Value = IsNumeric(command1L[iScanId]) ? int.Parse(command1L[iScanId]) : nudPost.Value = -1;
                iScanId++;

                // A flag counts as true only when its field starts with "T". Any other text,
                // including a leading space, reads as false.
                cbQuit.Checked = (command1L[iScanId].IndexOf("T") == 0) ? true : false;
                iScanId++;

                // The write flag is the last of the fixed fields; with 9 fields it sits at index
                // 8, with 8 fields at index 7.
                cbWrite.Checked = (command1L[iScanId].IndexOf("T") == 0) ? true : false;
            }
            return true;
        }

        #endregion


        #region BACnetActionCommand - BuildPropertyString

        /// <summary>
        /// Rebuilds sProperty from the controls in the field order ScanPropertyString reads; it
        /// returns false only when sProperty is null.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // The whole command is enclosed in one pair of outer parentheses, which
            // DeleteUnusedBrackets and ScanSequence remove again when scanning.
            sProperty = "(";
            // -1 means the local device, which is written with no device field. That yields the
            // 8-field form that ScanPropertyString accepts.
            if (nudDevice.Value > -1)
            {
                // Uses the control's displayed text for the number; for example, device 1316
                // writes "(device,1316),".
                sProperty += "(device," + nudDevice.Text + "),";
            }
            string sDataProp = ctrlProp.PropertyString;
            // Splits the reference from ctrlProp into its object, property and optional third
            // part.
            string[] commandDataProp = ScanSequence(DeleteUnusedBrackets(sDataProp));
            if (commandDataProp != null && commandDataProp.Length > 1)
            {
                sProperty += commandDataProp[0] + "," + commandDataProp[1] + ",";
                // A two-part property reference gets "-" as its third field, so the output keeps
                // the fixed field count.
                sProperty += (commandDataProp.Length == 3) ? commandDataProp[2] : "-";
                sProperty += ",";
            }
            else
            {
                // Without at least an object and a property, the command is cleared to "".
                // Scanning "" then yields an empty command.
                sProperty = "";
                return true;
            }

            //Value
            if (cbToNull.Checked)
            {
                // A checked Null box takes precedence over the selected type and the editor
                // contents.
                sProperty += "[0] NULL";
            }
            else
            {
                if (cbbType.SelectedItem == null)
                {
                    // With no type selected, the text is written without a "[n]" tag, and scanning
                    // then takes the type from the property.
                    sProperty += tbValue.Text.Trim();
                }
                else if (cbbType.SelectedItem.ToString() == bacnet.ValueType.Real.ToString() ||
                    cbbType.SelectedItem.ToString() == bacnet.ValueType.Double.ToString() ||
                    cbbType.SelectedItem.ToString() == bacnet.ValueType.Signed.ToString() ||
                    cbbType.SelectedItem.ToString() == bacnet.ValueType.Unsigned.ToString())
                {
                    // The tag written is the combo index. This matches the enum value only because
                    // Load fills the combo with consecutive values starting at 0.
                    sProperty += "[" + Convert.ToString(cbbType.SelectedIndex) + "] ";
                    // The local decimal separator is turned back into ".", so 12,23 typed under a
                    // comma locale is stored as 12.23.
                    string sValue = nudValInt.Text.Replace(decimalSep, ".");
                    sProperty += sValue;
                }
                else if (cbbType.SelectedItem.ToString() == bacnet.ValueType.Enumerated.ToString())
                {
                    sProperty += "[" + Convert.ToString(cbbType.SelectedIndex) + "] ";
                    // The list is visible only when the property offered values; otherwise the
                    // text box content is written.
                    if (cbbValue.Visible)
                        sProperty += cbbValue.SelectedItem.ToString();
                    else
                        sProperty += tbValue.Text;
                }
                else if (cbbType.SelectedItem.ToString() == bacnet.ValueType.Null.ToString())
                {
                    // Written the same way as a checked Null box, so both scan back with tag 0.
                    sProperty += "[0] NULL";
                }
                else
                {
                    string sValue = tbValue.Text.Trim();
                    // A bracketed value such as "(1,2)" with combo index k becomes "([k] 1,2)",
                    // putting the tag inside the parentheses so the commas stay grouped as one
                    // field.
                    if (sValue.StartsWith("(") && sValue.Length > 1)
                        sProperty += "([" + Convert.ToString(cbbType.SelectedIndex) + "] " + sValue.Substring(1);
                    else
                    {
                        sProperty += "[" + Convert.ToString(cbbType.SelectedIndex) + "] ";
                        sProperty += sValue;
                    }
                }
            }
            // The trailing fields follow in fixed order: priority, post delay, quit flag, write
            // flag.
            sProperty += ",";
            // Priority 0 means none and is written as "-". Post delay -1 likewise becomes "-".
            sProperty += nudPrio.Value < 1 ? "-" : nudPrio.Text;
            sProperty += ",";
            // Post delay -1 is written as "-", which ScanPropertyString reads back as -1.
            sProperty += (nudPost.Value < 0) ? "-" : nudPost.Text;
            sProperty += ",";
            // Flags are written as a single "T" or "F", and the scanner tests only the first
            // character.
            sProperty += cbQuit.Checked ? "T" : "F";
            sProperty += ",";
            sProperty += cbWrite.Checked ? "T" : "F";
            // Closes the outer parenthesis opened at the start, completing the 8- or 9-field
            // command.
            sProperty += ")";
            return true;
        }

        #endregion

    }//end class
}//end namespace
