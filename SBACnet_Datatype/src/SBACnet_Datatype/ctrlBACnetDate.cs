/*
 * Edits a BACnet date through four combo boxes: day of week, day of month, month and year, each
 * with unsp. at index 0. ScanPropertyString reads the inherited sPropertyString into the boxes.
 * BuildPropertyString writes their indices back in the form (dow,dd-mm-yyyy), with ? for any unsp.
 * field. Every selection change calls CorrectDate. Once day, month and year form a concrete date,
 * it clamps an impossible day to the month's last day and replaces a chosen day of week with the
 * one that date falls on.
 */
namespace SBACnet_Datatype
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using log4net;
  using SBACnet_Datatype.Strings;

  /// <summary>
  /// Contains all settings for BACnet-Date
  /// </summary>
  public class ctrlBACnetDate : DataTypeBaseCtrl
  {
    #region Attribute

    private static readonly ILog log =
      LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// SelectedIndex is the day number itself: 1 to 31 are days and 32 is last day, so scan and
    /// build both use the index as the value.
    /// </summary>
    private System.Windows.Forms.ComboBox cbDayOfMonth;

    /// <summary>
    /// Index 1 to 12 are January to December, 13 is Odd Month and 14 is Even Month; the index is
    /// the month number that is written out.
    /// </summary>
    private System.Windows.Forms.ComboBox cbMonth;

    private System.Windows.Forms.ComboBox cbYear;

    /// <summary>
    /// Index 1 is Monday through 7 Sunday, the same numbering CorrectDate derives from
    /// DateTime.DayOfWeek.
    /// </summary>
    private System.Windows.Forms.ComboBox cbDayOfWeek;

    private System.Windows.Forms.Label txtDayOfMonth;

    private System.Windows.Forms.Label txtMonth;

    private System.Windows.Forms.Label txtYear;

    private System.Windows.Forms.Label txtDayOfWeek;

    /// <summary>
    /// Lowest listed year, ten years before the current year at construction; a scanned year below
    /// it selects the first listed year.
    /// </summary>
    private int yearMin;

    /// <summary>
    /// Upper bound for scanned years; a larger year selects the last list entry.
    /// </summary>
    private int yearMax;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion

    #region Constructor

    public ctrlBACnetDate()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // calculate min and max value for the year
      DateTime dNow = DateTime.Now;
      int iYear = dNow.Year;

      yearMin = iYear - 10;
      yearMax = 2099;

      cbYear.Items.Clear();
      cbYear.Items.Add("unsp.");

      // The bound is exclusive, so with current year Y the list holds Y-10 through 2098 after
      // unsp.
      for (int i = yearMin; i < yearMax; i++)
      {
        cbYear.Items.Add(Convert.ToString(i));
      }

      // Starts on unsp., so an untouched control writes ? for the year.
      cbYear.SelectedIndex = 0;
    }

    #endregion

    #region clean up ressources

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

    #endregion
    
    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.cbDayOfMonth = new System.Windows.Forms.ComboBox();
      this.cbMonth = new System.Windows.Forms.ComboBox();
      this.cbYear = new System.Windows.Forms.ComboBox();
      this.cbDayOfWeek = new System.Windows.Forms.ComboBox();
      this.txtDayOfMonth = new System.Windows.Forms.Label();
      this.txtMonth = new System.Windows.Forms.Label();
      this.txtYear = new System.Windows.Forms.Label();
      this.txtDayOfWeek = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // cbDayOfMonth
      // 
      this.cbDayOfMonth.Items.AddRange(new object[] {
                  "unsp.",
                  "1",
                  "2",
                  "3",
                  "4",
                  "5",
                  "6",
                  "7",
                  "8",
                  "9",
                  "10",
                  "11",
                  "12",
                  "13",
                  "14",
                  "15",
                  "16",
                  "17",
                  "18",
                  "19",
                  "20",
                  "21",
                  "22",
                  "23",
                  "24",
                  "25",
                  "26",
                  "27",
                  "28",
                  "29",
                  "30",
                  "31",
                  "last day"});
      this.cbDayOfMonth.Location = new System.Drawing.Point(8, 32);
      this.cbDayOfMonth.Name = "cbDayOfMonth";
      this.cbDayOfMonth.Size = new System.Drawing.Size(56, 21);
      this.cbDayOfMonth.TabIndex = 0;
      this.cbDayOfMonth.Text = "unsp.";
      this.cbDayOfMonth.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
      // 
      // cbMonth
      // 
      this.cbMonth.Items.AddRange(new object[] {
                  "unsp.",
                  "January",
                  "February",
                  "March",
                  "April",
                  "May",
                  "June",
                  "July",
                  "August",
                  "September",
                  "October",
                  "November",
                  "December",
                  "Odd Month",
                  "Even Month"});
      this.cbMonth.Location = new System.Drawing.Point(72, 32);
      this.cbMonth.Name = "cbMonth";
      this.cbMonth.Size = new System.Drawing.Size(72, 21);
      this.cbMonth.TabIndex = 1;
      this.cbMonth.Text = "unsp.";
      this.cbMonth.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
      // 
      // cbYear
      // 
      this.cbYear.Location = new System.Drawing.Point(152, 32);
      this.cbYear.Name = "cbYear";
      this.cbYear.Size = new System.Drawing.Size(56, 21);
      this.cbYear.TabIndex = 2;
      this.cbYear.Text = "unsp.";
      this.cbYear.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
      // 
      // cbDayOfWeek
      // 
      this.cbDayOfWeek.Items.AddRange(new object[] {
                  "unsp.",
                  "Monday",
                  "Tuesday",
                  "Wednesday",
                  "Thursday",
                  "Friday",
                  "Saturday",
                  "Sunday"});
      this.cbDayOfWeek.Location = new System.Drawing.Point(216, 32);
      this.cbDayOfWeek.Name = "cbDayOfWeek";
      this.cbDayOfWeek.Size = new System.Drawing.Size(80, 21);
      this.cbDayOfWeek.TabIndex = 3;
      this.cbDayOfWeek.Text = "unsp.";
      this.cbDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
      // 
      // txtDayOfMonth
      // 
      this.txtDayOfMonth.Location = new System.Drawing.Point(8, 8);
      this.txtDayOfMonth.Name = "txtDayOfMonth";
      this.txtDayOfMonth.Size = new System.Drawing.Size(64, 23);
      this.txtDayOfMonth.TabIndex = 4;
      this.txtDayOfMonth.Text = "Day";
      this.txtDayOfMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtMonth
      // 
      this.txtMonth.Location = new System.Drawing.Point(72, 8);
      this.txtMonth.Name = "txtMonth";
      this.txtMonth.Size = new System.Drawing.Size(50, 23);
      this.txtMonth.TabIndex = 5;
      this.txtMonth.Text = "Month";
      this.txtMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtYear
      // 
      this.txtYear.Location = new System.Drawing.Point(152, 8);
      this.txtYear.Name = "txtYear";
      this.txtYear.Size = new System.Drawing.Size(50, 23);
      this.txtYear.TabIndex = 6;
      this.txtYear.Text = "Year";
      this.txtYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtDayOfWeek
      // 
      this.txtDayOfWeek.Location = new System.Drawing.Point(216, 8);
      this.txtDayOfWeek.Name = "txtDayOfWeek";
      this.txtDayOfWeek.Size = new System.Drawing.Size(80, 23);
      this.txtDayOfWeek.TabIndex = 7;
      this.txtDayOfWeek.Text = "Day of Week";
      this.txtDayOfWeek.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ctrlBACnetDate
      // 
      this.Controls.Add(this.txtDayOfWeek);
      this.Controls.Add(this.txtYear);
      this.Controls.Add(this.txtMonth);
      this.Controls.Add(this.txtDayOfMonth);
      this.Controls.Add(this.cbDayOfWeek);
      this.Controls.Add(this.cbYear);
      this.Controls.Add(this.cbMonth);
      this.Controls.Add(this.cbDayOfMonth);
      this.Name = "ctrlBACnetDate";
      this.Size = new System.Drawing.Size(304, 64);
      this.Load += new System.EventHandler(this.ctrlBACnetDate_Load);
      this.ResumeLayout(false);

    }
    #endregion

    #region Control-Methodes

    /// <summary>
    /// Scans the property-string and fills the gui.
    /// Changes will be saved into the buildet property-string.
    /// <br/>The format is:<br/>
    /// (Day of Week-day of month-month-year)
    /// </summary>
    /// <returns></returns>
    protected override bool ScanPropertyString()
    {
      // With no value, with --- or while the control is not on a form, the string is emptied and
      // the boxes keep their current selections.
      if (string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" || this.ParentForm == null)
      {
        sPropertyString = "";
        return true;
      }

      sPropertyString = DeleteUnusedBrackets(sPropertyString);

      if (string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---")
      {
        sPropertyString = "";
        return true;
      }

      // BuildPropertyString puts a comma after the day of week and dashes between the rest;
      // turning commas into dashes lets one split return all four fields.
      sPropertyString = sPropertyString.Replace(",", "-"); // CSV does not work in Datatype

      Char[] delimiter = new Char[] {'-'};
      // For 1,05-03-2030 the parts are 1, 05, 03 and 2030; the count of 4 keeps any further dashes
      // inside the year part.
      string[] scanSplit = sPropertyString.Split(delimiter, 4);
      string sScan = "";

      if (scanSplit != null)
      { // if scan is empty hen set all to empty (unspecified)
        // Any other field count changes no box and still returns true.
        if (scanSplit.Length == 4)
        { // split must be 4

          // 0 = DayOfWeek
          sScan = scanSplit[0].Trim();

          // ? marks an unspecified field and leaves that box as it is instead of resetting it to
          // unsp.; numbers outside 1 to 7 are ignored in the same way.
          if (sScan != "?" && IsNumeric(sScan))
          { // take number
            int iScan = Int32.Parse(sScan);

            if (iScan >= 1 && iScan <= 7)
            {
              // Each assignment like this raises cb_SelectedIndexChanged, so CorrectDate runs
              // after every field is set, while later fields still hold their old values.
              cbDayOfWeek.SelectedIndex = iScan;
            }
          }
          else if (sScan != "?" && !IsNumeric(sScan))
          { // is dayofweek as name?
            int i = 0;
            // FindString matches the first item that begins with the text, so Mon or Monday both
            // select Monday.
            i = cbDayOfWeek.FindString(sScan);

            if (i > -1)
              cbDayOfWeek.SelectedIndex = i;
          }

          // 1 = DayOfMonth
          sScan = scanSplit[1].Trim();

          if (sScan != "?" && IsNumeric(sScan))
          {
            int iScan = Int32.Parse(sScan);

            // 32 is accepted because it selects last day.
            if (iScan >= 1 && iScan <= 32)
            {
              cbDayOfMonth.SelectedIndex = iScan;
            }

          }

          // 2 = month
          sScan = scanSplit[2].Trim();

          if (sScan != "?" && IsNumeric(sScan))
          {
            int iScan = Int32.Parse(sScan);

            // 13 and 14 select Odd Month and Even Month.
            if (iScan >= 1 && iScan <= 14)
            {
              cbMonth.SelectedIndex = iScan;
            }
          }
          else if (sScan != "?" && !IsNumeric(sScan))
          { // is month as name?
            int i = 0;
            i = cbMonth.FindString(sScan);

            if (i > -1)
              cbMonth.SelectedIndex = i;
          }

          // 3 = year
          sScan = scanSplit[3].Trim();

          if (sScan != "?" && IsNumeric(sScan))
          {
            int iScan = Int32.Parse(sScan);

            // Out-of-range years are clamped: below yearMin selects the first listed year at index
            // 1, above yearMax the last entry.
            if (iScan < yearMin)
            {
              cbYear.SelectedIndex = 1;
            }
            else if (iScan > yearMax)
            {
              cbYear.SelectedIndex = cbYear.Items.Count - 1;
            }
            else
            {
              int i = 0;
              i = cbYear.FindString(Convert.ToString(iScan));

              if (i > -1)
                cbYear.SelectedIndex = i;
            }
          }

          // check our date
          CorrectDate();
        }
      }

      return true;
    }

    /// <summary>
    /// Takes the gui to build up the
    /// string for the BACnet.
    /// <br/>The format is:<br/>
    /// (Day of Week-day of month-month-year)
    /// </summary>
    /// <returns></returns>
    protected override bool BuildPropertyString()
    {
      // Monday, 5, March, 2030 gives (1,05-03-2030); with only last day and Odd Month chosen it
      // gives (?,32-13-?).
      sPropertyString = "(";

      if (cbDayOfWeek.SelectedIndex == 0)
      {
        sPropertyString += "?,";
      }
      else
      {
        sPropertyString += Convert.ToString(cbDayOfWeek.SelectedIndex) + ",";
      }

      string sSelected;

      if (cbDayOfMonth.SelectedIndex == 0)
      {
        sPropertyString += "?-";
      }
      else
      {
        sSelected = Convert.ToString(cbDayOfMonth.SelectedIndex);

        // Pads day and month to two digits, so 5 becomes 05.
        if (sSelected.Length == 1)
          sSelected = "0" + sSelected;

        sPropertyString += sSelected + "-";
      }

      if (cbMonth.SelectedIndex == 0)
      {
        sPropertyString += "?-";
      }
      else
      {
        sSelected = Convert.ToString(cbMonth.SelectedIndex);

        if (sSelected.Length == 1)
          sSelected = "0" + sSelected;

        sPropertyString += sSelected + "-";
      }

      if (cbYear.SelectedIndex == 0)
      {
        sPropertyString += "?";
      }
      else
      {
        // The year is written as the selected item's text, not its index.
        sPropertyString += cbYear.Text;
      }

      sPropertyString += ")";

      return true;
    }
    
    #endregion

    #region GUI

    private void ctrlBACnetDate_Load(object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Checks selected date and correct is if necessary.
    /// </summary>
    private void CorrectDate()
    {
      // Set when any field rules out a concrete date, which skips the whole check.
      bool bCheck = false;

      if (!IsNumeric((string)cbDayOfMonth.SelectedItem))
        bCheck = true;

      // Odd Month, Even Month and unsp. fall outside 1 to 12.
      if (cbMonth.SelectedIndex < 1 || cbMonth.SelectedIndex > 12)
        bCheck = true;

      if (!IsNumeric((string)cbYear.SelectedItem))
        bCheck = true;

      if (!bCheck)
      {
        DateTime dDateCheck;

        try
        {
          // Throws ArgumentOutOfRangeException for a day the month lacks, such as 31 in April,
          // which sends control to the clamping branch.
          dDateCheck = new DateTime(
            int.Parse((string)cbYear.SelectedItem),
            cbMonth.SelectedIndex,
            int.Parse((string)cbDayOfMonth.SelectedItem));

          if ((string)cbDayOfWeek.SelectedItem != "unsp.")
          {
            int iWeekDay = (int)dDateCheck.DayOfWeek;

            // DayOfWeek counts Sunday as 0; it is moved to 7 to match the box, where Monday is 1.
            if (iWeekDay == 0)
            {
              iWeekDay = 7;
            }

            cbDayOfWeek.SelectedIndex = iWeekDay;
          }
        }
        catch (ArgumentOutOfRangeException aE)
        {
          log.Warn("CorrectDate", aE);

          // Months with 31 days need no change, since no numeric day in the list exceeds 31.
          switch (cbMonth.SelectedIndex)
          {
            case 1:
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
              break;
            case 2:
              // February
              // https://docs.microsoft.com/en-us/dotnet/api/system.datetime.isleapyear
              int iYear = int.Parse((string)cbYear.SelectedItem);
              int iDays = 28;

              // Leap rule: divisible by 4, and not a century unless also divisible by 400, so 2028
              // gives 29 days while a year divisible by 100 but not 400 gives 28.
              if ((iYear % 4) == 0 && ((iYear % 100 != 0) || iYear % 400 == 0))
              {
                iDays = 29;
              }

              // Day 30 in a non-leap February drops to 28; this assignment raises the change event
              // and so runs CorrectDate again.
              if (cbDayOfMonth.SelectedIndex > iDays)
              {
                cbDayOfMonth.SelectedIndex = iDays;
              }

              break;
            case 4:
            case 6:
            case 9:
            case 11:
              if (cbDayOfMonth.SelectedIndex > 30)
                cbDayOfMonth.SelectedIndex = 30;
              break;
          }

          // check again
          try
          {
            // Repeats the construction after clamping so the day of week can be recomputed; a
            // further failure is only logged and reported in a message box.
            dDateCheck = new DateTime(
              int.Parse((string)cbYear.SelectedItem),
              cbMonth.SelectedIndex,
              int.Parse((string)cbDayOfMonth.SelectedItem));

            if ((string)cbDayOfWeek.SelectedItem != "unsp.")
            {
              int iWeekDay = (int)dDateCheck.DayOfWeek;

              if (iWeekDay == 0)
              {
                iWeekDay = 7;
              }

              cbDayOfWeek.SelectedIndex = iWeekDay;
            }

          }
          catch (Exception e1)
          {
            log.ErrorFormat("Checking {0}", sPropertyString);
            log.Error("CorrectDate", e1);
            MessageBox.Show("Date-Error!");
          }
        }
      }
    }

    #endregion

    #region EventHandlers

    /// <summary>
    /// All four combo boxes share this handler, so every selection, by the user or by code,
    /// re-checks the date.
    /// </summary>
    private void cb_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      CorrectDate();
    }

    #endregion
  }
}
