/*
 * Dialog that edits three priority numbers, shown top to bottom as off-normal, fault and normal,
 * each in a spin box with a maximum of 255. On load it parses the inherited sProperty text, such
 * as "(3,5,7)", into the three boxes. OK rebuilds sProperty from the boxes in the same order, so
 * text that is read in can be written back in the same form. A parse error shows a message, and
 * boxes that were set before the failing value keep their new values.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using SBACnet_Datatype.Strings;

#endregion


namespace SBACnet_Datatype
{
  public class frmBACnetPriority : DatatypeBaseForm
  {
    #region Attributes

    private System.Windows.Forms.Button bu_Cancel;
    private System.Windows.Forms.Button bu_OK;
    private System.Windows.Forms.Panel pa_Seperator_001;
    private ExtendedComponents.ExtNumericUpDown ud_OffNormal;
    private ExtendedComponents.ExtNumericUpDown ud_Normal;
    private ExtendedComponents.ExtNumericUpDown ud_Fault;
    private Label label1;
    private Label label2;
    private Label label3;
    private System.ComponentModel.Container components = null;

    #endregion


    #region ReadProperty

    /// <summary>
    /// Returns true with sProperty cleared when there is nothing to show. Returns false after a
    /// message box when the text doesn't hold three integers.
    /// </summary>
    protected override bool ScanPropertyString()
    {
      if ((string.IsNullOrEmpty(sProperty)) ||
          (sProperty == "---"))
      {
        sProperty = "";
        return true;
      }

      char[] aSep = new char[] { ',' };
      // Brackets become spaces instead of being removed, and the Trim calls below strip them:
      // "(3,5,7)" splits into " 3", "5" and "7 ".
      sProperty = sProperty.Replace('(', ' ');
      sProperty = sProperty.Replace(')', ' ');
      // The split yields at most three parts, so any extra comma stays in the third part. For
      // example, "1,2,3,4" fails when "3,4" is parsed, not at the count check.
      string[] aItems = sProperty.Split(aSep, 3);
      if ((aItems == null) ||
          (aItems.Length != 3))
      {
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_VALUES,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

        return false;
      }

      // The boxes are set one at a time, so a failure on a later value leaves the earlier boxes
      // already updated.
      try
      {
        aItems[0] = aItems[0].Trim();
        // Any exception from parsing or from assigning Value goes to the catch below.
        ud_OffNormal.Value = int.Parse(aItems[0]);

        aItems[1] = aItems[1].Trim();
        ud_Fault.Value = int.Parse(aItems[1]);

        aItems[2] = aItems[2].Trim();
        ud_Normal.Value = int.Parse(aItems[2]);
      }
      catch (Exception eErr)
      {
        log.Error("ScanPropertyString", eErr);
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_VALUES,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    #endregion


    #region WriteProperty

    protected override bool BuildPropertyString()
    {
      // A null sProperty is left unchanged and the method reports failure. ScanPropertyString
      // turns null or empty input into "", so a dialog that has loaded still builds.
      if (sProperty == null)
        return false;

      // Uses the same order as parsing, so boxes holding 3, 5 and 7 give "(3,5,7)".
      sProperty = "(" +
                  ud_OffNormal.Value.ToString() + "," +
                  ud_Fault.Value.ToString() + "," +
                  ud_Normal.Value.ToString() +
                  ")";

      return true;
    }
    #endregion


    #region Windows-generated

    public frmBACnetPriority()
    {
      InitializeComponent();
      ToFlatStyle(Controls);
    }


    /// <summary>
    /// Verwendete Ressourcen bereinigen.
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


    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.bu_Cancel = new System.Windows.Forms.Button();
      this.bu_OK = new System.Windows.Forms.Button();
      this.pa_Seperator_001 = new System.Windows.Forms.Panel();
      this.ud_OffNormal = new ExtendedComponents.ExtNumericUpDown();
      this.ud_Normal = new ExtendedComponents.ExtNumericUpDown();
      this.ud_Fault = new ExtendedComponents.ExtNumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.ud_OffNormal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ud_Normal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ud_Fault)).BeginInit();
      this.SuspendLayout();
      // 
      // bu_Cancel
      // 
      this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_Cancel.Location = new System.Drawing.Point(152, 104);
      this.bu_Cancel.Name = "bu_Cancel";
      this.bu_Cancel.TabIndex = 26;
      this.bu_Cancel.Text = "Cancel";
      // 
      // bu_OK
      // 
      this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_OK.Location = new System.Drawing.Point(72, 104);
      this.bu_OK.Name = "bu_OK";
      this.bu_OK.TabIndex = 25;
      this.bu_OK.Text = "OK";
      this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
      // 
      // pa_Seperator_001
      // 
      this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pa_Seperator_001.Location = new System.Drawing.Point(8, 88);
      this.pa_Seperator_001.Name = "pa_Seperator_001";
      this.pa_Seperator_001.Size = new System.Drawing.Size(216, 4);
      this.pa_Seperator_001.TabIndex = 24;
      // 
      // ud_OffNormal
      // 
      this.ud_OffNormal.Location = new System.Drawing.Point(104, 8);
      this.ud_OffNormal.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.ud_OffNormal.Name = "ud_OffNormal";
      this.ud_OffNormal.TabIndex = 27;
      // 
      // ud_Normal
      // 
      this.ud_Normal.Location = new System.Drawing.Point(104, 56);
      this.ud_Normal.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.ud_Normal.Name = "ud_Normal";
      this.ud_Normal.TabIndex = 28;
      // 
      // ud_Fault
      // 
      this.ud_Fault.Location = new System.Drawing.Point(104, 32);
      this.ud_Fault.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.ud_Fault.Name = "ud_Fault";
      this.ud_Fault.TabIndex = 29;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(80, 23);
      this.label1.TabIndex = 30;
      this.label1.Text = "Off-Normal:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 32);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(80, 23);
      this.label2.TabIndex = 31;
      this.label2.Text = "Fault:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 56);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(80, 23);
      this.label3.TabIndex = 32;
      this.label3.Text = "Normal:";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // frmBACnetPriority
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.bu_Cancel;
      this.ClientSize = new System.Drawing.Size(234, 135);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.ud_Fault);
      this.Controls.Add(this.ud_Normal);
      this.Controls.Add(this.ud_OffNormal);
      this.Controls.Add(this.bu_Cancel);
      this.Controls.Add(this.bu_OK);
      this.Controls.Add(this.pa_Seperator_001);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmBACnetPriority";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "BACnetPriority";
      this.Load += new System.EventHandler(this.frmBACnetPriority_Load);
      ((System.ComponentModel.ISupportInitialize)(this.ud_OffNormal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ud_Normal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ud_Fault)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Events

    /// <summary>
    /// Enter now triggers OK through its click handler, and Escape cancels.
    /// </summary>
    private void frmBACnetPriority_Load(object sender, EventArgs e)
    {
      AcceptButton = bu_OK;
      CancelButton = bu_Cancel;

      try
      {
        // The return value is ignored because a failed parse has already shown its own message.
        // Anything else that is thrown is only logged.
        ScanPropertyString();
      }
      catch (Exception eErr)
      {
        log.Error("frmBACnetPriority_Load", eErr);
      }
    }

    /// <summary>
    /// The text is built before the form closes, and the handler then sets the form's result to OK,
    /// which is the result callers see.
    /// </summary>
    private void bu_OK_Click(object sender, EventArgs e)
    {
      BuildPropertyString();
      DialogResult = DialogResult.OK;
    }

    #endregion
    /// <summary>
    /// Logger for this type, used by the load and parse error paths.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  }
}
