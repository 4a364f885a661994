/*
 * Edits a list of 25 on/off flags through a grid of checkboxes on a fixed dialog. The constructor
 * files each checkbox into cbBoxes at the index given by its Tag, so the Tag, not the layout or
 * tab order, decides which field of the text a box controls. On load ScanPropertyString reads
 * sProperty into the boxes, and OK runs BuildPropertyString to write them back as "(0,1,...)"
 * before closing with OK. sProperty is the state both directions share, and isNotValid, set only
 * in the constructor, turns both of them off.
 */
using System;
using System.Windows.Forms;
using SBACnet_Datatype.Strings;
using log4net;
using Drawing = System.Drawing;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Summary for frmBACnetObjectTypesSupported
    /// </summary>
    public class frmBACnetObjectTypesSupported : DatatypeBaseForm
    {
        /// <summary>
        /// Checkbox Tags must be the strings "0" to "24", each used once, so every slot of cbBoxes
        /// is filled. The index is the field's position in the property string.
        /// </summary>
        private const int ARRAY_LENGTH = 25; //24 + 1
        private Panel pa_Seperator_001;
        private Button bu_Cancel;
        private Button bu_OK;

        private static readonly ILog log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Slot i holds the checkbox whose Tag is "i". A slot with no matching Tag stays null, and
        /// the first loop in either method that reaches it throws. ScanPropertyString catches this
        /// and shows its parse error.
        /// </summary>
        private CheckBox[] cbBoxes;
        /// <summary>
        /// Set to true only when a checkbox Tag cannot be cast to string. Nothing resets it
        /// afterwards.
        /// </summary>
        private bool isNotValid;
        private CheckBox cbCalendar;
        private CheckBox cbBinaryValue;
        private CheckBox cbBinaryOutput;
        private CheckBox cbBinaryInput;
        private CheckBox cbAveraging;
        private CheckBox cbAnalogValue;
        private CheckBox cbAnalogOutput;
        private CheckBox cbAnalogInput;
        private CheckBox cbAccumulator;
        private CheckBox cbCommand;
        private CheckBox cbMultiStateValue;
        private CheckBox cbMultiStateInput;
        private CheckBox cbMultiStateOutput;
        private CheckBox cbDevice;
        private CheckBox cbEventEnrollment;
        private CheckBox cbFile;
        private CheckBox cbGroup;
        private CheckBox cbLoop;
        private CheckBox cbLifeSafetyPoint;
        private CheckBox cbLifeSafetyZone;
        private CheckBox cbNotificationClass;
        private CheckBox cbProgram;
        private CheckBox cbPulseConverter;
        private CheckBox cbSchedule;
        private CheckBox cbTrendLog;

        public frmBACnetObjectTypesSupported()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            ToFlatStyle(Controls);
            cbBoxes = new CheckBox[ARRAY_LENGTH];
            isNotValid = false;
            // Only direct children of the form are scanned. A checkbox placed inside a container
            // would never get its slot.
            foreach (Control control in Controls)
            {
                // The type must match exactly, so a control derived from CheckBox is skipped.
                if (control.GetType() == typeof (CheckBox))
                {
                    CheckBox cb = (CheckBox) control;
                    try
                    {
                        if (cb.Tag != null)
                        {
                            // For example, cbCalendar has Tag "6" and goes into cbBoxes[6], while
                            // cbAccumulator with Tag "23" goes into cbBoxes[23].
                            int pos = Convert.ToInt32((string) cb.Tag);
                            cbBoxes[pos] = cb;
                        }
                    }
                    catch (InvalidCastException ex)
                    {
                        log.Error("frmBACnetObjectTypesSupported", ex);
                        MessageBox.Show(ex.Message, @"Invalid Cast");
                        // Once set, both ScanPropertyString and BuildPropertyString return false
                        // and leave sProperty as it is.
                        isNotValid = true;
                        // Leaving here skips the remaining controls, so their slots stay unfilled.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows generated Code

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Required method for Designer support.
        /// Do not modify the contents with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pa_Seperator_001 = new Panel();
            bu_Cancel = new Button();
            bu_OK = new Button();
            cbCalendar = new CheckBox();
            cbBinaryValue = new CheckBox();
            cbBinaryOutput = new CheckBox();
            cbBinaryInput = new CheckBox();
            cbAveraging = new CheckBox();
            cbAnalogValue = new CheckBox();
            cbAnalogOutput = new CheckBox();
            cbAnalogInput = new CheckBox();
            cbAccumulator = new CheckBox();
            cbCommand = new CheckBox();
            cbMultiStateValue = new CheckBox();
            cbMultiStateInput = new CheckBox();
            cbMultiStateOutput = new CheckBox();
            cbDevice = new CheckBox();
            cbEventEnrollment = new CheckBox();
            cbFile = new CheckBox();
            cbGroup = new CheckBox();
            cbLoop = new CheckBox();
            cbLifeSafetyPoint = new CheckBox();
            cbLifeSafetyZone = new CheckBox();
            cbNotificationClass = new CheckBox();
            cbProgram = new CheckBox();
            cbPulseConverter = new CheckBox();
            cbSchedule = new CheckBox();
            cbTrendLog = new CheckBox();

            SuspendLayout();

            pa_Seperator_001.BorderStyle = BorderStyle.Fixed3D;
            pa_Seperator_001.Location = new Drawing.Point( 16, 336);
            pa_Seperator_001.Name = "pa_Seperator_001";
            pa_Seperator_001.Size = new Drawing.Size(432, 4);
            pa_Seperator_001.TabIndex = 19;

            bu_Cancel.DialogResult = DialogResult.Cancel;
            bu_Cancel.Location = new Drawing.Point(368, 352);
            bu_Cancel.Name = "bu_Cancel";
            bu_Cancel.Size = new Drawing.Size(72, 23);
            bu_Cancel.TabIndex = 23;
            bu_Cancel.Text = "Cancel";

            bu_OK.Location = new Drawing.Point(288, 352);
            bu_OK.Name = "bu_OK";
            bu_OK.Size = new Drawing.Size(72, 23);
            bu_OK.TabIndex = 22;
            bu_OK.Text = "OK";
            bu_OK.Click += bu_OK_Click;

            cbCalendar.Location = new Drawing.Point(16, 200);
            cbCalendar.Name = "cbCalendar";
            cbCalendar.Size = new Drawing.Size(192, 24);
            cbCalendar.TabIndex = 8;
            cbCalendar.Tag = "6";
            cbCalendar.Text = "Calendar";

            cbBinaryValue.Location = new Drawing.Point(16, 176);
            cbBinaryValue.Name = "cbBinaryValue";
            cbBinaryValue.Size = new Drawing.Size(192, 24);
            cbBinaryValue.TabIndex = 7;
            cbBinaryValue.Tag = "5";
            cbBinaryValue.Text = "Binary Value";

            cbBinaryOutput.Location = new Drawing.Point(16, 152);
            cbBinaryOutput.Name = "cbBinaryOutput";
            cbBinaryOutput.Size = new Drawing.Size(192, 24);
            cbBinaryOutput.TabIndex = 6;
            cbBinaryOutput.Tag = "4";
            cbBinaryOutput.Text = "Binary Output";

            cbBinaryInput.Location = new Drawing.Point(16, 128);
            cbBinaryInput.Name = "cbBinaryInput";
            cbBinaryInput.Size = new Drawing.Size(192, 24);
            cbBinaryInput.TabIndex = 5;
            cbBinaryInput.Tag = "3";
            cbBinaryInput.Text = "Binary Input";

            cbAveraging.Location = new Drawing.Point(16, 104);
            cbAveraging.Name = "cbAveraging";
            cbAveraging.Size = new Drawing.Size(192, 24);
            cbAveraging.TabIndex = 4;
            cbAveraging.Tag = "18";
            cbAveraging.Text = "Averaging";

            cbAnalogValue.Location = new Drawing.Point(16, 80);
            cbAnalogValue.Name = "cbAnalogValue";
            cbAnalogValue.Size = new Drawing.Size(192, 24);
            cbAnalogValue.TabIndex = 3;
            cbAnalogValue.Tag = "2";
            cbAnalogValue.Text = "Analog Value";

            cbAnalogOutput.Location = new Drawing.Point(16, 56);
            cbAnalogOutput.Name = "cbAnalogOutput";
            cbAnalogOutput.Size = new Drawing.Size(192, 24);
            cbAnalogOutput.TabIndex = 2;
            cbAnalogOutput.Tag = "1";
            cbAnalogOutput.Text = "Analog Output";

            cbAnalogInput.Location = new Drawing.Point(16, 32);
            cbAnalogInput.Name = "cbAnalogInput";
            cbAnalogInput.Size = new Drawing.Size(192, 24);
            cbAnalogInput.TabIndex = 1;
            cbAnalogInput.Tag = "0";
            cbAnalogInput.Text = "Analog Input";

            cbAccumulator.Location = new Drawing.Point(16, 8);
            cbAccumulator.Name = "cbAccumulator";
            cbAccumulator.Size = new Drawing.Size(192, 24);
            cbAccumulator.TabIndex = 0;
            cbAccumulator.Tag = "23";
            cbAccumulator.Text = "Accumulator";

            cbCommand.Location = new Drawing.Point(16, 224);
            cbCommand.Name = "cbCommand";
            cbCommand.Size = new Drawing.Size(192, 24);
            cbCommand.TabIndex = 24;
            cbCommand.Tag = "7";
            cbCommand.Text = "Command";

            cbMultiStateValue.Location = new Drawing.Point(264, 152);
            cbMultiStateValue.Name = "cbMultiStateValue";
            cbMultiStateValue.Size = new Drawing.Size(192, 24);
            cbMultiStateValue.TabIndex = 34;
            cbMultiStateValue.Tag = "19";
            cbMultiStateValue.Text = "Multi-state Value";

            cbMultiStateInput.Location = new Drawing.Point(264, 104);
            cbMultiStateInput.Name = "cbMultiStateInput";
            cbMultiStateInput.Size = new Drawing.Size(192, 24);
            cbMultiStateInput.TabIndex = 32;
            cbMultiStateInput.Tag = "13";
            cbMultiStateInput.Text = "Multi-state Input";

            cbMultiStateOutput.Location = new Drawing.Point(264, 128);
            cbMultiStateOutput.Name = "cbMultiStateOutput";
            cbMultiStateOutput.Size = new Drawing.Size(192, 24);
            cbMultiStateOutput.TabIndex = 33;
            cbMultiStateOutput.Tag = "14";
            cbMultiStateOutput.Text = "Multi-state Output";

            cbDevice.Location = new Drawing.Point(16, 248);
            cbDevice.Name = "cbDevice";
            cbDevice.Size = new Drawing.Size(192, 24);
            cbDevice.TabIndex = 25;
            cbDevice.Tag = "8";
            cbDevice.Text = "Device";

            cbEventEnrollment.Location = new Drawing.Point(16, 272);
            cbEventEnrollment.Name = "cbEventEnrollment";
            cbEventEnrollment.Size = new Drawing.Size(192, 24);
            cbEventEnrollment.TabIndex = 26;
            cbEventEnrollment.Tag = "9";
            cbEventEnrollment.Text = "Event Enrollment";

            cbFile.Location = new Drawing.Point(16, 296);
            cbFile.Name = "cbFile";
            cbFile.Size = new Drawing.Size(192, 24);
            cbFile.TabIndex = 27;
            cbFile.Tag = "10";
            cbFile.Text = "File";

            cbGroup.Location = new Drawing.Point(264, 8);
            cbGroup.Name = "cbGroup";
            cbGroup.Size = new Drawing.Size(192, 24);
            cbGroup.TabIndex = 28;
            cbGroup.Tag = "11";
            cbGroup.Text = "Group";

            cbLoop.Location = new Drawing.Point(264, 32);
            cbLoop.Name = "cbLoop";
            cbLoop.Size = new Drawing.Size(192, 24);
            cbLoop.TabIndex = 29;
            cbLoop.Tag = "12";
            cbLoop.Text = "Loop";

            cbLifeSafetyPoint.Location = new Drawing.Point(264, 56);
            cbLifeSafetyPoint.Name = "cbLifeSafetyPoint";
            cbLifeSafetyPoint.Size = new Drawing.Size(192, 24);
            cbLifeSafetyPoint.TabIndex = 30;
            cbLifeSafetyPoint.Tag = "21";
            cbLifeSafetyPoint.Text = "Life Safety Point";

            cbLifeSafetyZone.Location = new Drawing.Point(264, 80);
            cbLifeSafetyZone.Name = "cbLifeSafetyZone";
            cbLifeSafetyZone.Size = new Drawing.Size(192, 24);
            cbLifeSafetyZone.TabIndex = 31;
            cbLifeSafetyZone.Tag = "22";
            cbLifeSafetyZone.Text = "Life Safety Zone";

            cbNotificationClass.Location = new Drawing.Point(264, 176);
            cbNotificationClass.Name = "cbNotificationClass";
            cbNotificationClass.Size = new Drawing.Size(192, 24);
            cbNotificationClass.TabIndex = 35;
            cbNotificationClass.Tag = "15";
            cbNotificationClass.Text = "Notification Class";

            cbProgram.Location = new Drawing.Point(264, 200);
            cbProgram.Name = "cbProgram";
            cbProgram.Size = new Drawing.Size(192, 24);
            cbProgram.TabIndex = 36;
            cbProgram.Tag = "16";
            cbProgram.Text = "Program";

            cbPulseConverter.Location = new Drawing.Point(264, 224);
            cbPulseConverter.Name = "cbPulseConverter";
            cbPulseConverter.Size = new Drawing.Size(192, 24);
            cbPulseConverter.TabIndex = 37;
            cbPulseConverter.Tag = "24";
            cbPulseConverter.Text = "Pulse Converter";

            cbSchedule.Location = new Drawing.Point(264, 248);
            cbSchedule.Name = "cbSchedule";
            cbSchedule.Size = new Drawing.Size(192, 24);
            cbSchedule.TabIndex = 38;
            cbSchedule.Tag = "17";
            cbSchedule.Text = "Schedule";

            cbTrendLog.Location = new Drawing.Point(264, 272);
            cbTrendLog.Name = "cbTrendLog";
            cbTrendLog.Size = new Drawing.Size(192, 24);
            cbTrendLog.TabIndex = 39;
            cbTrendLog.Tag = "20";
            cbTrendLog.Text = "Trend Log";

            AutoScaleDimensions = new Drawing.SizeF(6, 13);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = bu_Cancel;
            ClientSize = new Drawing.Size(466, 383);
            Controls.Add(cbTrendLog);
            Controls.Add(cbSchedule);
            Controls.Add(cbPulseConverter);
            Controls.Add(cbProgram);
            Controls.Add(cbNotificationClass);
            Controls.Add(cbMultiStateValue);
            Controls.Add(cbMultiStateInput);
            Controls.Add(cbMultiStateOutput);
            Controls.Add(cbDevice);
            Controls.Add(cbEventEnrollment);
            Controls.Add(cbFile);
            Controls.Add(cbGroup);
            Controls.Add(cbLoop);
            Controls.Add(cbLifeSafetyPoint);
            Controls.Add(cbLifeSafetyZone);
            Controls.Add(cbCommand);
            Controls.Add(bu_Cancel);
            Controls.Add(bu_OK);
            Controls.Add(pa_Seperator_001);
            Controls.Add(cbBinaryValue);
            Controls.Add(cbCalendar);
            Controls.Add(cbAccumulator);
            Controls.Add(cbAnalogInput);
            Controls.Add(cbAnalogOutput);
            Controls.Add(cbAnalogValue);
            Controls.Add(cbAveraging);
            Controls.Add(cbBinaryInput);
            Controls.Add(cbBinaryOutput);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBACnetObjectTypesSupported";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "BACnetServicesSupported";
            Load += frmForm_Load;

            ResumeLayout(false);
        }

        #endregion

        protected override bool ScanPropertyString()
        {
            // The checkboxes are left unchanged in this case.
            if (isNotValid)
                return false;

            // "---" stands for no value and is turned into an empty string.
            if (string.IsNullOrEmpty(sProperty) || sProperty == @"---")
            {
                sProperty = "";
                return true;
            }
            char[] split = { ',' };
            // The brackets become spaces rather than being removed, and Trim strips them later.
            // For example, "(1,0,...,T)" gives " 1", "0", ..., "T " before trimming.
            sProperty = sProperty.Replace('(', ' ');
            sProperty = sProperty.Replace(')', ' ');
            // The count limit of 25 keeps any surplus commas inside the last field. That field
            // then never equals a true token, so its box is unchecked. Fewer than 25 fields is
            // rejected.
            string[] values = sProperty.Split(split, cbBoxes.Length);
            // Because of the count limit, Split never yields more than 25 parts. Input needs at
            // least 24 commas to reach this count, e.g. "(1,0)" gives 2 parts and is rejected.
            if (values.Length != cbBoxes.Length)
            {
                MessageBox.Show(this, DtStrings.ERR_PARSE_OBJ_TYPES_SUPP, DtStrings.WARNING_HEAD,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            try
            {
                // Field i always drives the box tagged i, matching the order BuildPropertyString
                // writes.
                for (int i = 0; i < cbBoxes.Length; i++)
                {
                    values[i] = values[i].Trim();
                    // Only "t", "T" and "1" check a box. Any other text, including an empty field,
                    // unchecks it.
                    if (values[i] == "t" || values[i] == "T" || values[i] == "1")
                        cbBoxes[i].Checked = true;
                    else cbBoxes[i].Checked = false;
                }
            }
            catch (Exception ex)
            {
                // This is reached when, for example, a slot of cbBoxes is null. Boxes before that
                // slot keep the values just set.
                log.Error("ScanPropertyString", ex);
                MessageBox.Show(this, DtStrings.ERR_PARSE_OBJ_TYPES_SUPP, DtStrings.WARNING_HEAD,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        protected override bool BuildPropertyString()
        {
            if (isNotValid)
                return false;

            // Null yields false with nothing built. After load ScanPropertyString has already
            // turned null into "".
            if (sProperty == null)
                return false;
            // Any earlier text, including the "" left by ScanPropertyString for no value, is
            // replaced. Pressing OK on an empty value therefore gives 25 zeros.
            sProperty = "(";
            foreach (CheckBox cb in cbBoxes)
            {
                if (cb.Checked) sProperty += "1";
                else sProperty += "0";

                // The comma is decided by the Tag, not the loop position. Since cbBoxes is indexed
                // by Tag, only the box tagged 24 gets no comma. The result is 25 digits and 24
                // commas, e.g. "(1,0,0,...,0)".
                if (Convert.ToInt32((string) cb.Tag) < cbBoxes.Length - 1)
                    sProperty += ",";
            }
            sProperty += ")";

            return true;
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            // The dialog still closes with OK when this returns false, and sProperty keeps its
            // previous text.
            BuildPropertyString();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// CancelButton is already set in InitializeComponent. AcceptButton makes Enter run
        /// bu_OK_Click.
        /// </summary>
        private void frmForm_Load(object sender, EventArgs e)
        {
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            try
            {
                // Parse errors are reported by message box inside ScanPropertyString. Exceptions
                // reaching here are only logged, and the dialog stays open.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmForm_Load", ex);
            }
        }
    }
}
