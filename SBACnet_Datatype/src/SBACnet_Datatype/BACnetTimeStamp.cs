/*
 * Lets the user edit a BACnet timestamp string in one of three tagged forms: "[0]" for a time,
 * "[1]" for a sequence number and "[2]" for a date and time pair. On load, ScanPropertyString
 * parses the inherited sProperty string. It then selects the matching radio button and fills the
 * time control, the date control or the numeric box. Radio button changes run ChangeControls,
 * which shows only the editors for the chosen type. On OK, BuildPropertyString writes the chosen
 * value back into sProperty inside outer parentheses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SBACnet_Datatype.Strings;
using log4net;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Zusammenfassung für frmBACnetTimeStamp.
	/// </summary>
	public class frmBACnetTimeStamp : SBACnet_Datatype.DatatypeBaseForm
	{
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private Panel pa_Seperator_001;
    private Button bu_Cancel;
    private Button bu_OK;
    private GroupBox grpType;
    private RadioButton rbTime;
    private RadioButton rbSequence;
    private RadioButton rbDateTime;
    private SBACnet_Datatype.ctrlBACnetTime ctrlTime;
    private SBACnet_Datatype.ctrlBACnetDate ctrlDate;
    private ExtendedComponents.ExtNumericUpDown nudSequence;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// The values 0, 1 and 2 match the bracketed tag numbers, because ScanPropertyString casts the
    /// parsed tag digit straight to this enum.
    /// </summary>
    private enum StEntryType { TIME = 0, SEQ, DATETIME};

    public frmBACnetTimeStamp()
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();
			ToFlatStyle(this.Controls);
      // Setting Checked raises CheckedChanged, so ChangeControls runs and only the time editor is
      // visible before any string is scanned.
      rbTime.Checked = true;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
		
    private void InitializeComponent()
		{
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.grpType = new System.Windows.Forms.GroupBox();
            this.rbDateTime = new System.Windows.Forms.RadioButton();
            this.rbSequence = new System.Windows.Forms.RadioButton();
            this.rbTime = new System.Windows.Forms.RadioButton();
            this.ctrlTime = new SBACnet_Datatype.ctrlBACnetTime(new decimal(new int[] {
            1,
            0,
            0,
            -2147483648}));
            this.ctrlDate = new SBACnet_Datatype.ctrlBACnetDate();
            this.nudSequence = new ExtendedComponents.ExtNumericUpDown();
            this.grpType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSequence)).BeginInit();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 328);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
            this.pa_Seperator_001.TabIndex = 19;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(248, 352);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(160, 352);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 22;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // grpType
            // 
            this.grpType.Controls.Add(this.rbDateTime);
            this.grpType.Controls.Add(this.rbSequence);
            this.grpType.Controls.Add(this.rbTime);
            this.grpType.Location = new System.Drawing.Point(16, 16);
            this.grpType.Name = "grpType";
            this.grpType.Size = new System.Drawing.Size(304, 128);
            this.grpType.TabIndex = 24;
            this.grpType.TabStop = false;
            this.grpType.Text = "Type of Entry";
            // 
            // rbDateTime
            // 
            this.rbDateTime.Location = new System.Drawing.Point(16, 88);
            this.rbDateTime.Name = "rbDateTime";
            this.rbDateTime.Size = new System.Drawing.Size(152, 24);
            this.rbDateTime.TabIndex = 2;
            this.rbDateTime.Text = "Date and Time";
            this.rbDateTime.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
            // 
            // rbSequence
            // 
            this.rbSequence.Location = new System.Drawing.Point(16, 56);
            this.rbSequence.Name = "rbSequence";
            this.rbSequence.Size = new System.Drawing.Size(152, 24);
            this.rbSequence.TabIndex = 1;
            this.rbSequence.Text = "Sequence Number";
            this.rbSequence.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
            // 
            // rbTime
            // 
            this.rbTime.Location = new System.Drawing.Point(16, 24);
            this.rbTime.Name = "rbTime";
            this.rbTime.Size = new System.Drawing.Size(152, 24);
            this.rbTime.TabIndex = 0;
            this.rbTime.Text = "Time";
            this.rbTime.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
            // 
            // ctrlTime
            // 
            this.ctrlTime.Location = new System.Drawing.Point(16, 224);
            this.ctrlTime.Name = "ctrlTime";
            this.ctrlTime.PropertyString = "(?:?:?.?)";
            this.ctrlTime.Size = new System.Drawing.Size(264, 96);
            this.ctrlTime.TabIndex = 25;
            // 
            // ctrlDate
            // 
            this.ctrlDate.Location = new System.Drawing.Point(16, 152);
            this.ctrlDate.Name = "ctrlDate";
            this.ctrlDate.PropertyString = "(?,?-?-?)";
            this.ctrlDate.Size = new System.Drawing.Size(304, 64);
            this.ctrlDate.TabIndex = 26;
            // 
            // nudSequence
            // 
            this.nudSequence.Location = new System.Drawing.Point(24, 184);
            this.nudSequence.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudSequence.Name = "nudSequence";
            this.nudSequence.Size = new System.Drawing.Size(56, 20);
            this.nudSequence.TabIndex = 27;
            // 
            // frmBACnetTimeStamp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 383);
            this.Controls.Add(this.nudSequence);
            this.Controls.Add(this.ctrlDate);
            this.Controls.Add(this.ctrlTime);
            this.Controls.Add(this.grpType);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetTimeStamp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetTimeStamp";
            this.Load += new System.EventHandler(this.frmBACnetTimeStamp_Load);
            this.grpType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSequence)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


    protected override bool ScanPropertyString()
    {
      // An empty string or "---" means no value. It is normalised to an empty string and counted
      // as success.
      if (string.IsNullOrEmpty(sProperty) || (sProperty == "---"))
      {
          sProperty = "";
          return true;
      }

      // Outer brackets are stripped when "(" comes before the first "[" or there is no "[". For example, "([1]
      // 5)" becomes "[1] 5" before the tag is read.
      if (sProperty.IndexOf("(", 0) < sProperty.IndexOf("[", 0) ||
          (sProperty.IndexOf("[", 0) < 0 && sProperty.IndexOf("(", 0) >= 0))
        sProperty = DeleteUnusedBrackets(sProperty);

      // nothing selected
      if (string.IsNullOrEmpty(sProperty) || (sProperty == "---"))
      {
          sProperty = "";
          return true;
      }

      // The tag is the single character after a "[" at position 0. For example, "[1] 5" gives
      // sIndex "1" and sRest " 5". If position 0 is not "[", IndexOf returns -1 and the first
      // character itself becomes the tag.
      string sIndex = null;
      string sRest = null;

      // index del sequence
      sIndex = sProperty.Substring(sProperty.IndexOf("[", 0, 1) + 1, 1);

      // rest
      sRest = sProperty.Substring(sProperty.IndexOf("]", 0) + 1);

      // index des sequence umwandeln
      int iIndex = -1;
      // A tag that is not a number shows an error box and returns true, leaving every control as
      // it was.
      try
      {
        iIndex = System.Convert.ToInt32(sIndex);
      }
      catch (FormatException ex)
      {
        log.Error("ScanPropertyString", ex);
        MessageBox.Show(this, DtStrings.ERR_PARSE_TIMESTAMP, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
        iIndex = -1;
        return true;
      }

      // Tags outside 0 to 2 are skipped silently, so the Time selection from the constructor
      // stays.
      if (Enum.IsDefined(typeof(StEntryType), iIndex))
      {
        // The radio button is set before filling values, and its CheckedChanged event makes the
        // matching editors visible.
        SetStEntryType((StEntryType)iIndex);

        switch ((StEntryType)iIndex)
        {
          // The rest, leading space included, is passed unchanged to the time control to parse.
          case StEntryType.TIME :       ctrlTime.PropertyString = sRest;
                                        break;
          case StEntryType.SEQ :        sRest = sRest.Trim();
                                        sRest = DeleteUnusedBrackets(sRest);
                                        // If the rest is not numeric, the sequence box keeps its
                                        // previous value.
                                        if (IsNumeric(sRest))
                                        {
                                          nudSequence.Value = int.Parse(sRest);
                                        }
                                        break;
          case StEntryType.DATETIME :   sRest = DeleteUnusedBrackets(sRest);
                                        string[] args = ScanSequence(sRest);
                                        // Exactly two parts are needed: the first goes to the date
                                        // control and the second to the time control. Otherwise
                                        // both keep their values.
                                        if (args != null && args.Length == 2)
                                        {
                                          ctrlDate.PropertyString = args[0];
                                          ctrlTime.PropertyString = args[1];
                                        }
                                        break;
        }
      }
      return true;
    }

    protected override bool BuildPropertyString()
    {
      // A null sProperty is not rebuilt. After ScanPropertyString has run on load, null has
      // already become an empty string.
      if (sProperty == null)
        return false;

      sProperty = "(";

      switch (GetStEntryType())
      {
        case StEntryType.TIME :       string sTime = ctrlTime.PropertyString;
                                      // "(?:?:?.?)" is the time control's unset text, as set in
                                      // the designer. If it is unchanged, no tag is added and the
                                      // result is "()".
                                      if (string.Compare(sTime, "(?:?:?.?)") != 0) 
                                        sProperty += "[0] " + sTime;
                                      break;
        // The number is taken from the box's text, so a value of 5 gives "([1] 5)".
        case StEntryType.SEQ :        sProperty += "[1] " + nudSequence.Text;
                                      break;
        case StEntryType.DATETIME :   string sDate = ctrlDate.PropertyString;
                                      sTime = ctrlTime.PropertyString;

                                      // The pair is written if either part is set, giving "([2]
                                      // (date,time))". If both are still at their unset texts, the
                                      // result is "()".
                                      if ( string.Compare(sTime, "(?:?:?.?)") != 0 || 
                                           string.Compare(sDate, "(?,?-?-?)") != 0 )
                                        sProperty += "[2] ("+sDate+","+sTime+")";
                                      break;
      }
      sProperty = sProperty + ")";

      return true;
    }

    /// <summary>
    /// The string is built before DialogResult is set, because setting DialogResult closes a modal
    /// dialog.
    /// </summary>
    private void bu_OK_Click(object sender, EventArgs e)
    {
      BuildPropertyString();
      DialogResult = DialogResult.OK;
    }

    private void frmBACnetTimeStamp_Load(object sender, EventArgs e)
    {
      // Assigned here so that Enter triggers OK and Esc triggers Cancel.
      AcceptButton = bu_OK;
      CancelButton = bu_Cancel;

      // Any exception during parsing is logged and swallowed, so the dialog still opens with its
      // default selection.
      try { ScanPropertyString(); }
      catch (Exception ex)
      {
        log.Error("frmBACnetTimeStamp_Load", ex);
      }
    }

    /// <summary>
    /// Falls back to DATETIME whenever neither Time nor Sequence is checked.
    /// </summary>
    private StEntryType GetStEntryType()
    {
      if (rbTime.Checked) return StEntryType.TIME;
      if (rbSequence.Checked) return StEntryType.SEQ;
      return StEntryType.DATETIME;
    }

    /// <summary>
    /// All three buttons are cleared first, and each change may raise CheckedChanged and so run
    /// ChangeControls.
    /// </summary>
    private void SetStEntryType(StEntryType type)
    {
      rbTime.Checked = false;
      rbSequence.Checked = false;
      rbDateTime.Checked = false;

      switch (type)
      {
        case StEntryType.TIME: rbTime.Checked = true;
                               break;
        case StEntryType.SEQ: rbSequence.Checked = true;
                              break;
        case StEntryType.DATETIME: rbDateTime.Checked = true;
                                   break;
      }
    }

    /// <summary>
    /// Hides every editor, then shows those for the current type. The date-and-time mode reuses
    /// ctrlTime beside ctrlDate.
    /// </summary>
    private void ChangeControls()
    {
      ctrlDate.Hide();
      ctrlTime.Hide();
      nudSequence.Hide();

      switch (GetStEntryType())
      {
        case StEntryType.TIME:      ctrlTime.Show();
                                    break;
        case StEntryType.SEQ:       nudSequence.Show();
                                    break;
        case StEntryType.DATETIME:  ctrlDate.Show();
                                    ctrlTime.Show();
                                    break;
      }
    }

    /// <summary>
    /// Shared by all three radio buttons, so it runs for both the button being unchecked and the
    /// one being checked.
    /// </summary>
    private void rbButtons_CheckedChanged(object sender, EventArgs e)
    {
      ChangeControls();
    }
	}
}
