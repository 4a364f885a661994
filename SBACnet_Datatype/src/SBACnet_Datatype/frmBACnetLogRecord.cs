/*
 * Edits one log record in a dialog built on DatatypeBaseForm: a timestamp, a typed log datum and
 * optional status flags. On load, the type combo is filled from LogTypes, and the inherited
 * sProperty text is parsed. The timestamp goes to the date and time controls, the datum's "[n]"
 * tag selects the type, and the datum's value goes to the editor that type uses. Changing the type
 * hides every value editor and shows only the matching one; they all sit at the same spot in the
 * group. OK rebuilds sProperty from the controls as "((date,time),([n] value),(flags))", leaving
 * out the flags part when the flags box is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using ExtendedComponents;
using SBACnet_Datatype.Strings;


namespace SBACnet_Datatype
{
  public class frmBACnetLogRecord : DatatypeBaseForm
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);



    /// <summary>
    /// Each entry pairs a display name with the number written in the datum's "[n]" tag. The same
    /// objects fill cbbLdType and are looked up by number when scanning, so the numbers must stay
    /// unique and match the switch cases below.
    /// </summary>
    static ObjectPropertyType[] LogTypes = {new ObjectPropertyType("log-status", 0),
                                            new ObjectPropertyType("boolean-value", 1),
                                            new ObjectPropertyType("real-value", 2),
                                            new ObjectPropertyType("enum-value", 3),
                                            new ObjectPropertyType("unsigned-value", 4),
                                            new ObjectPropertyType("signed-value", 5),
                                            new ObjectPropertyType("bitstring-value", 6),
                                            new ObjectPropertyType("null-value", 7),
                                            new ObjectPropertyType("failure", 8),
                                            new ObjectPropertyType("time-change", 9),
                                            new ObjectPropertyType("any-value", 10)};


    private Button bu_Cancel;
    private Button bu_OK;
    private Panel pa_Seperator_001;
    private GroupBox grpTimstamp;
    private ctrlBACnetDate ctrlTsDate;
    private ctrlBACnetTime ctrlTsTime;
    private GroupBox grpLogDatum;
    private Label txtLdType;
    private ComboBox cbbLdType;
    private ComboBox cbbValue;
    private ExtNumericUpDown nudFloatValue;
    private ExtNumericUpDown nudUnsValue;
    private ExtNumericUpDown nudSignValue;
    private TextBox tbValue;
    private GroupBox grpStatusFlags;
    private Button buStatusFlags;
    private TextBox tbSfFlags;
    private CheckBox cbLsLogDisabled;
    private CheckBox cbLsBuffPurged;
    private Label txtNullValue;
    private ctrlBACnetError ctrlError;
    private Label txtValue;




    private System.ComponentModel.Container components = null;

    public frmBACnetLogRecord()
      : base()
    {
      InitializeComponent();
      ToFlatStyle(this.Controls);

    }

    #region Dispose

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

    #endregion Dispose

    #region Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.bu_Cancel = new System.Windows.Forms.Button();
      this.bu_OK = new System.Windows.Forms.Button();
      this.pa_Seperator_001 = new System.Windows.Forms.Panel();
      this.grpTimstamp = new System.Windows.Forms.GroupBox();
      this.ctrlTsTime = new SBACnet_Datatype.ctrlBACnetTime(new decimal(-1));
      this.ctrlTsDate = new SBACnet_Datatype.ctrlBACnetDate();
      this.grpLogDatum = new System.Windows.Forms.GroupBox();
      this.ctrlError = new SBACnet_Datatype.ctrlBACnetError();
      this.txtNullValue = new System.Windows.Forms.Label();
      this.cbLsBuffPurged = new System.Windows.Forms.CheckBox();
      this.cbLsLogDisabled = new System.Windows.Forms.CheckBox();
      this.tbValue = new System.Windows.Forms.TextBox();
      this.nudSignValue = new ExtendedComponents.ExtNumericUpDown();
      this.nudUnsValue = new ExtendedComponents.ExtNumericUpDown();
      this.nudFloatValue = new ExtendedComponents.ExtNumericUpDown();
      this.cbbValue = new System.Windows.Forms.ComboBox();
      this.txtValue = new System.Windows.Forms.Label();
      this.cbbLdType = new System.Windows.Forms.ComboBox();
      this.txtLdType = new System.Windows.Forms.Label();
      this.grpStatusFlags = new System.Windows.Forms.GroupBox();
      this.buStatusFlags = new System.Windows.Forms.Button();
      this.tbSfFlags = new System.Windows.Forms.TextBox();
      this.grpTimstamp.SuspendLayout();
      this.grpLogDatum.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudSignValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudUnsValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudFloatValue)).BeginInit();
      this.grpStatusFlags.SuspendLayout();
      this.SuspendLayout();
      // 
      // bu_Cancel
      // 
      this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_Cancel.Location = new System.Drawing.Point(256, 480);
      this.bu_Cancel.Name = "bu_Cancel";
      this.bu_Cancel.TabIndex = 2;
      this.bu_Cancel.Text = "Cancel";
      // 
      // bu_OK
      // 
      this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_OK.Location = new System.Drawing.Point(176, 480);
      this.bu_OK.Name = "bu_OK";
      this.bu_OK.TabIndex = 1;
      this.bu_OK.Text = "OK";
      this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
      // 
      // pa_Seperator_001
      // 
      this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pa_Seperator_001.Location = new System.Drawing.Point(8, 472);
      this.pa_Seperator_001.Name = "pa_Seperator_001";
      this.pa_Seperator_001.Size = new System.Drawing.Size(328, 4);
      this.pa_Seperator_001.TabIndex = 24;
      // 
      // grpTimstamp
      // 
      this.grpTimstamp.Controls.Add(this.ctrlTsTime);
      this.grpTimstamp.Controls.Add(this.ctrlTsDate);
      this.grpTimstamp.Location = new System.Drawing.Point(8, 16);
      this.grpTimstamp.Name = "grpTimstamp";
      this.grpTimstamp.Size = new System.Drawing.Size(328, 192);
      this.grpTimstamp.TabIndex = 25;
      this.grpTimstamp.TabStop = false;
      this.grpTimstamp.Text = "Timestamp";
      // 
      // ctrlTsTime
      // 
      this.ctrlTsTime.Location = new System.Drawing.Point(8, 88);
      this.ctrlTsTime.Name = "ctrlTsTime";
      this.ctrlTsTime.PropertyString = "(?:?:?.?)";
      this.ctrlTsTime.Size = new System.Drawing.Size(264, 96);
      this.ctrlTsTime.TabIndex = 1;
      // 
      // ctrlTsDate
      // 
      this.ctrlTsDate.Location = new System.Drawing.Point(8, 24);
      this.ctrlTsDate.Name = "ctrlTsDate";
      this.ctrlTsDate.PropertyString = "(?,?-?-?)";
      this.ctrlTsDate.Size = new System.Drawing.Size(304, 64);
      this.ctrlTsDate.TabIndex = 0;
      // 
      // grpLogDatum
      // 
      this.grpLogDatum.Controls.Add(this.ctrlError);
      this.grpLogDatum.Controls.Add(this.txtNullValue);
      this.grpLogDatum.Controls.Add(this.cbLsBuffPurged);
      this.grpLogDatum.Controls.Add(this.cbLsLogDisabled);
      this.grpLogDatum.Controls.Add(this.tbValue);
      this.grpLogDatum.Controls.Add(this.nudSignValue);
      this.grpLogDatum.Controls.Add(this.nudUnsValue);
      this.grpLogDatum.Controls.Add(this.nudFloatValue);
      this.grpLogDatum.Controls.Add(this.cbbValue);
      this.grpLogDatum.Controls.Add(this.txtValue);
      this.grpLogDatum.Controls.Add(this.cbbLdType);
      this.grpLogDatum.Controls.Add(this.txtLdType);
      this.grpLogDatum.Location = new System.Drawing.Point(8, 216);
      this.grpLogDatum.Name = "grpLogDatum";
      this.grpLogDatum.Size = new System.Drawing.Size(328, 176);
      this.grpLogDatum.TabIndex = 26;
      this.grpLogDatum.TabStop = false;
      this.grpLogDatum.Text = "Log-Datum";
      // 
      // ctrlError
      // 
      this.ctrlError.Location = new System.Drawing.Point(112, 48);
      this.ctrlError.Name = "ctrlError";
      this.ctrlError.PropertyString = "(0,0)";
      this.ctrlError.Size = new System.Drawing.Size(200, 120);
      this.ctrlError.TabIndex = 11;
      // 
      // txtNullValue
      // 
      this.txtNullValue.Location = new System.Drawing.Point(120, 56);
      this.txtNullValue.Name = "txtNullValue";
      this.txtNullValue.TabIndex = 10;
      this.txtNullValue.Text = "NULL";
      this.txtNullValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbLsBuffPurged
      // 
      this.cbLsBuffPurged.Location = new System.Drawing.Point(120, 80);
      this.cbLsBuffPurged.Name = "cbLsBuffPurged";
      this.cbLsBuffPurged.TabIndex = 9;
      this.cbLsBuffPurged.Text = "Buffer purged";
      // 
      // cbLsLogDisabled
      // 
      this.cbLsLogDisabled.Location = new System.Drawing.Point(120, 56);
      this.cbLsLogDisabled.Name = "cbLsLogDisabled";
      this.cbLsLogDisabled.TabIndex = 8;
      this.cbLsLogDisabled.Text = "Log disabled";
      // 
      // tbValue
      // 
      this.tbValue.Location = new System.Drawing.Point(120, 56);
      this.tbValue.Name = "tbValue";
      this.tbValue.Size = new System.Drawing.Size(184, 20);
      this.tbValue.TabIndex = 7;
      this.tbValue.Text = "";
      // 
      // nudSignValue
      // 
      this.nudSignValue.Location = new System.Drawing.Point(120, 56);
      this.nudSignValue.Maximum = new decimal(new int[] {
            int.MaxValue,
            0,
            0,
            0});
      this.nudSignValue.Minimum = new decimal(new int[] {
            int.MinValue,
            0,
            0,
            int.MinValue});
      this.nudSignValue.Name = "nudSignValue";
      this.nudSignValue.Size = new System.Drawing.Size(184, 20);
      this.nudSignValue.TabIndex = 6;
      // 
      // nudUnsValue
      // 
      this.nudUnsValue.Location = new System.Drawing.Point(120, 56);
      this.nudUnsValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
      this.nudUnsValue.Name = "nudUnsValue";
      this.nudUnsValue.Size = new System.Drawing.Size(184, 20);
      this.nudUnsValue.TabIndex = 5;
      // 
      // nudFloatValue
      // 
      this.nudFloatValue.DecimalPlaces = 4;
      this.nudFloatValue.Location = new System.Drawing.Point(120, 56);
      this.nudFloatValue.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
      this.nudFloatValue.Minimum = new decimal(new int[] {
            4194302,
            0,
            0,
            -2147483648});
      this.nudFloatValue.Name = "nudFloatValue";
      this.nudFloatValue.Size = new System.Drawing.Size(184, 20);
      this.nudFloatValue.TabIndex = 4;
      // 
      // cbbValue
      // 
      this.cbbValue.Location = new System.Drawing.Point(120, 56);
      this.cbbValue.Name = "cbbValue";
      this.cbbValue.Size = new System.Drawing.Size(176, 21);
      this.cbbValue.TabIndex = 3;
      // 
      // txtValue
      // 
      this.txtValue.Location = new System.Drawing.Point(8, 56);
      this.txtValue.Name = "txtValue";
      this.txtValue.Size = new System.Drawing.Size(96, 23);
      this.txtValue.TabIndex = 2;
      this.txtValue.Text = "Value:";
      this.txtValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbbLdType
      // 
      this.cbbLdType.Location = new System.Drawing.Point(120, 25);
      this.cbbLdType.Name = "cbbLdType";
      this.cbbLdType.Size = new System.Drawing.Size(184, 21);
      this.cbbLdType.TabIndex = 1;
      this.cbbLdType.SelectedIndexChanged += new System.EventHandler(this.cbbLdType_SelectedIndexChanged);
      // 
      // txtLdType
      // 
      this.txtLdType.Location = new System.Drawing.Point(8, 24);
      this.txtLdType.Name = "txtLdType";
      this.txtLdType.Size = new System.Drawing.Size(96, 23);
      this.txtLdType.TabIndex = 0;
      this.txtLdType.Text = "Type of Value:";
      this.txtLdType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // grpStatusFlags
      // 
      this.grpStatusFlags.Controls.Add(this.buStatusFlags);
      this.grpStatusFlags.Controls.Add(this.tbSfFlags);
      this.grpStatusFlags.Location = new System.Drawing.Point(8, 400);
      this.grpStatusFlags.Name = "grpStatusFlags";
      this.grpStatusFlags.Size = new System.Drawing.Size(328, 64);
      this.grpStatusFlags.TabIndex = 27;
      this.grpStatusFlags.TabStop = false;
      this.grpStatusFlags.Text = "Status Flags";
      // 
      // buStatusFlags
      // 
      this.buStatusFlags.Location = new System.Drawing.Point(16, 24);
      this.buStatusFlags.Name = "buStatusFlags";
      this.buStatusFlags.Size = new System.Drawing.Size(56, 24);
      this.buStatusFlags.TabIndex = 0;
      this.buStatusFlags.Text = "Set";
      this.buStatusFlags.Click += new System.EventHandler(this.buStatusFlags_Click);
      // 
      // tbSfFlags
      // 
      this.tbSfFlags.Location = new System.Drawing.Point(120, 26);
      this.tbSfFlags.Name = "tbSfFlags";
      this.tbSfFlags.Size = new System.Drawing.Size(184, 20);
      this.tbSfFlags.TabIndex = 8;
      this.tbSfFlags.Text = "";
      this.tbSfFlags.TextChanged += new System.EventHandler(this.tbSfFlags_TextChanged);
      // 
      // frmBACnetLogRecord
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.bu_Cancel;
      this.ClientSize = new System.Drawing.Size(346, 511);
      this.Controls.Add(this.grpStatusFlags);
      this.Controls.Add(this.grpLogDatum);
      this.Controls.Add(this.grpTimstamp);
      this.Controls.Add(this.bu_Cancel);
      this.Controls.Add(this.bu_OK);
      this.Controls.Add(this.pa_Seperator_001);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmBACnetLogRecord";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "BACnetLogRecord";
      this.Load += new EventHandler(this.frmBACnetLogRecord_Load);
      this.grpTimstamp.ResumeLayout(false);
      this.grpLogDatum.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudSignValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudUnsValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudFloatValue)).EndInit();
      this.grpStatusFlags.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion Form Designer generated code

    #region Property Handling

    protected override bool ScanPropertyString()
    {

      // init all properties
      if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
      {
        sProperty = "";
        return true;
      }

      // delete all unused brackets from a string (at the beginning and end of a string)
      sProperty = DeleteUnusedBrackets(sProperty);

      // init all properties
      if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
      {
        sProperty = "";
        return true;
      }

      // find the 2 sequences
      string[] element = ScanSequence(sProperty);

      // Fewer than two top-level parts leaves every control as Load set it and still returns true.
      if (element != null && element.Length >= 2)
      {

        // element 1 (Timestamp)
        string e01 = DeleteUnusedBrackets(element[0]);
        if (!string.IsNullOrEmpty(e01))
        {
          string[] element01 = ScanSequence(e01);

          // The timestamp is applied only when it splits into exactly two parts, date then time.
          // Otherwise the controls keep their designer defaults.
          if (element01 != null && element01.Length == 2)
          {
            ctrlTsDate.PropertyString = element01[0];
            ctrlTsTime.PropertyString = element01[1];
          }
        }

        // element 2 (Log-Data)
        string e02 = DeleteUnusedBrackets(element[1]);
        if (!string.IsNullOrEmpty(e02))
        {

          // search for the sequence-ID
          string selid = e02.Substring(e02.IndexOf("[", 0, 1) + 1, 2);


          // extract first property value
          string ppval = e02.Substring(e02.IndexOf("]", 0) + 1);
          ppval = ppval.Trim();

          // get the type of the value
          char[] vbr = { ']' };
          selid = selid.TrimEnd(vbr);

          // set default values
          int iPropertyId = 0;
          // A tag that is not numeric falls back to 0, so the datum is read as log-status.
          if (IsNumeric(selid))
          {
            iPropertyId = int.Parse(selid);
          }

          // Set the properties type.
          for (int i = 0; i < LogTypes.Length; i++)
          {
            if (LogTypes[i].type == iPropertyId)
            {
              cbbLdType.SelectedItem = LogTypes[i];
              break;
            }
          }

          // Set the properties value.
          switch (iPropertyId)
          {
            // log_status
            case 0:
              ppval = DeleteUnusedBrackets(ppval);
              if (!string.IsNullOrEmpty(ppval))
              {
                string[] ls = ScanSequence(ppval);

                // The two parts are the log-disabled and buffer-purged flags in that order. Each
                // is true for "1" or the name of BACnetBoolean.Boolean[1].
                if (ls != null && ls.Length == 2)
                {
                  // ptr[0] = log_Disabled
                  cbLsLogDisabled.Checked = (ls[0] == "1" || ls[0] == BACnetBoolean.Boolean[1].name);

                  // ptr[1] = buffer_purged
                  cbLsBuffPurged.Checked = (ls[1] == "1" || ls[1] == BACnetBoolean.Boolean[1].name);
                }
              }
              break;

            // bool_value
            case 1:
              // Anything other than "1" or the true name, including an empty value, selects
              // Boolean[0].
              if (ppval == "1" || ppval == BACnetBoolean.Boolean[1].name)
                cbbValue.SelectedItem = BACnetBoolean.Boolean[1];
              else
                cbbValue.SelectedItem = BACnetBoolean.Boolean[0];
              break;

            // real_value / double_value
            case 2:
            case 9:
              // An empty value leaves the editor at its previous value.
              if (ppval != "")
              {
                try
                {
                  // The text always uses '.', which is swapped for the local separator before the
                  // culture-dependent conversion; "21.5" becomes "21,5" where the separator is a
                  // comma. A FormatException or a value outside the control's range is handled here.
                  nudFloatValue.Value = Convert.ToDecimal(ppval.Replace(".", decimalSep));
                }
                catch (FormatException ex)
                {
                  nudFloatValue.Value = 0;
                  log.Error("ScanPropertyString", ex);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                  nudFloatValue.Value = 0;
                  log.Error("ScanPropertyString", ex);
                }
              }
              break;

            // enum_value / unsigned_value
            case 3:
            case 4:
              // Decimal.Parse uses the current culture. The control accepts 0 to 4294967295, and a
              // larger number throws from the Value setter; the Load handler catches and logs it,
              // so the fields after this one stay unset.
              nudUnsValue.Value = IsNumeric(ppval)
                                  ? Decimal.Parse(ppval)
                                  : new Decimal(0.0);
              break;

            // signed_value
            case 5:
              decimal dSignValue;
              // Parsing is invariant and integer-only, and a value outside the Int32 range of the
              // control is skipped. In both failure cases the editor keeps its current value
              // instead of throwing.
              if (decimal.TryParse(ppval, NumberStyles.Integer, CultureInfo.InvariantCulture, out dSignValue)
                  && dSignValue >= nudSignValue.Minimum && dSignValue <= nudSignValue.Maximum)
                nudSignValue.Value = dSignValue;
              break;

            // bitstring_value / any_value
            case 6:
            case 10:
              // The brackets are stripped here and added back by BuildPropertyString, so "(1,0,1)"
              // round-trips unchanged.
              tbValue.Text = DeleteUnusedBrackets(ppval);
              break;

            // null_value
            case 7:
              break;

            // error
            case 8:
              ctrlError.PropertyString = ppval;
              break;
          }
        }

        // element 3 (StatusFlags)
        if (element.Length > 2)
        {
          // Setting the text raises TextChanged, which makes the flags box visible.
          tbSfFlags.Text = element[2];
        }
      }
      return true;
    }

    /// <summary>
    /// Builds the whole record from the controls, without reusing any scanned text. With a type-4
    /// datum of 7 and no flags, the result is "((date,time),([4] 7))", with the two control strings
    /// in place of date and time.
    /// </summary>
    protected override bool BuildPropertyString()
    {

      if (sProperty == null)
        return false;

      // C.19.3   Optional Element with a Given Application Tag
      sProperty = "(";
      int iPropertyId;

      // element 0 (Timestamp)
      sProperty += "(" + ctrlTsDate.PropertyString + "," + ctrlTsTime.PropertyString + "),";

      // element 1 (Log-Data)
      iPropertyId = ((ObjectPropertyType)cbbLdType.SelectedItem).type;
      sProperty += "([" + Convert.ToString(iPropertyId) + "] ";

      switch (iPropertyId)
      {
        // log_status
        case 0:
          sProperty += "(";
          sProperty += cbLsLogDisabled.Checked ? "1," : "0,";
          sProperty += cbLsBuffPurged.Checked ? "1" : "0";
          sProperty += ")";
          break;

        // bool_value
        case 1:
          // Writes the selected Boolean item's name, or the typed combo text when nothing is
          // selected.
          sProperty += cbbValue.SelectedItem != null ? ((ObjectPropertyType)cbbValue.SelectedItem).name : cbbValue.Text;
          break;

        // real_value / double_value
        case 2:
        case 9:
          // Converts with the local decimal separator and then swaps it back to '.', the reverse
          // of the scan step.
          sProperty += Convert.ToString(nudFloatValue.Value).Replace(decimalSep, ".");
          break;

        // enum_value / unsigned_value
        case 3:
        case 4:
          sProperty += Convert.ToString(nudUnsValue.Value);
          break;

        // signed_value
        case 5:
          sProperty += Convert.ToString(nudSignValue.Value);
          break;

        // bitstring_value / any_value
        case 6:
        case 10:
          sProperty = sProperty + "(" + tbValue.Text + ")";
          break;

        // null_value
        case 7:
          sProperty += "NULL";
          break;

        // error
        case 8:
          sProperty += ctrlError.PropertyString;
          break;
      }
      sProperty += ")";


      // element 2  (StatusFlags)
      if (tbSfFlags.Text != "")
      {
        sProperty = sProperty + "," + "(" + DeleteUnusedBrackets(tbSfFlags.Text) + ")";
      }

      sProperty += ")";

      return true;
    }

    #endregion Property Handling

    #region Form Events

    private void bu_OK_Click(object sender, EventArgs e)
    {
      // Building before DialogResult is set means sProperty holds the new text when ShowDialog
      // returns.
      BuildPropertyString();
      DialogResult = DialogResult.OK;
    }


    private void frmBACnetLogRecord_Load(object sender, System.EventArgs e)
    {
      // define Button functionality
      AcceptButton = bu_OK;
      CancelButton = bu_Cancel;

      // create Log-Datum
      foreach (ObjectPropertyType pt in LogTypes)
      {
        cbbLdType.Items.Add(pt);
      }

      // Each assignment raises SelectedIndexChanged. The last one leaves log-status selected with
      // its two check boxes shown and every other value editor hidden, before any parsed type
      // replaces it.
      cbbLdType.SelectedIndex = 1;
      cbbLdType.SelectedIndex = 0;

      // create Value (in Log-Datum is a boolean value)
      foreach (ObjectPropertyType pt in BACnetBoolean.Boolean)
      {
        cbbValue.Items.Add(pt);
      }
      // Defaults the boolean editor to Boolean[0], so BuildPropertyString finds a selected item
      // even when no value was scanned.
      cbbValue.SelectedIndex = 0;

      // hide Status-Flags if empty
      tbSfFlags.Hide();


      // get the property string body
      // and convert all necessary things.
      try
      {
        // Parsing runs last because it selects items in cbbLdType and cbbValue, which must already
        // be filled.
        this.ScanPropertyString();
      }
      catch (Exception ex)
      {
        log.Error("frmBACnetLogRecord_Load", ex);
      }
    }

    private void cbbLdType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ObjectPropertyType pt = (ObjectPropertyType)cbbLdType.SelectedItem;

      // All the value editors share one location in the group, so every one is hidden first and
      // only the editor for the chosen type is shown.
      nudFloatValue.Hide();
      cbbValue.Hide();
      nudSignValue.Hide();
      nudUnsValue.Hide();
      cbLsLogDisabled.Hide();
      cbLsBuffPurged.Hide();
      tbValue.Hide();
      txtNullValue.Hide();
      ctrlError.Hide();

      switch (pt.type)
      {
        case 0: // log_status
          cbLsLogDisabled.Show();
          cbLsBuffPurged.Show();
          break;

        case 1: // bool_value
          cbbValue.Show();
          break;

        case 2:  // real_value
        case 9:  // double_value
          nudFloatValue.Show();
          break;

        case 3:  // enum_value
        case 4:  // unsigned_value
          nudUnsValue.Show();
          break;

        case 5: // signed_value
          nudSignValue.Show();
          break;

        case 6:  // bitstring_value
        case 10: // any_value
          tbValue.Show();
          break;

        case 7:  // null_value
          txtNullValue.Show();
          break;

        case 8:  // error
          ctrlError.Show();
          break;
      }
    }

    private void buStatusFlags_Click(object sender, EventArgs e)
    {

      // The current flags text is passed to a nested dialog and copied back only on OK. Cancel
      // leaves the box as it was.
      frmBACnetStatusFlags fbstatusflags = new frmBACnetStatusFlags();

      fbstatusflags.SetPropertyString(tbSfFlags.Text);


      if (fbstatusflags.ShowDialog(this) == DialogResult.OK)
      {
        tbSfFlags.Text = fbstatusflags.GetPropertyString();
      }

    }



    private void tbSfFlags_TextChanged(object sender, EventArgs e)
    {
      // Keeps the box visible only while it holds text; an empty box also means no flags part is
      // written.
      if (tbSfFlags.Text == "") tbSfFlags.Hide();
      else tbSfFlags.Show();
    }
    #endregion Form Events

  }
}
