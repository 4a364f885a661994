/*
 * Lets a user view and edit one destination value held as text in the inherited sProperty field.
 * On load, the handler first puts defaults into the controls and then calls ScanPropertyString,
 * which splits the text and fills the day checkboxes, both time controls, the recipient control,
 * the process-id box, the confirmed-flag combo and the transitions control. On OK,
 * BuildPropertyString writes sProperty again from those controls in the same field order, and only
 * then is the dialog result set to OK. Both methods depend on the base form's bracket and sequence
 * helpers.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using ExtendedComponents;
using System.Linq.Expressions;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Dialog that edits a destination value as a bracketed list of seven fields: days, from-time,
    /// to-time, recipient, process id, confirmed flag, transitions.
    /// </summary>
    public class frmBACnetDestination : DatatypeBaseForm
    {
        /// <summary>
        /// Logger for this form's type; it only records exceptions thrown while the stored value is
        /// loaded.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns true on every path that does not throw. Both the empty value and "---" become
        /// "", and BuildPropertyString rebuilds "" in full, so opening "---" and pressing OK saves
        /// a complete value made from the defaults.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // The stored value is accepted with or without its outer brackets; the empty or "---"
            // check is repeated because stripping can leave nothing.
            sProperty = DeleteUnusedBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }
            // Fields 1, 2, 3 and 6 go to their child controls as they are. A process id that
            // IsNumeric accepts but that lies outside the uint range makes uint.Parse throw, so
            // the confirmed flag and the transitions keep the defaults set by Load.
            string[] sSequences = ScanSequence(sProperty);
            // Anything other than exactly seven fields is ignored and every control keeps its
            // default, yet the method still returns true.
            if (sSequences != null && sSequences.Length == 7)
            {
                // Get Weekdays property string
                string sWeekdays = DeleteUnusedBrackets(sSequences[0]);
                // The day field usually has its own brackets, e.g. "(1,1,1,1,1,0,0)", and they are
                // removed before it is split.
                string[] sSeqWeekdays = ScanSequence(sWeekdays);
                // Days need exactly seven entries in Monday-to-Sunday order; "1" or "T" checks a
                // day, any other entry such as "0", "F" or "t" clears it.
                if (sSeqWeekdays != null && sSeqWeekdays.Length == 7)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        bool bIsChecked = false;
                        if (sSeqWeekdays[i] == "1" || sSeqWeekdays[i] == "T")
                            bIsChecked = true;

                        // Index order must match the order BuildPropertyString writes the days in.
                        // The Tag values "0" to "6" set in the designer match these indexes, but
                        // the tags are not read here.
                        switch (i)
                        {
                            case 0:
                                cbMon.Checked = bIsChecked;
                                break;
                            case 1:
                                cbTue.Checked = bIsChecked;
                                break;
                            case 2:
                                cbWed.Checked = bIsChecked;
                                break;
                            case 3:
                                cbThur.Checked = bIsChecked;
                                break;
                            case 4:
                                cbFri.Checked = bIsChecked;
                                break;
                            case 5:
                                cbSat.Checked = bIsChecked;
                                break;
                            case 6:
                                cbSun.Checked = bIsChecked;
                                break;
                        }
                    }
                }
                // From-Time
                ctrlFromTime.PropertyString = sSequences[1];
                // To-Time
                ctrlToTime.PropertyString = sSequences[2];
                // Recipient
                ctrlRecipient.PropertyString = sSequences[3];
                // ProcessIdentifier
                if (IsNumeric(sSequences[4]))
                    nudProcID.Value = uint.Parse(sSequences[4]);
                // IssueConfirmedNotifications
                cbbIsConfNotif.SelectedIndex = ( new string[] {"T", "t", "1"} ).Contains(sSequences[5]) ? 1 : 0;
                // Transitions
                ctrlEventTransitionsBits.PropertyString = sSequences[6];
            }
            return true;
        }

        /// <summary>
        /// Returns false only for null, and bu_OK_Click ignores that result.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            // A null value is left unchanged so the caller keeps it; any other value, even an
            // empty one, is rebuilt in full from the controls.
            if (sProperty == null)
                return false;
            // Valid Days
            sProperty = "(";
            // Days are always written as seven "1"/"0" flags, e.g. Mon to Fri only gives
            // "(1,1,1,1,1,0,0)".
            sProperty += "(";
            sProperty += cbMon.Checked ? "1," : "0,";
            sProperty += cbTue.Checked ? "1," : "0,";
            sProperty += cbWed.Checked ? "1," : "0,";
            sProperty += cbThur.Checked ? "1," : "0,";
            sProperty += cbFri.Checked ? "1," : "0,";
            sProperty += cbSat.Checked ? "1," : "0,";
            sProperty += cbSun.Checked ? "1" : "0";
            sProperty += "),";
            // Time window
            sProperty += DeleteUnusedBrackets(ctrlFromTime.PropertyString) + ",";
            sProperty += DeleteUnusedBrackets(ctrlToTime.PropertyString) + ",";
            sProperty += DeleteUnusedBrackets(ctrlRecipient.PropertyString) + ",";
            // The box's maximum of 4294967295 (uint.MaxValue) keeps a saved id that uint.Parse in
            // ScanPropertyString can read back. A whole decimal prints as plain digits, e.g. 7
            // gives "7".
            sProperty += Convert.ToString(nudProcID.Value) + ",";
            // Only the exact text "T" writes "1"; the TextUpdate handler keeps typed text mapped
            // onto one of the two items.
            sProperty += cbbIsConfNotif.Text == "T" ? "1," : "0,";
            // Unlike the three fields before it, the transitions text is added with its brackets
            // intact, for example "(1,1,1)".
            sProperty += ctrlEventTransitionsBits.PropertyString;
            sProperty += ")";
            return true;
        }

        #region Windows Form Designer
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.GroupBox grpDays;
        private System.Windows.Forms.CheckBox cbMon;
        private System.Windows.Forms.CheckBox cbTue;
        private System.Windows.Forms.CheckBox cbWed;
        private System.Windows.Forms.CheckBox cbThur;
        private System.Windows.Forms.CheckBox cbFri;
        private System.Windows.Forms.CheckBox cbSat;
        private System.Windows.Forms.CheckBox cbSun;
        private System.Windows.Forms.Label txtMon;
        private System.Windows.Forms.Label txtTue;
        private System.Windows.Forms.Label txtWed;
        private System.Windows.Forms.Label txtThur;
        private System.Windows.Forms.Label txtFri;
        private System.Windows.Forms.Label txtSat;
        private System.Windows.Forms.Label txtSun;
        private ctrlBACnetTime ctrlFromTime;
        private ctrlBACnetTime ctrlToTime;
        private System.Windows.Forms.GroupBox grpFromTime;
        private System.Windows.Forms.GroupBox grpToTime;
        /// <summary>
        /// The maximum set in InitializeComponent, a decimal whose low 32 bits are all ones, equals
        /// uint.MaxValue, so every value this box can hold fits uint.Parse.
        /// </summary>
        private ExtNumericUpDown nudProcID;
        private System.Windows.Forms.Label txtProcID;
        private System.Windows.Forms.Label txtIsConfNotif;
        private ctrlBACnetRecipient ctrlRecipient;
        private System.Windows.Forms.GroupBox grpRecipient;
        /// <summary>
        /// Item 0 is "F" and item 1 is "T". Parsing and TextUpdate set SelectedIndex, while
        /// BuildPropertyString reads Text.
        /// </summary>
        private System.Windows.Forms.ComboBox cbbIsConfNotif;
        private System.Windows.Forms.GroupBox grpTransitions;
        private ctrlBACnetEventTransitionsBits ctrlEventTransitionsBits;
        private System.ComponentModel.Container components = null;

        public frmBACnetDestination()
        {
            InitializeComponent();
            // Has to run after InitializeComponent, because the Controls collection is empty until
            // then.
            ToFlatStyle( this.Controls );
        }

        /// <summary>
        /// components is never assigned in this class, so the null check skips it and the child
        /// controls are released through the base call.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// bu_OK's DialogResult is Cancel here, so only its click handler turns the result into OK.
        /// ctrlFromTime sits directly on the form over grpFromTime rather than inside it. Load
        /// overwrites the times, the transitions and the combo selection set here, while the
        /// checked days stay as the defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.grpDays = new System.Windows.Forms.GroupBox();
            this.txtSun = new System.Windows.Forms.Label();
            this.txtSat = new System.Windows.Forms.Label();
            this.txtFri = new System.Windows.Forms.Label();
            this.txtThur = new System.Windows.Forms.Label();
            this.txtWed = new System.Windows.Forms.Label();
            this.txtTue = new System.Windows.Forms.Label();
            this.txtMon = new System.Windows.Forms.Label();
            this.cbSun = new System.Windows.Forms.CheckBox();
            this.cbSat = new System.Windows.Forms.CheckBox();
            this.cbFri = new System.Windows.Forms.CheckBox();
            this.cbThur = new System.Windows.Forms.CheckBox();
            this.cbWed = new System.Windows.Forms.CheckBox();
            this.cbTue = new System.Windows.Forms.CheckBox();
            this.cbMon = new System.Windows.Forms.CheckBox();
            this.ctrlFromTime = new ctrlBACnetTime(new decimal(-1));
            this.ctrlToTime = new ctrlBACnetTime(new decimal(-1));
            this.grpFromTime = new System.Windows.Forms.GroupBox();
            this.grpToTime = new System.Windows.Forms.GroupBox();
            this.nudProcID = new ExtendedComponents.ExtNumericUpDown();
            this.txtProcID = new System.Windows.Forms.Label();
            this.txtIsConfNotif = new System.Windows.Forms.Label();
            this.cbbIsConfNotif = new System.Windows.Forms.ComboBox();
            this.ctrlRecipient = new ctrlBACnetRecipient();
            this.grpRecipient = new System.Windows.Forms.GroupBox();
            this.grpTransitions = new System.Windows.Forms.GroupBox();
            this.ctrlEventTransitionsBits = new ctrlBACnetEventTransitionsBits();
            this.grpDays.SuspendLayout();
            this.grpToTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProcID)).BeginInit();
            this.grpRecipient.SuspendLayout();
            this.grpTransitions.SuspendLayout();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(604, 372);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(524, 372);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(0, 356);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(692, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // grpDays
            // 
            this.grpDays.Controls.Add(this.txtSun);
            this.grpDays.Controls.Add(this.txtSat);
            this.grpDays.Controls.Add(this.txtFri);
            this.grpDays.Controls.Add(this.txtThur);
            this.grpDays.Controls.Add(this.txtWed);
            this.grpDays.Controls.Add(this.txtTue);
            this.grpDays.Controls.Add(this.txtMon);
            this.grpDays.Controls.Add(this.cbSun);
            this.grpDays.Controls.Add(this.cbSat);
            this.grpDays.Controls.Add(this.cbFri);
            this.grpDays.Controls.Add(this.cbThur);
            this.grpDays.Controls.Add(this.cbWed);
            this.grpDays.Controls.Add(this.cbTue);
            this.grpDays.Controls.Add(this.cbMon);
            this.grpDays.Location = new System.Drawing.Point(8, 8);
            this.grpDays.Name = "grpDays";
            this.grpDays.Size = new System.Drawing.Size(296, 80);
            this.grpDays.TabIndex = 25;
            this.grpDays.TabStop = false;
            this.grpDays.Text = "Valid Days";
            // 
            // txtSun
            // 
            this.txtSun.Location = new System.Drawing.Point(260, 24);
            this.txtSun.Name = "txtSun";
            this.txtSun.Size = new System.Drawing.Size(24, 23);
            this.txtSun.TabIndex = 13;
            this.txtSun.Text = "Su";
            this.txtSun.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSat
            // 
            this.txtSat.Location = new System.Drawing.Point(220, 24);
            this.txtSat.Name = "txtSat";
            this.txtSat.Size = new System.Drawing.Size(24, 23);
            this.txtSat.TabIndex = 12;
            this.txtSat.Text = "Sa";
            this.txtSat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFri
            // 
            this.txtFri.Location = new System.Drawing.Point(176, 24);
            this.txtFri.Name = "txtFri";
            this.txtFri.Size = new System.Drawing.Size(16, 23);
            this.txtFri.TabIndex = 11;
            this.txtFri.Text = "Fr";
            this.txtFri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtThur
            // 
            this.txtThur.Location = new System.Drawing.Point(132, 24);
            this.txtThur.Name = "txtThur";
            this.txtThur.Size = new System.Drawing.Size(24, 23);
            this.txtThur.TabIndex = 10;
            this.txtThur.Text = "Th";
            this.txtThur.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtWed
            // 
            this.txtWed.Location = new System.Drawing.Point(92, 24);
            this.txtWed.Name = "txtWed";
            this.txtWed.Size = new System.Drawing.Size(24, 23);
            this.txtWed.TabIndex = 9;
            this.txtWed.Text = "We";
            this.txtWed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTue
            // 
            this.txtTue.Location = new System.Drawing.Point(52, 24);
            this.txtTue.Name = "txtTue";
            this.txtTue.Size = new System.Drawing.Size(24, 23);
            this.txtTue.TabIndex = 8;
            this.txtTue.Text = "Tu";
            this.txtTue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMon
            // 
            this.txtMon.Location = new System.Drawing.Point(12, 24);
            this.txtMon.Name = "txtMon";
            this.txtMon.Size = new System.Drawing.Size(24, 23);
            this.txtMon.TabIndex = 7;
            this.txtMon.Text = "Mo";
            this.txtMon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSun
            // 
            this.cbSun.Checked = true;
            this.cbSun.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSun.Location = new System.Drawing.Point(264, 48);
            this.cbSun.Name = "cbSun";
            this.cbSun.Size = new System.Drawing.Size(16, 24);
            this.cbSun.TabIndex = 6;
            this.cbSun.Tag = "6";
            // 
            // cbSat
            // 
            this.cbSat.Checked = true;
            this.cbSat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSat.Location = new System.Drawing.Point(224, 48);
            this.cbSat.Name = "cbSat";
            this.cbSat.Size = new System.Drawing.Size(16, 24);
            this.cbSat.TabIndex = 5;
            this.cbSat.Tag = "5";
            // 
            // cbFri
            // 
            this.cbFri.Checked = true;
            this.cbFri.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFri.Location = new System.Drawing.Point(176, 48);
            this.cbFri.Name = "cbFri";
            this.cbFri.Size = new System.Drawing.Size(16, 24);
            this.cbFri.TabIndex = 4;
            this.cbFri.Tag = "4";
            // 
            // cbThur
            // 
            this.cbThur.Checked = true;
            this.cbThur.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbThur.Location = new System.Drawing.Point(136, 48);
            this.cbThur.Name = "cbThur";
            this.cbThur.Size = new System.Drawing.Size(16, 24);
            this.cbThur.TabIndex = 3;
            this.cbThur.Tag = "3";
            // 
            // cbWed
            // 
            this.cbWed.Checked = true;
            this.cbWed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWed.Location = new System.Drawing.Point(96, 48);
            this.cbWed.Name = "cbWed";
            this.cbWed.Size = new System.Drawing.Size(16, 24);
            this.cbWed.TabIndex = 2;
            this.cbWed.Tag = "2";
            // 
            // cbTue
            // 
            this.cbTue.Checked = true;
            this.cbTue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTue.Location = new System.Drawing.Point(56, 48);
            this.cbTue.Name = "cbTue";
            this.cbTue.Size = new System.Drawing.Size(16, 24);
            this.cbTue.TabIndex = 1;
            this.cbTue.Tag = "1";
            // 
            // cbMon
            // 
            this.cbMon.Checked = true;
            this.cbMon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMon.Location = new System.Drawing.Point(16, 48);
            this.cbMon.Name = "cbMon";
            this.cbMon.Size = new System.Drawing.Size(16, 24);
            this.cbMon.TabIndex = 0;
            this.cbMon.Tag = "0";
            // 
            // ctrlFromTime
            // 
            this.ctrlFromTime.Location = new System.Drawing.Point(28, 114);
            this.ctrlFromTime.Name = "ctrlFromTime";
            this.ctrlFromTime.PropertyString = "?:?:?.?";
            this.ctrlFromTime.Size = new System.Drawing.Size(264, 96);
            this.ctrlFromTime.TabIndex = 26;
            // 
            // ctrlToTime
            // 
            this.ctrlToTime.Location = new System.Drawing.Point(24, 16);
            this.ctrlToTime.Name = "ctrlToTime";
            this.ctrlToTime.PropertyString = "?:?:?.?";
            this.ctrlToTime.Size = new System.Drawing.Size(264, 96);
            this.ctrlToTime.TabIndex = 27;
            // 
            // grpFromTime
            // 
            this.grpFromTime.Location = new System.Drawing.Point(8, 96);
            this.grpFromTime.Name = "grpFromTime";
            this.grpFromTime.Size = new System.Drawing.Size(296, 120);
            this.grpFromTime.TabIndex = 28;
            this.grpFromTime.TabStop = false;
            this.grpFromTime.Text = "From-Time";
            // 
            // grpToTime
            // 
            this.grpToTime.Controls.Add(this.ctrlToTime);
            this.grpToTime.Location = new System.Drawing.Point(8, 224);
            this.grpToTime.Name = "grpToTime";
            this.grpToTime.Size = new System.Drawing.Size(296, 120);
            this.grpToTime.TabIndex = 29;
            this.grpToTime.TabStop = false;
            this.grpToTime.Text = "To-Time";
            // 
            // nudProcID
            // 
            this.nudProcID.Location = new System.Drawing.Point(542, 173);
            this.nudProcID.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudProcID.Name = "nudProcID";
            this.nudProcID.Size = new System.Drawing.Size(112, 20);
            this.nudProcID.TabIndex = 30;
            // 
            // txtProcID
            // 
            this.txtProcID.Location = new System.Drawing.Point(320, 170);
            this.txtProcID.Name = "txtProcID";
            this.txtProcID.Size = new System.Drawing.Size(100, 23);
            this.txtProcID.TabIndex = 31;
            this.txtProcID.Text = "Process Identifier:";
            this.txtProcID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtIsConfNotif
            // 
            this.txtIsConfNotif.Location = new System.Drawing.Point(320, 202);
            this.txtIsConfNotif.Name = "txtIsConfNotif";
            this.txtIsConfNotif.Size = new System.Drawing.Size(168, 23);
            this.txtIsConfNotif.TabIndex = 32;
            this.txtIsConfNotif.Text = "Issue Confirmed Notifications:";
            this.txtIsConfNotif.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbbIsConfNotif
            // 
            this.cbbIsConfNotif.Items.AddRange(new object[] {
            "F",
            "T"});
            this.cbbIsConfNotif.Location = new System.Drawing.Point(598, 204);
            this.cbbIsConfNotif.Name = "cbbIsConfNotif";
            this.cbbIsConfNotif.Size = new System.Drawing.Size(56, 21);
            this.cbbIsConfNotif.TabIndex = 33;
            this.cbbIsConfNotif.Text = "T";
            this.cbbIsConfNotif.TextUpdate += new System.EventHandler(this.cbbIsConfNotif_TextUpdate);
            // 
            // ctrlRecipient
            // 
            this.ctrlRecipient.Location = new System.Drawing.Point(16, 16);
            this.ctrlRecipient.Name = "ctrlRecipient";
            this.ctrlRecipient.PropertyString = "([0] (device,0))";
            this.ctrlRecipient.Size = new System.Drawing.Size(345, 137);
            this.ctrlRecipient.TabIndex = 37;
            // 
            // grpRecipient
            // 
            this.grpRecipient.Controls.Add(this.ctrlRecipient);
            this.grpRecipient.Location = new System.Drawing.Point(312, 8);
            this.grpRecipient.Name = "grpRecipient";
            this.grpRecipient.Size = new System.Drawing.Size(367, 159);
            this.grpRecipient.TabIndex = 38;
            this.grpRecipient.TabStop = false;
            this.grpRecipient.Text = "Recipient";
            // 
            // grpTransitions
            // 
            this.grpTransitions.Controls.Add(this.ctrlEventTransitionsBits);
            this.grpTransitions.Location = new System.Drawing.Point(320, 240);
            this.grpTransitions.Name = "grpTransitions";
            this.grpTransitions.Size = new System.Drawing.Size(359, 104);
            this.grpTransitions.TabIndex = 42;
            this.grpTransitions.TabStop = false;
            this.grpTransitions.Text = "Transitions";
            // 
            // ctrlEventTransitionsBits
            // 
            this.ctrlEventTransitionsBits.Location = new System.Drawing.Point(119, 16);
            this.ctrlEventTransitionsBits.Name = "ctrlEventTransitionsBits";
            this.ctrlEventTransitionsBits.PropertyString = "(0,0,0)";
            this.ctrlEventTransitionsBits.Size = new System.Drawing.Size(160, 88);
            this.ctrlEventTransitionsBits.TabIndex = 0;
            // 
            // frmBACnetDestination
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(702, 411);
            this.Controls.Add(this.ctrlFromTime);
            this.Controls.Add(this.grpTransitions);
            this.Controls.Add(this.grpRecipient);
            this.Controls.Add(this.cbbIsConfNotif);
            this.Controls.Add(this.txtIsConfNotif);
            this.Controls.Add(this.txtProcID);
            this.Controls.Add(this.nudProcID);
            this.Controls.Add(this.grpToTime);
            this.Controls.Add(this.grpFromTime);
            this.Controls.Add(this.grpDays);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetDestination";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetDestination";
            this.Load += new System.EventHandler(this.frmBACnetDestination_Load);
            this.grpDays.ResumeLayout(false);
            this.grpToTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudProcID)).EndInit();
            this.grpRecipient.ResumeLayout(false);
            this.grpTransitions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Setting AcceptButton makes Enter run bu_OK_Click, so pressing Enter also rebuilds the
        /// value.
        /// </summary>
        private void frmBACnetDestination_Load( object sender, EventArgs e )
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;
            // set default value
            cbbIsConfNotif.SelectedIndex = 1;
            // Together with the to-time, this default spans the whole day, and brackets like these
            // are removed again when the value is built.
            ctrlFromTime.PropertyString = "(00:00:00.00)";
            ctrlToTime.PropertyString = "(23:59:59.99)";
            ctrlEventTransitionsBits.PropertyString = "(1,1,1)";
            
            try
            {
                // Defaults are set first so that any field the stored value fails to supply keeps
                // them; a parse exception is only logged and the dialog still opens.
                ScanPropertyString();
            }
            catch ( Exception ex )
            {
                // Controls filled before the throw keep their parsed values, and every later one
                // keeps its default.
                log.Error( "frmBACnetDestination_Load", ex );
            }
        }

        /// <summary>
        /// The string is rebuilt before the result is set, so callers reading the value after OK
        /// see the edited fields.
        /// </summary>
        private void bu_OK_Click( object sender, EventArgs e )
        {
            // If sProperty is null, building leaves it null and the dialog still closes with OK.
            BuildPropertyString();
            // Needed because the designer gives bu_OK a Cancel result.
            this.DialogResult = DialogResult.OK;
        }

        private void cbbIsConfNotif_TextUpdate( object sender, EventArgs e )
        {
            // Wired only to cbbIsConfNotif, so the null check only guards a handler attached
            // elsewhere.
            ComboBox cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }

            // Typed text is forced back onto one of the two items using the same truth set as
            // parsing, so the saved flag never stays as free text.
            cb.SelectedIndex = (new string[] { "T", "t", "1" }).Contains(cb.Text) ? 1 : 0;
        }
    }
}
