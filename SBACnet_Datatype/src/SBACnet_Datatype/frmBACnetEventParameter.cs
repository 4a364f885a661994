/*
 * Edits a BACnet event parameter, held by the base form as the bracketed string sProperty, in a
 * modal dialog with one group of controls for each event type. On load, the event-type combo box
 * is filled from BACnetEventTypes.EventTypes. ScanPropertyString then parses sProperty, selects
 * the matching type and fills that type's group; selecting a type hides every other group. The
 * "..." buttons pass a text box's content to a sub-dialog through SetPropertyString and take back
 * GetPropertyString only when the sub-dialog ends with OK. OK calls BuildPropertyString, which
 * rewrites sProperty as "([type] (params))" from the controls, so sProperty must be set before the
 * form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using log4net;

namespace SBACnet_Datatype {
	/// <summary>
	/// sProperty, decimalSep, ToFlatStyle, IsNumeric, ScanSequence and DeleteUnusedBrackets are
	/// used here without being declared in this class, so they come from DatatypeBaseForm or its
	/// bases. ScanPropertyString and BuildPropertyString override members of that base.
	/// </summary>
	public class frmBACnetEventParameter : DatatypeBaseForm
	{
    /// <summary>
    /// A single logger shared by all instances and named after this type; it records scan failures
    /// caught in the Load handler and number format errors inside ScanPropertyString.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Label txtEventType;
		private System.Windows.Forms.ComboBox cbbEventType;
		private System.Windows.Forms.Label txtBitmask;
		private System.Windows.Forms.Label txtBitList;
		/// <summary>
		/// Holds the mask element and the bitstring list element joined by a comma, and is written
		/// into the property string unchanged.
		/// </summary>
		private System.Windows.Forms.TextBox tbBitList;
		private System.Windows.Forms.Button buBitList;
    private System.Windows.Forms.Button buPropStates;
    private System.Windows.Forms.TextBox tbPropStates;
    private System.Windows.Forms.Label txtBitstrDelay;
    /// <summary>
    /// A Maximum of new decimal{-1,0,0,0} is 4294967295, the unsigned 32-bit maximum, while delay
    /// fields such as nudCoStateDelay stop at 2147483647.
    /// </summary>
    private ExtendedComponents.ExtNumericUpDown nudBitstrDelay;
    private System.Windows.Forms.GroupBox grpBitstring;
		private System.Windows.Forms.Label txtCoStateDelay;
		private ExtendedComponents.ExtNumericUpDown nudCoStateDelay;
		private System.Windows.Forms.GroupBox grpComFailure;
		private System.Windows.Forms.Label txtComFDelay;
		private ExtendedComponents.ExtNumericUpDown nudComFDelay;
    private System.Windows.Forms.Label txtComFPropRef;
    private System.Windows.Forms.TextBox tbComFPropRef;
    private System.Windows.Forms.Button buComFPropRef;
    private System.Windows.Forms.GroupBox grpFloatLimit;
    private System.Windows.Forms.TextBox tbFLimSetRef;
    private System.Windows.Forms.Button buFLimSetRef;
    private System.Windows.Forms.Label txtFLimSetRef;
    private ExtendedComponents.ExtNumericUpDown nudFLimDelay;
    /// <summary>
    /// The floating-limit and out-of-range value fields use four decimal places and a designer
    /// range of -4194301 to 4194302.
    /// </summary>
    private ExtendedComponents.ExtNumericUpDown nudFLimLowDiff;
    private ExtendedComponents.ExtNumericUpDown nudFLimHighDiff;
    private ExtendedComponents.ExtNumericUpDown nudFLimDeadband;
    private System.Windows.Forms.Label txtFLimLowDiff;
    private System.Windows.Forms.Label txtFLimHighDiff;
    private System.Windows.Forms.Label txtFLimDeadband;
    private System.Windows.Forms.GroupBox grpOoRange;
		private System.Windows.Forms.Label txtOoRDelay;
		private ExtendedComponents.ExtNumericUpDown nudOoRDelay;
		private System.Windows.Forms.Label txtOoRDeadband;
		private System.Windows.Forms.Label txtOoRHigh;
		private System.Windows.Forms.Label txtOoRLow;
		private ExtendedComponents.ExtNumericUpDown nudOoRDeadband;
		private ExtendedComponents.ExtNumericUpDown nudOoRHigh;
		private ExtendedComponents.ExtNumericUpDown nudOoRLow;
		private System.Windows.Forms.GroupBox grpBufReady;
		private System.Windows.Forms.Label txtBRPrevCount;
		private ExtendedComponents.ExtNumericUpDown nudBRPrevCount;
		private System.Windows.Forms.Label txtBRThreshold;
		private ExtendedComponents.ExtNumericUpDown nudBRThreshold;
		private System.Windows.Forms.GroupBox grpUnsigned;
		private System.Windows.Forms.Label txtUnsDelay;
		private ExtendedComponents.ExtNumericUpDown nudUnsDelay;
		private System.Windows.Forms.Label txtUnsLow;
		private ExtendedComponents.ExtNumericUpDown nudUnsLow;
		private System.Windows.Forms.Label txtUnsHigh;
		private ExtendedComponents.ExtNumericUpDown nudUnsHigh;
		private System.Windows.Forms.GroupBox grpCOV;
		private System.Windows.Forms.Label txtCovDelay;
		private ExtendedComponents.ExtNumericUpDown nudCovDelay;
		private System.Windows.Forms.Label txtCovType;
		private System.Windows.Forms.ComboBox cbbCovType;
		private System.Windows.Forms.Label txtCoStateValues;
    private System.Windows.Forms.Label txtCovCriteria;
    private System.Windows.Forms.Label txtFlimDelay;
    /// <summary>
    /// tbCovCriteria and nudCovCriteria sit at the same spot in grpCOV;
    /// cbbCovType_SelectedIndexChanged shows exactly one of them, the text box for bitstring
    /// criteria or the number box for real criteria.
    /// </summary>
    private System.Windows.Forms.TextBox tbCovCriteria;
    /// <summary>
    /// Range -1 to 4194302 with four decimal places. It is read and written only when the criteria
    /// type is real.
    /// </summary>
    private ExtendedComponents.ExtNumericUpDown nudCovCriteria;
    private System.Windows.Forms.GroupBox grpExtended;
    private System.Windows.Forms.Label txtExtVendorId;
    private ExtendedComponents.ExtNumericUpDown nudExtVendorId;
    private System.Windows.Forms.Label txtExtEvtType;
    private ExtendedComponents.ExtNumericUpDown nudExtEvtType;
    private System.Windows.Forms.TextBox tbExtParams;
    private System.Windows.Forms.Label txtExtParams;
    private System.Windows.Forms.Button buExtParams;
    /// <summary>
    /// The designer limits this to 1..80. It is set from the mask length during scanning and passed
    /// to the bitstring sub-dialog. BuildPropertyString does not write it, so the count survives
    /// only as the length of the mask in tbBitList.
    /// </summary>
    private ExtendedComponents.ExtNumericUpDown nudBitCount;
    private System.Windows.Forms.GroupBox grpCoState;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

		public frmBACnetEventParameter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

      		// Must come after InitializeComponent, because it works on the Controls collection
      		// that InitializeComponent fills.
      		ToFlatStyle(Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
      
          // Managed components are released only on an explicit Dispose; a call with disposing
          // false goes straight to the base.
          if (disposing)
          {
                if (components != null) 
                {
                    components.Dispose();
                }
          }
      
			base.Dispose( disposing );
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.cbbEventType = new System.Windows.Forms.ComboBox();
            this.txtEventType = new System.Windows.Forms.Label();
            this.txtBitstrDelay = new System.Windows.Forms.Label();
            this.nudBitstrDelay = new ExtendedComponents.ExtNumericUpDown();
            this.txtBitmask = new System.Windows.Forms.Label();
            this.txtBitList = new System.Windows.Forms.Label();
            this.tbBitList = new System.Windows.Forms.TextBox();
            this.buBitList = new System.Windows.Forms.Button();
            this.txtCoStateValues = new System.Windows.Forms.Label();
            this.buPropStates = new System.Windows.Forms.Button();
            this.tbPropStates = new System.Windows.Forms.TextBox();
            this.grpBitstring = new System.Windows.Forms.GroupBox();
            this.nudBitCount = new ExtendedComponents.ExtNumericUpDown();
            this.txtCoStateDelay = new System.Windows.Forms.Label();
            this.nudCoStateDelay = new ExtendedComponents.ExtNumericUpDown();
            this.grpCoState = new System.Windows.Forms.GroupBox();
            this.grpComFailure = new System.Windows.Forms.GroupBox();
            this.buComFPropRef = new System.Windows.Forms.Button();
            this.tbComFPropRef = new System.Windows.Forms.TextBox();
            this.txtComFPropRef = new System.Windows.Forms.Label();
            this.nudComFDelay = new ExtendedComponents.ExtNumericUpDown();
            this.txtComFDelay = new System.Windows.Forms.Label();
            this.grpFloatLimit = new System.Windows.Forms.GroupBox();
            this.txtFLimDeadband = new System.Windows.Forms.Label();
            this.txtFLimHighDiff = new System.Windows.Forms.Label();
            this.txtFLimLowDiff = new System.Windows.Forms.Label();
            this.nudFLimDeadband = new ExtendedComponents.ExtNumericUpDown();
            this.nudFLimHighDiff = new ExtendedComponents.ExtNumericUpDown();
            this.nudFLimLowDiff = new ExtendedComponents.ExtNumericUpDown();
            this.txtFLimSetRef = new System.Windows.Forms.Label();
            this.buFLimSetRef = new System.Windows.Forms.Button();
            this.tbFLimSetRef = new System.Windows.Forms.TextBox();
            this.txtFlimDelay = new System.Windows.Forms.Label();
            this.nudFLimDelay = new ExtendedComponents.ExtNumericUpDown();
            this.grpOoRange = new System.Windows.Forms.GroupBox();
            this.txtOoRDeadband = new System.Windows.Forms.Label();
            this.txtOoRHigh = new System.Windows.Forms.Label();
            this.txtOoRLow = new System.Windows.Forms.Label();
            this.nudOoRDeadband = new ExtendedComponents.ExtNumericUpDown();
            this.nudOoRHigh = new ExtendedComponents.ExtNumericUpDown();
            this.nudOoRLow = new ExtendedComponents.ExtNumericUpDown();
            this.txtOoRDelay = new System.Windows.Forms.Label();
            this.nudOoRDelay = new ExtendedComponents.ExtNumericUpDown();
            this.grpBufReady = new System.Windows.Forms.GroupBox();
            this.txtBRThreshold = new System.Windows.Forms.Label();
            this.nudBRThreshold = new ExtendedComponents.ExtNumericUpDown();
            this.txtBRPrevCount = new System.Windows.Forms.Label();
            this.nudBRPrevCount = new ExtendedComponents.ExtNumericUpDown();
            this.grpUnsigned = new System.Windows.Forms.GroupBox();
            this.txtUnsHigh = new System.Windows.Forms.Label();
            this.nudUnsHigh = new ExtendedComponents.ExtNumericUpDown();
            this.txtUnsLow = new System.Windows.Forms.Label();
            this.nudUnsLow = new ExtendedComponents.ExtNumericUpDown();
            this.txtUnsDelay = new System.Windows.Forms.Label();
            this.nudUnsDelay = new ExtendedComponents.ExtNumericUpDown();
            this.grpCOV = new System.Windows.Forms.GroupBox();
            this.nudCovCriteria = new ExtendedComponents.ExtNumericUpDown();
            this.tbCovCriteria = new System.Windows.Forms.TextBox();
            this.txtCovCriteria = new System.Windows.Forms.Label();
            this.cbbCovType = new System.Windows.Forms.ComboBox();
            this.txtCovType = new System.Windows.Forms.Label();
            this.txtCovDelay = new System.Windows.Forms.Label();
            this.nudCovDelay = new ExtendedComponents.ExtNumericUpDown();
            this.grpExtended = new System.Windows.Forms.GroupBox();
            this.buExtParams = new System.Windows.Forms.Button();
            this.txtExtParams = new System.Windows.Forms.Label();
            this.tbExtParams = new System.Windows.Forms.TextBox();
            this.txtExtEvtType = new System.Windows.Forms.Label();
            this.nudExtEvtType = new ExtendedComponents.ExtNumericUpDown();
            this.txtExtVendorId = new System.Windows.Forms.Label();
            this.nudExtVendorId = new ExtendedComponents.ExtNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudBitstrDelay)).BeginInit();
            this.grpBitstring.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBitCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCoStateDelay)).BeginInit();
            this.grpCoState.SuspendLayout();
            this.grpComFailure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudComFDelay)).BeginInit();
            this.grpFloatLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimDeadband)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimHighDiff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimLowDiff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimDelay)).BeginInit();
            this.grpOoRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRDeadband)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRDelay)).BeginInit();
            this.grpBufReady.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBRThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBRPrevCount)).BeginInit();
            this.grpUnsigned.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsDelay)).BeginInit();
            this.grpCOV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCovCriteria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCovDelay)).BeginInit();
            this.grpExtended.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudExtEvtType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExtVendorId)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(296, 256);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(216, 256);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 23);
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 240);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(376, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // cbbEventType
            // 
            this.cbbEventType.Location = new System.Drawing.Point(144, 9);
            this.cbbEventType.Name = "cbbEventType";
            this.cbbEventType.Size = new System.Drawing.Size(192, 21);
            this.cbbEventType.TabIndex = 25;
            this.cbbEventType.Text = "change-of-bitstring";
            this.cbbEventType.SelectedIndexChanged += new System.EventHandler(this.cbbEventType_SelectedIndexChanged);
            // 
            // txtEventType
            // 
            this.txtEventType.Location = new System.Drawing.Point(24, 8);
            this.txtEventType.Name = "txtEventType";
            this.txtEventType.Size = new System.Drawing.Size(100, 23);
            this.txtEventType.TabIndex = 26;
            this.txtEventType.Text = "Event Type:";
            this.txtEventType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBitstrDelay
            // 
            this.txtBitstrDelay.Location = new System.Drawing.Point(8, 24);
            this.txtBitstrDelay.Name = "txtBitstrDelay";
            this.txtBitstrDelay.Size = new System.Drawing.Size(100, 23);
            this.txtBitstrDelay.TabIndex = 27;
            this.txtBitstrDelay.Text = "Time Delay:";
            this.txtBitstrDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudBitstrDelay
            // 
            this.nudBitstrDelay.Location = new System.Drawing.Point(136, 25);
            this.nudBitstrDelay.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudBitstrDelay.Name = "nudBitstrDelay";
            this.nudBitstrDelay.Size = new System.Drawing.Size(80, 20);
            this.nudBitstrDelay.TabIndex = 28;
            // 
            // txtBitmask
            // 
            this.txtBitmask.Location = new System.Drawing.Point(8, 56);
            this.txtBitmask.Name = "txtBitmask";
            this.txtBitmask.Size = new System.Drawing.Size(96, 23);
            this.txtBitmask.TabIndex = 30;
            this.txtBitmask.Text = "Bit Count:";
            this.txtBitmask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBitList
            // 
            this.txtBitList.Location = new System.Drawing.Point(8, 88);
            this.txtBitList.Name = "txtBitList";
            this.txtBitList.Size = new System.Drawing.Size(120, 23);
            this.txtBitList.TabIndex = 32;
            this.txtBitList.Text = "Mask, List of Bitstrings:";
            this.txtBitList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbBitList
            // 
            this.tbBitList.Location = new System.Drawing.Point(136, 89);
            this.tbBitList.Name = "tbBitList";
            this.tbBitList.Size = new System.Drawing.Size(168, 20);
            this.tbBitList.TabIndex = 33;
            // 
            // buBitList
            // 
            this.buBitList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buBitList.Location = new System.Drawing.Point(312, 89);
            this.buBitList.Name = "buBitList";
            this.buBitList.Size = new System.Drawing.Size(24, 20);
            this.buBitList.TabIndex = 34;
            this.buBitList.Text = "...";
            this.buBitList.Click += new System.EventHandler(this.buBitList_Click);
            // 
            // txtCoStateValues
            // 
            this.txtCoStateValues.Location = new System.Drawing.Point(8, 64);
            this.txtCoStateValues.Name = "txtCoStateValues";
            this.txtCoStateValues.Size = new System.Drawing.Size(100, 23);
            this.txtCoStateValues.TabIndex = 35;
            this.txtCoStateValues.Text = "List of Values:";
            this.txtCoStateValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buPropStates
            // 
            this.buPropStates.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buPropStates.Location = new System.Drawing.Point(312, 65);
            this.buPropStates.Name = "buPropStates";
            this.buPropStates.Size = new System.Drawing.Size(24, 20);
            this.buPropStates.TabIndex = 37;
            this.buPropStates.Text = "...";
            this.buPropStates.Click += new System.EventHandler(this.buPropStates_Click);
            // 
            // tbPropStates
            // 
            this.tbPropStates.Location = new System.Drawing.Point(136, 65);
            this.tbPropStates.Name = "tbPropStates";
            this.tbPropStates.Size = new System.Drawing.Size(168, 20);
            this.tbPropStates.TabIndex = 36;
            // 
            // grpBitstring
            // 
            this.grpBitstring.Controls.Add(this.txtBitstrDelay);
            this.grpBitstring.Controls.Add(this.nudBitstrDelay);
            this.grpBitstring.Controls.Add(this.buBitList);
            this.grpBitstring.Controls.Add(this.tbBitList);
            this.grpBitstring.Controls.Add(this.txtBitmask);
            this.grpBitstring.Controls.Add(this.txtBitList);
            this.grpBitstring.Controls.Add(this.nudBitCount);
            this.grpBitstring.Location = new System.Drawing.Point(24, 56);
            this.grpBitstring.Name = "grpBitstring";
            this.grpBitstring.Size = new System.Drawing.Size(352, 136);
            this.grpBitstring.TabIndex = 38;
            this.grpBitstring.TabStop = false;
            this.grpBitstring.Text = "Change of Bitstring";
            // 
            // nudBitCount
            // 
            this.nudBitCount.Location = new System.Drawing.Point(136, 57);
            this.nudBitCount.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudBitCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBitCount.Name = "nudBitCount";
            this.nudBitCount.Size = new System.Drawing.Size(80, 20);
            this.nudBitCount.TabIndex = 48;
            this.nudBitCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtCoStateDelay
            // 
            this.txtCoStateDelay.Location = new System.Drawing.Point(8, 32);
            this.txtCoStateDelay.Name = "txtCoStateDelay";
            this.txtCoStateDelay.Size = new System.Drawing.Size(100, 23);
            this.txtCoStateDelay.TabIndex = 35;
            this.txtCoStateDelay.Text = "Time Delay:";
            this.txtCoStateDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCoStateDelay
            // 
            this.nudCoStateDelay.Location = new System.Drawing.Point(136, 33);
            this.nudCoStateDelay.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudCoStateDelay.Name = "nudCoStateDelay";
            this.nudCoStateDelay.Size = new System.Drawing.Size(80, 20);
            this.nudCoStateDelay.TabIndex = 36;
            // 
            // grpCoState
            // 
            this.grpCoState.Controls.Add(this.txtCoStateDelay);
            this.grpCoState.Controls.Add(this.nudCoStateDelay);
            this.grpCoState.Controls.Add(this.buPropStates);
            this.grpCoState.Controls.Add(this.txtCoStateValues);
            this.grpCoState.Controls.Add(this.tbPropStates);
            this.grpCoState.Location = new System.Drawing.Point(24, 56);
            this.grpCoState.Name = "grpCoState";
            this.grpCoState.Size = new System.Drawing.Size(352, 112);
            this.grpCoState.TabIndex = 39;
            this.grpCoState.TabStop = false;
            this.grpCoState.Text = "Change of State";
            // 
            // grpComFailure
            // 
            this.grpComFailure.Controls.Add(this.buComFPropRef);
            this.grpComFailure.Controls.Add(this.tbComFPropRef);
            this.grpComFailure.Controls.Add(this.txtComFPropRef);
            this.grpComFailure.Controls.Add(this.nudComFDelay);
            this.grpComFailure.Controls.Add(this.txtComFDelay);
            this.grpComFailure.Location = new System.Drawing.Point(24, 48);
            this.grpComFailure.Name = "grpComFailure";
            this.grpComFailure.Size = new System.Drawing.Size(352, 112);
            this.grpComFailure.TabIndex = 40;
            this.grpComFailure.TabStop = false;
            this.grpComFailure.Text = "Command Failure";
            // 
            // buComFPropRef
            // 
            this.buComFPropRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buComFPropRef.Location = new System.Drawing.Point(312, 70);
            this.buComFPropRef.Name = "buComFPropRef";
            this.buComFPropRef.Size = new System.Drawing.Size(24, 20);
            this.buComFPropRef.TabIndex = 42;
            this.buComFPropRef.Text = "...";
            this.buComFPropRef.Click += new System.EventHandler(this.buComFPropRef_Click);
            // 
            // tbComFPropRef
            // 
            this.tbComFPropRef.Location = new System.Drawing.Point(136, 70);
            this.tbComFPropRef.Name = "tbComFPropRef";
            this.tbComFPropRef.Size = new System.Drawing.Size(168, 20);
            this.tbComFPropRef.TabIndex = 41;
            // 
            // txtComFPropRef
            // 
            this.txtComFPropRef.Location = new System.Drawing.Point(8, 64);
            this.txtComFPropRef.Name = "txtComFPropRef";
            this.txtComFPropRef.Size = new System.Drawing.Size(112, 32);
            this.txtComFPropRef.TabIndex = 40;
            this.txtComFPropRef.Text = "Feedback Property Reference:";
            this.txtComFPropRef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudComFDelay
            // 
            this.nudComFDelay.Location = new System.Drawing.Point(136, 25);
            this.nudComFDelay.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudComFDelay.Name = "nudComFDelay";
            this.nudComFDelay.Size = new System.Drawing.Size(80, 20);
            this.nudComFDelay.TabIndex = 39;
            // 
            // txtComFDelay
            // 
            this.txtComFDelay.Location = new System.Drawing.Point(8, 24);
            this.txtComFDelay.Name = "txtComFDelay";
            this.txtComFDelay.Size = new System.Drawing.Size(100, 23);
            this.txtComFDelay.TabIndex = 38;
            this.txtComFDelay.Text = "Time Delay:";
            this.txtComFDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpFloatLimit
            // 
            this.grpFloatLimit.Controls.Add(this.txtFLimDeadband);
            this.grpFloatLimit.Controls.Add(this.txtFLimHighDiff);
            this.grpFloatLimit.Controls.Add(this.txtFLimLowDiff);
            this.grpFloatLimit.Controls.Add(this.nudFLimDeadband);
            this.grpFloatLimit.Controls.Add(this.nudFLimHighDiff);
            this.grpFloatLimit.Controls.Add(this.nudFLimLowDiff);
            this.grpFloatLimit.Controls.Add(this.txtFLimSetRef);
            this.grpFloatLimit.Controls.Add(this.buFLimSetRef);
            this.grpFloatLimit.Controls.Add(this.tbFLimSetRef);
            this.grpFloatLimit.Controls.Add(this.txtFlimDelay);
            this.grpFloatLimit.Controls.Add(this.nudFLimDelay);
            this.grpFloatLimit.Location = new System.Drawing.Point(24, 48);
            this.grpFloatLimit.Name = "grpFloatLimit";
            this.grpFloatLimit.Size = new System.Drawing.Size(352, 184);
            this.grpFloatLimit.TabIndex = 41;
            this.grpFloatLimit.TabStop = false;
            this.grpFloatLimit.Text = "Floating Limit";
            // 
            // txtFLimDeadband
            // 
            this.txtFLimDeadband.Location = new System.Drawing.Point(8, 151);
            this.txtFLimDeadband.Name = "txtFLimDeadband";
            this.txtFLimDeadband.Size = new System.Drawing.Size(120, 23);
            this.txtFLimDeadband.TabIndex = 47;
            this.txtFLimDeadband.Text = "Deadband:";
            this.txtFLimDeadband.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFLimHighDiff
            // 
            this.txtFLimHighDiff.Location = new System.Drawing.Point(8, 119);
            this.txtFLimHighDiff.Name = "txtFLimHighDiff";
            this.txtFLimHighDiff.Size = new System.Drawing.Size(120, 23);
            this.txtFLimHighDiff.TabIndex = 46;
            this.txtFLimHighDiff.Text = "High-diff-limit:";
            this.txtFLimHighDiff.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFLimLowDiff
            // 
            this.txtFLimLowDiff.Location = new System.Drawing.Point(8, 89);
            this.txtFLimLowDiff.Name = "txtFLimLowDiff";
            this.txtFLimLowDiff.Size = new System.Drawing.Size(120, 23);
            this.txtFLimLowDiff.TabIndex = 45;
            this.txtFLimLowDiff.Text = "Low-diff-limit:";
            this.txtFLimLowDiff.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudFLimDeadband
            // 
            this.nudFLimDeadband.DecimalPlaces = 4;
            this.nudFLimDeadband.Location = new System.Drawing.Point(136, 152);
            this.nudFLimDeadband.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudFLimDeadband.Name = "nudFLimDeadband";
            this.nudFLimDeadband.Size = new System.Drawing.Size(80, 20);
            this.nudFLimDeadband.TabIndex = 44;
            // 
            // nudFLimHighDiff
            // 
            this.nudFLimHighDiff.DecimalPlaces = 4;
            this.nudFLimHighDiff.Location = new System.Drawing.Point(136, 120);
            this.nudFLimHighDiff.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudFLimHighDiff.Minimum = new decimal(new int[] {
            4194301,
            0,
            0,
            -2147483648});
            this.nudFLimHighDiff.Name = "nudFLimHighDiff";
            this.nudFLimHighDiff.Size = new System.Drawing.Size(80, 20);
            this.nudFLimHighDiff.TabIndex = 43;
            // 
            // nudFLimLowDiff
            // 
            this.nudFLimLowDiff.DecimalPlaces = 4;
            this.nudFLimLowDiff.Location = new System.Drawing.Point(136, 90);
            this.nudFLimLowDiff.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudFLimLowDiff.Minimum = new decimal(new int[] {
            4194301,
            0,
            0,
            -2147483648});
            this.nudFLimLowDiff.Name = "nudFLimLowDiff";
            this.nudFLimLowDiff.Size = new System.Drawing.Size(80, 20);
            this.nudFLimLowDiff.TabIndex = 42;
            // 
            // txtFLimSetRef
            // 
            this.txtFLimSetRef.Location = new System.Drawing.Point(8, 61);
            this.txtFLimSetRef.Name = "txtFLimSetRef";
            this.txtFLimSetRef.Size = new System.Drawing.Size(120, 23);
            this.txtFLimSetRef.TabIndex = 41;
            this.txtFLimSetRef.Text = "Setpoint Reference:";
            this.txtFLimSetRef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buFLimSetRef
            // 
            this.buFLimSetRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buFLimSetRef.Location = new System.Drawing.Point(312, 62);
            this.buFLimSetRef.Name = "buFLimSetRef";
            this.buFLimSetRef.Size = new System.Drawing.Size(24, 20);
            this.buFLimSetRef.TabIndex = 40;
            this.buFLimSetRef.Text = "...";
            this.buFLimSetRef.Click += new System.EventHandler(this.buFLimSetRef_Click);
            // 
            // tbFLimSetRef
            // 
            this.tbFLimSetRef.Location = new System.Drawing.Point(136, 62);
            this.tbFLimSetRef.Name = "tbFLimSetRef";
            this.tbFLimSetRef.Size = new System.Drawing.Size(168, 20);
            this.tbFLimSetRef.TabIndex = 39;
            // 
            // txtFlimDelay
            // 
            this.txtFlimDelay.Location = new System.Drawing.Point(8, 24);
            this.txtFlimDelay.Name = "txtFlimDelay";
            this.txtFlimDelay.Size = new System.Drawing.Size(100, 23);
            this.txtFlimDelay.TabIndex = 37;
            this.txtFlimDelay.Text = "Time Delay:";
            this.txtFlimDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudFLimDelay
            // 
            this.nudFLimDelay.Location = new System.Drawing.Point(136, 25);
            this.nudFLimDelay.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudFLimDelay.Name = "nudFLimDelay";
            this.nudFLimDelay.Size = new System.Drawing.Size(80, 20);
            this.nudFLimDelay.TabIndex = 38;
            // 
            // grpOoRange
            // 
            this.grpOoRange.Controls.Add(this.txtOoRDeadband);
            this.grpOoRange.Controls.Add(this.txtOoRHigh);
            this.grpOoRange.Controls.Add(this.txtOoRLow);
            this.grpOoRange.Controls.Add(this.nudOoRDeadband);
            this.grpOoRange.Controls.Add(this.nudOoRHigh);
            this.grpOoRange.Controls.Add(this.nudOoRLow);
            this.grpOoRange.Controls.Add(this.txtOoRDelay);
            this.grpOoRange.Controls.Add(this.nudOoRDelay);
            this.grpOoRange.Location = new System.Drawing.Point(24, 56);
            this.grpOoRange.Name = "grpOoRange";
            this.grpOoRange.Size = new System.Drawing.Size(352, 160);
            this.grpOoRange.TabIndex = 42;
            this.grpOoRange.TabStop = false;
            this.grpOoRange.Text = "Out of Range";
            // 
            // txtOoRDeadband
            // 
            this.txtOoRDeadband.Location = new System.Drawing.Point(8, 120);
            this.txtOoRDeadband.Name = "txtOoRDeadband";
            this.txtOoRDeadband.Size = new System.Drawing.Size(120, 23);
            this.txtOoRDeadband.TabIndex = 53;
            this.txtOoRDeadband.Text = "Deadband:";
            this.txtOoRDeadband.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOoRHigh
            // 
            this.txtOoRHigh.Location = new System.Drawing.Point(8, 88);
            this.txtOoRHigh.Name = "txtOoRHigh";
            this.txtOoRHigh.Size = new System.Drawing.Size(120, 23);
            this.txtOoRHigh.TabIndex = 52;
            this.txtOoRHigh.Text = "High-limit:";
            this.txtOoRHigh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOoRLow
            // 
            this.txtOoRLow.Location = new System.Drawing.Point(8, 56);
            this.txtOoRLow.Name = "txtOoRLow";
            this.txtOoRLow.Size = new System.Drawing.Size(120, 23);
            this.txtOoRLow.TabIndex = 51;
            this.txtOoRLow.Text = "Low-limit:";
            this.txtOoRLow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudOoRDeadband
            // 
            this.nudOoRDeadband.DecimalPlaces = 4;
            this.nudOoRDeadband.Location = new System.Drawing.Point(136, 120);
            this.nudOoRDeadband.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudOoRDeadband.Name = "nudOoRDeadband";
            this.nudOoRDeadband.Size = new System.Drawing.Size(80, 20);
            this.nudOoRDeadband.TabIndex = 50;
            // 
            // nudOoRHigh
            // 
            this.nudOoRHigh.DecimalPlaces = 4;
            this.nudOoRHigh.Location = new System.Drawing.Point(136, 88);
            this.nudOoRHigh.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudOoRHigh.Minimum = new decimal(new int[] {
            4194301,
            0,
            0,
            -2147483648});
            this.nudOoRHigh.Name = "nudOoRHigh";
            this.nudOoRHigh.Size = new System.Drawing.Size(80, 20);
            this.nudOoRHigh.TabIndex = 49;
            // 
            // nudOoRLow
            // 
            this.nudOoRLow.DecimalPlaces = 4;
            this.nudOoRLow.Location = new System.Drawing.Point(136, 56);
            this.nudOoRLow.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudOoRLow.Minimum = new decimal(new int[] {
            4194301,
            0,
            0,
            -2147483648});
            this.nudOoRLow.Name = "nudOoRLow";
            this.nudOoRLow.Size = new System.Drawing.Size(80, 20);
            this.nudOoRLow.TabIndex = 48;
            // 
            // txtOoRDelay
            // 
            this.txtOoRDelay.Location = new System.Drawing.Point(8, 24);
            this.txtOoRDelay.Name = "txtOoRDelay";
            this.txtOoRDelay.Size = new System.Drawing.Size(100, 23);
            this.txtOoRDelay.TabIndex = 37;
            this.txtOoRDelay.Text = "Time Delay:";
            this.txtOoRDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudOoRDelay
            // 
            this.nudOoRDelay.Location = new System.Drawing.Point(136, 24);
            this.nudOoRDelay.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudOoRDelay.Name = "nudOoRDelay";
            this.nudOoRDelay.Size = new System.Drawing.Size(80, 20);
            this.nudOoRDelay.TabIndex = 38;
            // 
            // grpBufReady
            // 
            this.grpBufReady.Controls.Add(this.txtBRThreshold);
            this.grpBufReady.Controls.Add(this.nudBRThreshold);
            this.grpBufReady.Controls.Add(this.txtBRPrevCount);
            this.grpBufReady.Controls.Add(this.nudBRPrevCount);
            this.grpBufReady.Location = new System.Drawing.Point(24, 56);
            this.grpBufReady.Name = "grpBufReady";
            this.grpBufReady.Size = new System.Drawing.Size(344, 96);
            this.grpBufReady.TabIndex = 43;
            this.grpBufReady.TabStop = false;
            this.grpBufReady.Text = "Buffer ready";
            // 
            // txtBRThreshold
            // 
            this.txtBRThreshold.Location = new System.Drawing.Point(8, 24);
            this.txtBRThreshold.Name = "txtBRThreshold";
            this.txtBRThreshold.Size = new System.Drawing.Size(128, 23);
            this.txtBRThreshold.TabIndex = 41;
            this.txtBRThreshold.Text = "Notification Threshold:";
            this.txtBRThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudBRThreshold
            // 
            this.nudBRThreshold.Location = new System.Drawing.Point(144, 24);
            this.nudBRThreshold.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudBRThreshold.Name = "nudBRThreshold";
            this.nudBRThreshold.Size = new System.Drawing.Size(104, 20);
            this.nudBRThreshold.TabIndex = 42;
            // 
            // txtBRPrevCount
            // 
            this.txtBRPrevCount.Location = new System.Drawing.Point(8, 56);
            this.txtBRPrevCount.Name = "txtBRPrevCount";
            this.txtBRPrevCount.Size = new System.Drawing.Size(128, 32);
            this.txtBRPrevCount.TabIndex = 39;
            this.txtBRPrevCount.Text = "Previous Notification Count:";
            this.txtBRPrevCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudBRPrevCount
            // 
            this.nudBRPrevCount.Location = new System.Drawing.Point(144, 62);
            this.nudBRPrevCount.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudBRPrevCount.Name = "nudBRPrevCount";
            this.nudBRPrevCount.Size = new System.Drawing.Size(104, 20);
            this.nudBRPrevCount.TabIndex = 40;
            // 
            // grpUnsigned
            // 
            this.grpUnsigned.Controls.Add(this.txtUnsHigh);
            this.grpUnsigned.Controls.Add(this.nudUnsHigh);
            this.grpUnsigned.Controls.Add(this.txtUnsLow);
            this.grpUnsigned.Controls.Add(this.nudUnsLow);
            this.grpUnsigned.Controls.Add(this.txtUnsDelay);
            this.grpUnsigned.Controls.Add(this.nudUnsDelay);
            this.grpUnsigned.Location = new System.Drawing.Point(24, 56);
            this.grpUnsigned.Name = "grpUnsigned";
            this.grpUnsigned.Size = new System.Drawing.Size(352, 128);
            this.grpUnsigned.TabIndex = 44;
            this.grpUnsigned.TabStop = false;
            this.grpUnsigned.Text = "Unsigned Range";
            // 
            // txtUnsHigh
            // 
            this.txtUnsHigh.Location = new System.Drawing.Point(8, 88);
            this.txtUnsHigh.Name = "txtUnsHigh";
            this.txtUnsHigh.Size = new System.Drawing.Size(100, 23);
            this.txtUnsHigh.TabIndex = 41;
            this.txtUnsHigh.Text = "High Limit:";
            this.txtUnsHigh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudUnsHigh
            // 
            this.nudUnsHigh.Location = new System.Drawing.Point(136, 88);
            this.nudUnsHigh.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudUnsHigh.Name = "nudUnsHigh";
            this.nudUnsHigh.Size = new System.Drawing.Size(80, 20);
            this.nudUnsHigh.TabIndex = 42;
            // 
            // txtUnsLow
            // 
            this.txtUnsLow.Location = new System.Drawing.Point(8, 56);
            this.txtUnsLow.Name = "txtUnsLow";
            this.txtUnsLow.Size = new System.Drawing.Size(100, 23);
            this.txtUnsLow.TabIndex = 39;
            this.txtUnsLow.Text = "Low Limit:";
            this.txtUnsLow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudUnsLow
            // 
            this.nudUnsLow.Location = new System.Drawing.Point(136, 56);
            this.nudUnsLow.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudUnsLow.Name = "nudUnsLow";
            this.nudUnsLow.Size = new System.Drawing.Size(80, 20);
            this.nudUnsLow.TabIndex = 40;
            // 
            // txtUnsDelay
            // 
            this.txtUnsDelay.Location = new System.Drawing.Point(8, 24);
            this.txtUnsDelay.Name = "txtUnsDelay";
            this.txtUnsDelay.Size = new System.Drawing.Size(100, 23);
            this.txtUnsDelay.TabIndex = 37;
            this.txtUnsDelay.Text = "Time Delay:";
            this.txtUnsDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudUnsDelay
            // 
            this.nudUnsDelay.Location = new System.Drawing.Point(136, 24);
            this.nudUnsDelay.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudUnsDelay.Name = "nudUnsDelay";
            this.nudUnsDelay.Size = new System.Drawing.Size(80, 20);
            this.nudUnsDelay.TabIndex = 38;
            // 
            // grpCOV
            // 
            this.grpCOV.Controls.Add(this.nudCovCriteria);
            this.grpCOV.Controls.Add(this.tbCovCriteria);
            this.grpCOV.Controls.Add(this.txtCovCriteria);
            this.grpCOV.Controls.Add(this.cbbCovType);
            this.grpCOV.Controls.Add(this.txtCovType);
            this.grpCOV.Controls.Add(this.txtCovDelay);
            this.grpCOV.Controls.Add(this.nudCovDelay);
            this.grpCOV.Location = new System.Drawing.Point(24, 56);
            this.grpCOV.Name = "grpCOV";
            this.grpCOV.Size = new System.Drawing.Size(352, 128);
            this.grpCOV.TabIndex = 45;
            this.grpCOV.TabStop = false;
            this.grpCOV.Text = "Change of Value";
            // 
            // nudCovCriteria
            // 
            this.nudCovCriteria.DecimalPlaces = 4;
            this.nudCovCriteria.Location = new System.Drawing.Point(136, 88);
            this.nudCovCriteria.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nudCovCriteria.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudCovCriteria.Name = "nudCovCriteria";
            this.nudCovCriteria.Size = new System.Drawing.Size(120, 20);
            this.nudCovCriteria.TabIndex = 45;
            // 
            // tbCovCriteria
            // 
            this.tbCovCriteria.Location = new System.Drawing.Point(136, 89);
            this.tbCovCriteria.Name = "tbCovCriteria";
            this.tbCovCriteria.Size = new System.Drawing.Size(120, 20);
            this.tbCovCriteria.TabIndex = 44;
            // 
            // txtCovCriteria
            // 
            this.txtCovCriteria.Location = new System.Drawing.Point(8, 88);
            this.txtCovCriteria.Name = "txtCovCriteria";
            this.txtCovCriteria.Size = new System.Drawing.Size(120, 23);
            this.txtCovCriteria.TabIndex = 43;
            this.txtCovCriteria.Text = "COV-Criteria:";
            this.txtCovCriteria.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbbCovType
            // 
            this.cbbCovType.Items.AddRange(new object[] {
            "Bitstring",
            "Real"});
            this.cbbCovType.Location = new System.Drawing.Point(136, 56);
            this.cbbCovType.Name = "cbbCovType";
            this.cbbCovType.Size = new System.Drawing.Size(96, 21);
            this.cbbCovType.TabIndex = 42;
            this.cbbCovType.Text = "Bitstring";
            this.cbbCovType.SelectedIndexChanged += new System.EventHandler(this.cbbCovType_SelectedIndexChanged);
            // 
            // txtCovType
            // 
            this.txtCovType.Location = new System.Drawing.Point(8, 56);
            this.txtCovType.Name = "txtCovType";
            this.txtCovType.Size = new System.Drawing.Size(120, 23);
            this.txtCovType.TabIndex = 41;
            this.txtCovType.Text = "Type of COV-Criteria:";
            this.txtCovType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCovDelay
            // 
            this.txtCovDelay.Location = new System.Drawing.Point(8, 24);
            this.txtCovDelay.Name = "txtCovDelay";
            this.txtCovDelay.Size = new System.Drawing.Size(100, 23);
            this.txtCovDelay.TabIndex = 39;
            this.txtCovDelay.Text = "Time Delay:";
            this.txtCovDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCovDelay
            // 
            this.nudCovDelay.Location = new System.Drawing.Point(136, 25);
            this.nudCovDelay.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudCovDelay.Name = "nudCovDelay";
            this.nudCovDelay.Size = new System.Drawing.Size(96, 20);
            this.nudCovDelay.TabIndex = 40;
            // 
            // grpExtended
            // 
            this.grpExtended.Controls.Add(this.buExtParams);
            this.grpExtended.Controls.Add(this.txtExtParams);
            this.grpExtended.Controls.Add(this.tbExtParams);
            this.grpExtended.Controls.Add(this.txtExtEvtType);
            this.grpExtended.Controls.Add(this.nudExtEvtType);
            this.grpExtended.Controls.Add(this.txtExtVendorId);
            this.grpExtended.Controls.Add(this.nudExtVendorId);
            this.grpExtended.Location = new System.Drawing.Point(24, 56);
            this.grpExtended.Name = "grpExtended";
            this.grpExtended.Size = new System.Drawing.Size(352, 120);
            this.grpExtended.TabIndex = 46;
            this.grpExtended.TabStop = false;
            this.grpExtended.Text = "Extended";
            // 
            // buExtParams
            // 
            this.buExtParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buExtParams.Location = new System.Drawing.Point(312, 80);
            this.buExtParams.Name = "buExtParams";
            this.buExtParams.Size = new System.Drawing.Size(24, 20);
            this.buExtParams.TabIndex = 47;
            this.buExtParams.Text = "...";
            this.buExtParams.Click += new System.EventHandler(this.buExtParams_Click);
            // 
            // txtExtParams
            // 
            this.txtExtParams.Location = new System.Drawing.Point(8, 79);
            this.txtExtParams.Name = "txtExtParams";
            this.txtExtParams.Size = new System.Drawing.Size(100, 23);
            this.txtExtParams.TabIndex = 46;
            this.txtExtParams.Text = "Parameters:";
            this.txtExtParams.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbExtParams
            // 
            this.tbExtParams.Location = new System.Drawing.Point(136, 80);
            this.tbExtParams.Name = "tbExtParams";
            this.tbExtParams.Size = new System.Drawing.Size(168, 20);
            this.tbExtParams.TabIndex = 45;
            // 
            // txtExtEvtType
            // 
            this.txtExtEvtType.Location = new System.Drawing.Point(8, 48);
            this.txtExtEvtType.Name = "txtExtEvtType";
            this.txtExtEvtType.Size = new System.Drawing.Size(100, 23);
            this.txtExtEvtType.TabIndex = 43;
            this.txtExtEvtType.Text = "Event Type:";
            this.txtExtEvtType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudExtEvtType
            // 
            this.nudExtEvtType.Location = new System.Drawing.Point(136, 48);
            this.nudExtEvtType.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudExtEvtType.Name = "nudExtEvtType";
            this.nudExtEvtType.Size = new System.Drawing.Size(80, 20);
            this.nudExtEvtType.TabIndex = 44;
            // 
            // txtExtVendorId
            // 
            this.txtExtVendorId.Location = new System.Drawing.Point(8, 16);
            this.txtExtVendorId.Name = "txtExtVendorId";
            this.txtExtVendorId.Size = new System.Drawing.Size(100, 23);
            this.txtExtVendorId.TabIndex = 41;
            this.txtExtVendorId.Text = "Vendor ID:";
            this.txtExtVendorId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudExtVendorId
            // 
            this.nudExtVendorId.Location = new System.Drawing.Point(136, 16);
            this.nudExtVendorId.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudExtVendorId.Name = "nudExtVendorId";
            this.nudExtVendorId.Size = new System.Drawing.Size(80, 20);
            this.nudExtVendorId.TabIndex = 42;
            // 
            // frmBACnetEventParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(386, 295);
            this.Controls.Add(this.grpExtended);
            this.Controls.Add(this.grpCOV);
            this.Controls.Add(this.grpUnsigned);
            this.Controls.Add(this.grpBufReady);
            this.Controls.Add(this.grpOoRange);
            this.Controls.Add(this.grpFloatLimit);
            this.Controls.Add(this.grpCoState);
            this.Controls.Add(this.grpBitstring);
            this.Controls.Add(this.txtEventType);
            this.Controls.Add(this.cbbEventType);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.grpComFailure);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetEventParameter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetEventParameter";
            this.Load += new System.EventHandler(this.frmBACnetEventParameter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudBitstrDelay)).EndInit();
            this.grpBitstring.ResumeLayout(false);
            this.grpBitstring.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBitCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCoStateDelay)).EndInit();
            this.grpCoState.ResumeLayout(false);
            this.grpCoState.PerformLayout();
            this.grpComFailure.ResumeLayout(false);
            this.grpComFailure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudComFDelay)).EndInit();
            this.grpFloatLimit.ResumeLayout(false);
            this.grpFloatLimit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimDeadband)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimHighDiff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimLowDiff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFLimDelay)).EndInit();
            this.grpOoRange.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRDeadband)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOoRDelay)).EndInit();
            this.grpBufReady.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBRThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBRPrevCount)).EndInit();
            this.grpUnsigned.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnsDelay)).EndInit();
            this.grpCOV.ResumeLayout(false);
            this.grpCOV.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCovCriteria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCovDelay)).EndInit();
            this.grpExtended.ResumeLayout(false);
            this.grpExtended.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudExtEvtType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExtVendorId)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


		#region (Un-)Load functions 

		/// <summary>
		/// Wired to the form's Load event, so it runs once when the dialog is first shown. The
		/// combo box must be filled before ScanPropertyString runs, because the scan selects an
		/// item by reference from the same BACnetEventTypes.EventTypes entries.
		/// </summary>
		private void frmBACnetEventParameter_Load( object sender, System.EventArgs e )
		{
			// Enter triggers bu_OK_Click and Esc cancels, which leaves sProperty as it was
			// scanned.
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;

      // No DisplayMember is set, so each entry is shown through its ToString while SelectedItem
      // stays the ObjectPropertyType itself.
      foreach (ObjectPropertyType o in BACnetEventTypes.EventTypes)
      {
        cbbEventType.Items.Add(o);
      }
      // Fires cbbEventType_SelectedIndexChanged, so only the first event type's group stays
      // visible. BACnetEventTypes.EventTypes must not be empty here.
      cbbEventType.SelectedIndex = 0;
      // Stepping through index 1 before 0 makes SelectedIndexChanged fire for index 0 even when
      // the combo box already selected "Bitstring" from its designer text. That hides
      // nudCovCriteria, which sits under tbCovCriteria.
      cbbCovType.SelectedIndex = 1;
	  cbbCovType.SelectedIndex = 0;

      

      // A parse failure is only logged. The dialog still opens, with whatever controls were set
      // before the exception.
      try
      {
        // set controls to values
        ScanPropertyString();
      }
      catch (Exception ex)
      {
        log.Error("frmBACnetEventParameter_Load", ex);
      }
		}

		
		/// <summary>
		/// BuildPropertyString writes sProperty before the dialog closes, so the caller reads the
		/// new string after ShowDialog returns OK.
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// Get the values from the controls and close with dialog result OK
			BuildPropertyString();
			// Setting DialogResult closes the modal dialog. bu_OK has no designer DialogResult, so
			// this line is what ends it.
			this.DialogResult = DialogResult.OK;
		}

    #endregion

    #region special functions

    /// <summary>
    /// Runs for user choices and also when ScanPropertyString assigns SelectedItem, so a parsed
    /// type switches the visible group at once.
    /// </summary>
    private void cbbEventType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // All groups share roughly the same position on the form and overlap. Every group is hidden
      // first so that at most one shows.
      grpBitstring.Hide();
      grpCoState.Hide();
      grpComFailure.Hide();
      grpFloatLimit.Hide();
      grpOoRange.Hide();
      grpBufReady.Hide();
      grpUnsigned.Hide();
      grpCOV.Hide();
      grpExtended.Hide();

      // SelectedItem is cast directly. The combo box must hold only ObjectPropertyType entries,
      // which _Load adds.
      ObjectPropertyType eventType = (ObjectPropertyType)cbbEventType.SelectedItem;
      // A type number without a case here leaves every group hidden.
      switch (eventType.type)
      {
        case 0: // change of bitstring
          grpBitstring.Show();
          break;
        case 1: // change of state
          grpCoState.Show();
          break;
        case 2: // change of value
          grpCOV.Show();
          break;
        case 3: // command failure
          grpComFailure.Show();
          break;
        case 4: // floating limit
          grpFloatLimit.Show();
          break;
        case 5: // out of range
          grpOoRange.Show();
          break;
        // Types 6 to 8 show no parameter group.
        case 6:
          break;
        case 7:
          break;
        case 8:
          break;
        case 9: // extended
          grpExtended.Show();
          break;
        case 10: // buffer ready
          grpBufReady.Show();
          break;
        case 11: // unsigned range
          grpUnsigned.Show();
          break;
      }
    }

    /// <summary>
    /// Returns null when no entry of BACnetEventTypes.EventTypes has the given type number.
    /// </summary>
    private ObjectPropertyType GetEventItem(int type)
    {
      // Linear search; if several entries share a type number, the first one in EventTypes wins.
      foreach (ObjectPropertyType o in BACnetEventTypes.EventTypes)
      {
        if (o.type == type)
          return o;
      }

      return null;
    }

    /// <summary>
    /// Cancel in the sub-dialog leaves tbBitList untouched; only OK copies the edited string back.
    /// </summary>
    private void buBitList_Click(object sender, EventArgs e)
    {
      frmEVPBitStringList formList = new frmEVPBitStringList();
      // The sub-dialog gets the current bit count so it works with bitstrings of that length.
      formList.BitCount = Convert.ToUInt32(nudBitCount.Value);
      formList.SetPropertyString(tbBitList.Text);

      if (formList.ShowDialog(this) == DialogResult.OK)
      {
        tbBitList.Text = formList.GetPropertyString();
      }
    }

    /// <summary>
    /// Same round trip as the bit list: the text box content goes in through SetPropertyString and
    /// comes back only when the list dialog ends with OK.
    /// </summary>
    private void buPropStates_Click(object sender, EventArgs e)
    {
      frmEVPPropertyStateList formList = new frmEVPPropertyStateList();
      formList.SetPropertyString(tbPropStates.Text);

      if (formList.ShowDialog(this) == DialogResult.OK)
      {
        tbPropStates.Text = formList.GetPropertyString();
      }
    }

    /// <summary>
    /// Command failure and floating limit both edit a device object property reference with the
    /// same dialog type; each handler reads and writes only its own text box.
    /// </summary>
    private void buComFPropRef_Click(object sender, EventArgs e)
    {
      frmBACnetDevObjPropReference formRef = new frmBACnetDevObjPropReference();
      formRef.SetPropertyString(tbComFPropRef.Text);

      if (formRef.ShowDialog(this) == DialogResult.OK)
      {
        tbComFPropRef.Text = formRef.GetPropertyString();
      }
    }


    private void buFLimSetRef_Click(object sender, EventArgs e)
    {
      frmBACnetDevObjPropReference formRef = new frmBACnetDevObjPropReference();
      formRef.SetPropertyString(tbFLimSetRef.Text);

      if (formRef.ShowDialog(this) == DialogResult.OK)
      {
        tbFLimSetRef.Text = formRef.GetPropertyString();
      }
    }

    /// <summary>
    /// BuildPropertyString reads the same SelectedIndex to decide whether the real value or the
    /// bitstring text is written, so the editor that is visible is the one that gets saved.
    /// </summary>
    private void cbbCovType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Every index other than 1, including -1 with no selection, shows the bitstring text box.
      int type = cbbCovType.SelectedIndex;
      switch (type)
      {
        case 1: // real
          nudCovCriteria.Show();
          tbCovCriteria.Hide();
          break;
        case 0: // bitstring
        default:
          nudCovCriteria.Hide();
          tbCovCriteria.Show();
          break;
      }
    }


    /// <summary>
    /// The extended parameter list takes the same round trip through its own sub-dialog.
    /// </summary>
    private void buExtParams_Click(object sender, EventArgs e)
    {
      frmEVPExtendedParamList formList = new frmEVPExtendedParamList();
      formList.SetPropertyString(tbExtParams.Text);

      if (formList.ShowDialog(this) == DialogResult.OK)
      {
        tbExtParams.Text = formList.GetPropertyString();
      }
    }

    #endregion

    #region abstract DatatypeBaseForm functions

    /// <summary>
    /// Parses sProperty into the controls and never returns false. A bad value can leave controls
    /// at their defaults, be logged here, or propagate to frmBACnetEventParameter_Load, which logs
    /// it. sProperty itself changes only to "" for empty input or to its bracket-stripped form.
    /// </summary>
    protected override bool ScanPropertyString()
    {
      // "---" is treated like an empty setting. The dialog then keeps its defaults and later
      // writes a full string.
      if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
      {
        sProperty = "";
        return true;
      }
      // The stripped result is tested again, so input that reduces to nothing is handled like an
      // empty setting.
      sProperty = DeleteUnusedBrackets(sProperty);
      if (string.IsNullOrEmpty(sProperty))
      {
        sProperty = "";
        return true;
      }

      //select evet type
      string sEvtType = sProperty.Substring(sProperty.IndexOf("[", 0, 1) + 1, 2);
      // Everything after the first "]" is the parameter part, still wrapped in its brackets.
      string sPara = sProperty.Substring(sProperty.IndexOf("]", 0) + 1);
      // IndexOf("[", 0, 1) looks only at the first character; without a leading "[" it returns -1
      // and the two characters are read from position 0. For "[5] (...)" the two characters are
      // "5]" and this trim leaves "5"; for "[10] (...)" they are "10". Only one- and two-digit
      // type numbers are read.
      sEvtType = sEvtType.TrimEnd("]".ToCharArray());

      int evtType = 0;
      // A non-numeric type falls back to 0, change of bitstring.
      if (IsNumeric(sEvtType))
        evtType = int.Parse(sEvtType);

      //select item in combo box
      cbbEventType.SelectedItem = GetEventItem(evtType);

      //select parameters
      switch (evtType)
      {
        case 0: // change of bitstring
          sPara = DeleteUnusedBrackets(sPara);
          // ScanSequence splits the stripped parameter text into elements and keeps nested
          // sequences, such as the mask here, as single elements. A null result or a different
          // count skips the case.
          string[] cobPara = ScanSequence(sPara);
          // The controls are filled only when the element count matches the event type exactly.
          // Otherwise they keep their defaults and no error is reported.
          if (cobPara != null && cobPara.Length == 3)
          {
            if (IsNumeric(cobPara[0]))
              nudBitstrDelay.Value = int.Parse(cobPara[0]);

            // The bit count comes from the number of mask elements, e.g. mask "(1,0,1)" gives 3.
            // The designer limits nudBitCount to 1..80.
            string[] csBitMask = ScanSequence(DeleteUnusedBrackets(cobPara[1]));
            if (csBitMask != null && csBitMask.Length > 0)
              nudBitCount.Value = csBitMask.Length;
            // Mask and bitstring list are kept together in one text box. BuildPropertyString
            // writes tbBitList back unchanged, so this joined form is what gets saved.
            tbBitList.Text = string.Format("{0},{1}", cobPara[1], cobPara[2]);
          }
          break;
        case 1: // change of state
          sPara = DeleteUnusedBrackets(sPara);
          string[] costPara = ScanSequence(sPara);
          if (costPara != null && costPara.Length == 2)
          {
            if (IsNumeric(costPara[0]))
              nudCoStateDelay.Value = int.Parse(costPara[0]);

            // The raw element may still carry its brackets; BuildPropertyString strips them and
            // wraps the text in a single pair again.
            tbPropStates.Text = costPara[1];
          }
          break;
        case 2: // change of value
          sPara = DeleteUnusedBrackets(sPara);
          string[] covPara = ScanSequence(sPara);
          if (covPara != null && covPara.Length == 2)
          {
            if (IsNumeric(covPara[0]))
              nudCovDelay.Value = int.Parse(covPara[0]);
            
            string criteria = "";
            // The criteria may arrive wrapped in parentheses around its "[n] value" form.
            if (covPara[1].IndexOf("(") == 0)
              criteria = DeleteUnusedBrackets(covPara[1]);
            else
              criteria = covPara[1];

            // One character after "[" selects the criteria type: 0 is bitstring and 1 is real,
            // matching the item order of cbbCovType. Anything non-numeric becomes 0.
            string sType = criteria.Substring(criteria.IndexOf("[", 0, 1) + 1, 1);
            string sValue = criteria.Substring(criteria.IndexOf("]", 0) + 1);
            // Setting SelectedIndex fires cbbCovType_SelectedIndexChanged, so the matching
            // criteria editor becomes visible before it is filled. The combo box has only the
            // items 0 and 1.
            cbbCovType.SelectedIndex = IsNumeric(sType) ? int.Parse(sType) : 0;

            switch (cbbCovType.SelectedIndex)
            {
              case 1: // real
                try
                {
                  // The string stores "." as the decimal separator and is converted to the local
                  // separator decimalSep before parsing. For example, "2.5" becomes "2,5" where
                  // the separator is a comma. BuildPropertyString reverses this.
                  nudCovCriteria.Value = decimal.Parse(sValue.Replace(".", decimalSep));
                }
                catch (FormatException ex)
                {
                  log.Error("ScanPropertyString", ex);
                }
                break;
              case 0: // bitstring
              default:
                // For criteria "[0] (1,0)", "]" is at index 2, sValue is " (1,0)", and the trim
                // leaves "(1,0)".
                tbCovCriteria.Text = sValue.Trim();
                break;
            }
          }
          break;
        case 3: // command failure
          sPara = DeleteUnusedBrackets(sPara);
          string[] cofPara = ScanSequence(sPara);
          if (cofPara != null && cofPara.Length == 2)
          {
            if (IsNumeric(cofPara[0]))
              nudComFDelay.Value = int.Parse(cofPara[0]);
            // Stored as read, brackets included; BuildPropertyString reduces them to one pair.
            tbComFPropRef.Text = cofPara[1];
          }
          break;
        case 4: // floating limit
          sPara = DeleteUnusedBrackets(sPara);
          string[] flimitPara = ScanSequence(sPara);
          if (flimitPara != null && flimitPara.Length == 5)
          {
            if (IsNumeric(flimitPara[0]))
              nudFLimDelay.Value = int.Parse(flimitPara[0]);
            tbFLimSetRef.Text = flimitPara[1];
            try
            {

              // decimal.Parse reads with the current culture, which is why "." is first swapped
              // for decimalSep. For example, "-3.25" becomes "-3,25" under a comma culture.
              nudFLimLowDiff.Value = decimal.Parse(flimitPara[2].Replace(".", decimalSep));
              nudFLimHighDiff.Value = decimal.Parse(flimitPara[3].Replace(".", decimalSep));
              nudFLimDeadband.Value = decimal.Parse(flimitPara[4].Replace(".", decimalSep));
            }
            catch (FormatException ex)
            {
              // A format error in any of the three values resets all three to 0, including those
              // already parsed.
              nudFLimLowDiff.Value = 0;
              nudFLimHighDiff.Value = 0;
              nudFLimDeadband.Value = 0;

              log.Error("ScanPropertyString", ex);
            }
          }
          break;
        case 5: // out of range
          sPara = DeleteUnusedBrackets(sPara);
          string[] oorPara = ScanSequence(sPara);
          if (oorPara != null && oorPara.Length == 4)
          {
            if (IsNumeric(oorPara[0]))
              nudOoRDelay.Value = int.Parse(oorPara[0]);
            try
            {
              nudOoRLow.Value = decimal.Parse(oorPara[1].Replace(".", decimalSep));
              nudOoRHigh.Value = decimal.Parse(oorPara[2].Replace(".", decimalSep));
              nudOoRDeadband.Value = decimal.Parse(oorPara[3].Replace(".", decimalSep));
            }
            catch (FormatException fe)
            {
              // Same rule as floating limit: one bad value resets low, high and deadband together.
              nudOoRLow.Value = 0;
              nudOoRHigh.Value = 0;
              nudOoRDeadband.Value = 0;

              log.Error("ScanPropertyString", fe);
            }
          }
          break;
        case 6:
          break;
        case 7:
          break;
        case 8:
          break;
        case 9: // extended
          sPara = DeleteUnusedBrackets(sPara);
          string[] complexPara = ScanSequence(sPara);
          if (complexPara != null && complexPara.Length == 3)
          {
            if (IsNumeric(complexPara[0]))
              nudExtVendorId.Value = int.Parse(complexPara[0]);
            if (IsNumeric(complexPara[1]))
              nudExtEvtType.Value = int.Parse(complexPara[1]);
            // The third element is kept as raw text for the extended-parameter sub-dialog.
            tbExtParams.Text = complexPara[2];
          }
          break;
        case 10: // buffer ready
          sPara = DeleteUnusedBrackets(sPara);
          string[] buffReadPara = ScanSequence(sPara);
          if (buffReadPara != null && buffReadPara.Length == 2)
          {
            // Buffer ready has no time delay; its two elements are the threshold and the previous
            // count, in that order.
            if (IsNumeric(buffReadPara[0]))
              nudBRThreshold.Value = int.Parse(buffReadPara[0]);
            if (IsNumeric(buffReadPara[1]))
              nudBRPrevCount.Value = int.Parse(buffReadPara[1]);
          }
          break;
        case 11: // unsigned range
          sPara = DeleteUnusedBrackets(sPara);
          string[] unsRangePara = ScanSequence(sPara);
          if (unsRangePara != null && unsRangePara.Length == 3)
          {
            // uint.Parse matches these fields, whose designer maximum is 4294967295.
            if (IsNumeric(unsRangePara[0]))
              nudUnsDelay.Value = uint.Parse(unsRangePara[0]);
            if (IsNumeric(unsRangePara[1]))
              nudUnsLow.Value = uint.Parse(unsRangePara[1]);
            if (IsNumeric(unsRangePara[2]))
              nudUnsHigh.Value = uint.Parse(unsRangePara[2]);
          }
          break;
        default:
          break;
      }
      // Cases 6 to 8 and unknown types read nothing beyond the type itself.
      return true;
    }

    /// <summary>
    /// Writes sProperty from the controls of the selected event type. When sProperty is null or no
    /// event type is selected, it returns false and leaves sProperty unchanged; otherwise it
    /// replaces the old string completely and returns true.
    /// </summary>
    protected override bool BuildPropertyString()
    {
      // If the return value is false don't apply the new property string.
      // Build the property string from the specific controls for this dialog.
      if (sProperty == null)
        return false;

      // Output shape is "([type] (params))". For example, buffer ready with threshold 5 and
      // previous count 0 gives "([10] (5,0))".
      ObjectPropertyType eventType = cbbEventType.SelectedItem as ObjectPropertyType;
      if (eventType == null)
        return false;

      // From here on sProperty is rebuilt piece by piece, so the previous value is gone once this
      // line runs.
      sProperty = "(";

      // For example, type 4 (floating limit) gives "([4] ".
      sProperty += "[" + Convert.ToString(eventType.type) + "] ";

      sProperty += "(";
      switch (eventType.type)
      {
        case 0: // change of bitstring
          // The delay is written first for every type that has one, because ScanPropertyString
          // reads element 0 as the delay.
          sProperty += Convert.ToString(nudBitstrDelay.Value) + ",";
          // An empty list still writes two empty sequences, so ScanPropertyString finds the three
          // elements it requires.
          if (string.IsNullOrEmpty(tbBitList.Text.Trim()))
          {
            sProperty += "(),()";
          }
          else
          {
            // Written without extra brackets because the text already holds the mask and list
            // elements separated by a comma, which the scan splits back into elements 1 and 2.
            sProperty += tbBitList.Text;
          }
          break;
        case 1: // change of state
          sProperty += Convert.ToString(nudCoStateDelay.Value) + ",";
          // Existing outer brackets are stripped before wrapping, so the value ends up in exactly
          // one pair of parentheses.
          sProperty += "(" + DeleteUnusedBrackets(tbPropStates.Text) + ")";
          break;
        case 2: // change of value
          sProperty += Convert.ToString(nudCovDelay.Value) + ",";
          // The criteria type index is written first, matching the "[n] value" form that
          // ScanPropertyString reads.
          sProperty += "[" + Convert.ToString(cbbCovType.SelectedIndex) + "] ";
          switch (cbbCovType.SelectedIndex)
          {
            case 1: // real
              // Turns the local decimal separator back into "." so the stored string does not
              // depend on the culture.
              sProperty += Convert.ToString(nudCovCriteria.Value).Replace(decimalSep, ".");
              break;
            case 0: // bitstring
            default:
              // The bitstring criteria is saved in one pair of parentheses after any outer
              // brackets of the text are removed, giving "[0] (...)" for the scan to read back.
              sProperty += string.Format("({0})", DeleteUnusedBrackets(tbCovCriteria.Text));
              break;
          }
          
          break;
        case 3: // command failure
          sProperty += Convert.ToString(nudComFDelay.Value) + ",";
          // Same single-pair wrapping as the state list.
          sProperty += "(" + DeleteUnusedBrackets(tbComFPropRef.Text) + ")";
          break;
        case 4: // floating limit
          sProperty += Convert.ToString(nudFLimDelay.Value) + ",";
          // The setpoint reference is wrapped like the command-failure reference and followed by
          // the three limit values in the order the scan reads them: low, high, deadband.
          sProperty += "(" + DeleteUnusedBrackets(tbFLimSetRef.Text) + "),";
          // Culture-independent output: 2,5 under a comma culture is written as "2.5", which
          // ScanPropertyString converts back before parsing.
          sProperty += Convert.ToString(nudFLimLowDiff.Value).Replace(decimalSep, ".") + ",";
          sProperty += Convert.ToString(nudFLimHighDiff.Value).Replace(decimalSep, ".") + ",";
          sProperty += Convert.ToString(nudFLimDeadband.Value).Replace(decimalSep, ".");
          break;
        case 5: // out of range
          sProperty += Convert.ToString(nudOoRDelay.Value) + ",";
          // Out of range writes four flat elements: delay, low, high and deadband.
          sProperty += Convert.ToString(nudOoRLow.Value).Replace(decimalSep, ".") + ",";
          sProperty += Convert.ToString(nudOoRHigh.Value).Replace(decimalSep, ".") + ",";
          sProperty += Convert.ToString(nudOoRDeadband.Value).Replace(decimalSep, ".");
          break;
        // Types 6 to 8 have no group and write an empty parameter list, e.g. "([6] ())".
        case 6:
          break;
        case 7:
          break;
        case 8:
          break;
        case 9: // extended
          // Vendor id and event type are written as plain numbers ahead of the wrapped parameter
          // list, giving the three elements the scan expects.
          sProperty += Convert.ToString(nudExtVendorId.Value) + ",";
          sProperty += Convert.ToString(nudExtEvtType.Value) + ",";
          sProperty += "(" + DeleteUnusedBrackets(tbExtParams.Text) + ")";
          break;
        case 10: // buffer ready
          sProperty += Convert.ToString(nudBRThreshold.Value) + ",";
          sProperty += Convert.ToString(nudBRPrevCount.Value);
          break;
        case 11: // unsigned range
          // Unsigned range writes delay, low and high as three plain numbers.
          sProperty += Convert.ToString(nudUnsDelay.Value) + ",";
          sProperty += Convert.ToString(nudUnsLow.Value) + ",";
          sProperty += Convert.ToString(nudUnsHigh.Value);
          break;
      }
      // Closes the parameter list, then the outer parenthesis opened at the start.
      sProperty += ")";
      sProperty += ")";
      return true;
    }

	#endregion
	}
}
