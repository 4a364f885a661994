/*
 * Edits a pair of limit-enable flags as two check boxes in a fixed dialog built on
 * DatatypeBaseForm. When the form loads, ScanPropertyString parses the inherited sProperty text
 * into the boxes. Pressing OK writes the boxes back into sProperty as "(low,high)", using 1 or 0
 * for each, and closes with DialogResult.OK. The text must be in sProperty before the form loads,
 * and the caller reads the result back from it after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using ExtendedComponents;
using SBACnet_Datatype.Strings;



namespace SBACnet_Datatype
{
  public class frmBACnetLimitEnable : DatatypeBaseForm
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);



    private Panel pa_Seperator_001;
    private Button bu_Cancel;
    private Button bu_OK;
    private CheckBox cbLow;
    private CheckBox cbHigh;

    private System.ComponentModel.Container components = null;

    public frmBACnetLimitEnable()
      : base()
    {
      InitializeComponent();
      // Runs after InitializeComponent because it walks this.Controls, which is filled there.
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
      this.pa_Seperator_001 = new System.Windows.Forms.Panel();
      this.bu_Cancel = new System.Windows.Forms.Button();
      this.bu_OK = new System.Windows.Forms.Button();
      this.cbLow = new System.Windows.Forms.CheckBox();
      this.cbHigh = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // pa_Seperator_001
      // 
      this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pa_Seperator_001.Location = new System.Drawing.Point(8, 64);
      this.pa_Seperator_001.Name = "pa_Seperator_001";
      this.pa_Seperator_001.Size = new System.Drawing.Size(160, 4);
      this.pa_Seperator_001.TabIndex = 19;
      // 
      // bu_Cancel
      // 
      this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_Cancel.Location = new System.Drawing.Point(88, 80);
      this.bu_Cancel.Name = "bu_Cancel";
      this.bu_Cancel.TabIndex = 23;
      this.bu_Cancel.Text = "Cancel";
      // 
      // bu_OK
      // 
      this.bu_OK.Location = new System.Drawing.Point(8, 80);
      this.bu_OK.Name = "bu_OK";
      this.bu_OK.TabIndex = 22;
      this.bu_OK.Text = "OK";
      this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
      // 
      // cbLow
      // 
      this.cbLow.Location = new System.Drawing.Point(8, 8);
      this.cbLow.Name = "cbLow";
      this.cbLow.Size = new System.Drawing.Size(160, 24);
      this.cbLow.TabIndex = 24;
      this.cbLow.Text = "enable Low Limit";
      // 
      // cbHigh
      // 
      this.cbHigh.Location = new System.Drawing.Point(8, 34);
      this.cbHigh.Name = "cbHigh";
      this.cbHigh.Size = new System.Drawing.Size(160, 24);
      this.cbHigh.TabIndex = 25;
      this.cbHigh.Text = "enable High Limit";
      // 
      // frmBACnetLimitEnable
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.bu_Cancel;
      this.ClientSize = new System.Drawing.Size(178, 119);
      this.Controls.Add(this.cbHigh);
      this.Controls.Add(this.cbLow);
      this.Controls.Add(this.bu_Cancel);
      this.Controls.Add(this.bu_OK);
      this.Controls.Add(this.pa_Seperator_001);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmBACnetLimitEnable";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "BACnetLimitEnable";
      this.Load += new EventHandler(this.frmBACnetLimitEnable_Load);
      this.ResumeLayout(false);
    }
    #endregion Form Designer generated code

    #region Property Handling

    // scan all internal properties from the property string
    // return true if it is allowed to close the form now
    protected override bool ScanPropertyString()
    {

      // init all properties
      if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
      {
        sProperty = "";
        return true;
      }

      // delete all unused brackets from a string
      sProperty = DeleteUnusedBrackets(sProperty);

      // init all properties
      if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
      {
        sProperty = "";
        return true;
      }

      // find the 2 sequences
      char[] identifier = new char[] { ','  };
      // A limit of two parts keeps any further commas in the second part: "1,0,1" gives "1" and
      // "0,1", so the high box stays clear. Text without a comma gives one part, shows the parse
      // error and returns false.
      string[] mysequence = sProperty.Split(identifier, 2);
      if (mysequence.Length != 2)
      {
        
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_LIMIT_ENABLE,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }


      try
      {
        // element 1 is the low limit
        mysequence[0] = mysequence[0].Trim();
        // After trimming, only "t", "T" or "1" checks a box. Any other text, including "true" or
        // an empty part, clears it. For example, "T, 0" checks the low box and clears the high
        // box.
        if (mysequence[0] == "t" || mysequence[0] == "T" || mysequence[0] == "1")
          cbLow.Checked = true;
        else
          cbLow.Checked = false;

        // element 2 is the high limit
        mysequence[1] = mysequence[1].Trim();
        if (mysequence[1] == "t" || mysequence[1] == "T" || mysequence[1] == "1")
          cbHigh.Checked = true;
        else
          cbHigh.Checked = false;

      }
      catch (Exception ex)
      {
        log.Error("ScanPropertyString", ex);
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_LIMIT_ENABLE,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    // build the property string from the check boxes
    protected override bool BuildPropertyString()
    {

      // A null sProperty returns false and stays null. Otherwise the string is rebuilt from
      // scratch: low checked and high clear give "(1,0)".
      if (sProperty == null)
        return false;

      sProperty = "(";

      // all elements are transformed to strings and then formatted
      
      if (cbLow.Checked)
        sProperty = sProperty + "1,";
      else
        sProperty = sProperty + "0,";
      
      if (cbHigh.Checked)
        sProperty = sProperty + "1";
      else
        sProperty = sProperty + "0";
      
      sProperty = sProperty + ")";
      
      return true;
    }

    #endregion Property Handling

    #region Form Events

    private void bu_OK_Click(object sender, EventArgs e)
    {
      // Building before DialogResult is set means sProperty already holds the new text when
      // ShowDialog returns. The boolean result is not checked, so the dialog closes with OK either
      // way.
      BuildPropertyString();
      DialogResult = DialogResult.OK;
    }

    private void frmBACnetLimitEnable_Load(object sender, EventArgs e)
    {
      // define Button functionality
      AcceptButton = bu_OK;
      CancelButton = bu_Cancel;

      // get the property string body
      // and convert all necessary things.

      try
      {
        // Parsing happens here rather than in the constructor, so the text has to be set before
        // the form is shown. The false result of a parse error is ignored: the message appears,
        // but the dialog still opens with the boxes as they were.
        this.ScanPropertyString();
      }
      catch (Exception ex)
      {
        log.Error("frmBACnetLimitEnable_Load", ex);
      } 
    }

    #endregion Form Events
  }
}
