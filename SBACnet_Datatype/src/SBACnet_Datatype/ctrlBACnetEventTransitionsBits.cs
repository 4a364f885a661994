namespace SBACnet_Datatype
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using log4net;
  using SBACnet_Datatype.Strings;

  /// <summary>
  /// Contains all settings for BACnet-Event-Transitions-Bit
  /// </summary>
  public class ctrlBACnetEventTransitionsBits : DataTypeBaseCtrl
  {
    #region Attribute

    private static readonly ILog log =
      LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private System.Windows.Forms.CheckBox cb_Normal;

    private System.Windows.Forms.CheckBox cb_Fault;

    private System.Windows.Forms.CheckBox cb_OffNormal;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion

    #region Constructor

    public ctrlBACnetEventTransitionsBits()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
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
      this.cb_Normal = new System.Windows.Forms.CheckBox();
      this.cb_Fault = new System.Windows.Forms.CheckBox();
      this.cb_OffNormal = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // cb_Normal
      // 
      this.cb_Normal.Location = new System.Drawing.Point(8, 56);
      this.cb_Normal.Name = "cb_Normal";
      this.cb_Normal.Size = new System.Drawing.Size(144, 24);
      this.cb_Normal.TabIndex = 26;
      this.cb_Normal.Text = "Normal";
      // 
      // cb_Fault
      // 
      this.cb_Fault.Location = new System.Drawing.Point(8, 32);
      this.cb_Fault.Name = "cb_Fault";
      this.cb_Fault.Size = new System.Drawing.Size(144, 24);
      this.cb_Fault.TabIndex = 25;
      this.cb_Fault.Text = "Fault";
      // 
      // cb_OffNormal
      // 
      this.cb_OffNormal.Location = new System.Drawing.Point(8, 8);
      this.cb_OffNormal.Name = "cb_OffNormal";
      this.cb_OffNormal.Size = new System.Drawing.Size(144, 24);
      this.cb_OffNormal.TabIndex = 24;
      this.cb_OffNormal.Text = "Off-Normal";
      // 
      // ctrlBACnetEventTransitionsBits
      // 
      this.Controls.Add(this.cb_Normal);
      this.Controls.Add(this.cb_Fault);
      this.Controls.Add(this.cb_OffNormal);
      this.Name = "ctrlBACnetEventTransitionsBits";
      this.Size = new System.Drawing.Size(160, 88);
      this.Load += new System.EventHandler(this.ctrlBACnetEventTransitionsBits_Load);
      this.ResumeLayout(false);

    }
    #endregion

    #region property-methodes

    /// <summary>
    /// Scans the property-string and fills the gui.
    /// Changes will be saved into the buildet property-string.
    /// <br/>The format is:<br/>
    /// (TO-OFFNORMAL, TO-FAULT, TO-NORMAL)
    /// </summary>
    /// <returns></returns>
    protected override bool ScanPropertyString()
    {
      // A missing value or "---" counts as empty. The check boxes
      // keep their state and the string becomes "".
      if (string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---")
      {
        sPropertyString = "";
        return true;
      }

      char[] delimiter = new char[]{','};

      // Every round bracket is dropped, so "(1,0,1)" and "1,0,1" read the same.
      sPropertyString = sPropertyString.Replace("(", "");
      sPropertyString = sPropertyString.Replace(")", "");

      // Field order is to-offnormal, to-fault, to-normal, matching the boxes from top to bottom. A
      // limit of 3 puts any further commas into the last field.
      string[] scanSplit = sPropertyString.Split(delimiter, 3);


      // With fewer than three fields the parse error is shown and the boxes stay as they were.
      if (scanSplit.Length != 3)
      {
        MessageBox.Show(this, DtStrings.ERR_PARSE_EVENT_TRANSITION_BITS, DtStrings.WARNING_HEAD, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }

      try
      {
        // TO-OFFNORMAL
        scanSplit[0] = scanSplit[0].Trim();

        // Only "t", "T" or "1" check a box; any other text, such as "0" or "F", clears it.
        if (scanSplit[0] == "t" || scanSplit[0] == "T" || scanSplit[0] == "1")
          cb_OffNormal.Checked = true;
        else
          cb_OffNormal.Checked = false;

        // TO-FAULT
        scanSplit[1] = scanSplit[1].Trim();

        if (scanSplit[1] == "t" || scanSplit[1] == "T" || scanSplit[1] == "1")
          cb_Fault.Checked = true;
        else
          cb_Fault.Checked = false;

        // TO_NORMAL
        scanSplit[2] = scanSplit[2].Trim();

        if (scanSplit[2] == "t" || scanSplit[2] == "T" || scanSplit[2] == "1")
          cb_Normal.Checked = true;
        else
          cb_Normal.Checked = false;
      }
      catch(Exception e1)
      {
        log.ErrorFormat("Checking {0}", sPropertyString);
        log.Error("ScanPropertyString", e1);
        MessageBox.Show(this, DtStrings.ERR_PARSE_EVENT_TRANSITION_BITS, DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Takes the gui to build up the
    /// string for the BACnet.
    /// <br/>The format is:<br/>
    /// (TO-OFFNORMAL, TO-FAULT, TO-NORMAL)
    /// </summary>
    /// <returns></returns>
    protected override bool BuildPropertyString()
    {
      // Only null stops the build. The "" left by ScanPropertyString for an empty value is still
      // built.
      if (sPropertyString == null) return false;

      // Example: Off-Normal and Normal checked, Fault clear gives "(1,0,1)". Every flag is always
      // written, as 1 or 0.
      sPropertyString = "(";

      // TO-OFFNORMAL
      if (cb_OffNormal.Checked)
        sPropertyString += "1,";
      else
        sPropertyString += "0,";

      // TO_FAULT
      if (cb_Fault.Checked)
        sPropertyString += "1,";
      else
        sPropertyString += "0,";

      // TO_NORMAL
      if (cb_Normal.Checked)
        sPropertyString += "1";
      else
        sPropertyString += "0";

      sPropertyString += ")";
      return true;
    }

    #endregion

    #region GUI

    private void ctrlBACnetEventTransitionsBits_Load(object sender, System.EventArgs e)
    {

    }

    #endregion
  }
}
