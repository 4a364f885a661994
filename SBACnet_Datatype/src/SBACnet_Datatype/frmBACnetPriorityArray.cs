/*
 * Dialog that shows a 16-slot priority array as a two-column list of slot number and value, and
 * lets the user edit one slot at a time by double-clicking it. On load each row gets a "NULL"
 * value column, then the inherited sProperty text is split into exactly 16 elements that fill the
 * rows in order. A double-click opens frmBACnetPriorityValue for the selected row and passes the
 * Type value to it. OK rebuilds sProperty from all 16 rows and writes NULL for empty slots.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using SBACnet_Datatype.Strings;

#endregion


namespace SBACnet_Datatype
{
  public class frmBACnetPriorityArray : DatatypeBaseForm
  {
    #region Attributes

    private System.Windows.Forms.Button bu_Cancel;
    private System.Windows.Forms.Button bu_OK;
    private System.Windows.Forms.Panel pa_Seperator_001;
    private System.Windows.Forms.ColumnHeader ch_Priority;
    private System.Windows.Forms.ColumnHeader ch_Value;
    private System.Windows.Forms.ListView lv_Prio;
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Passed unchanged to each frmBACnetPriorityValue opened from the list and not used otherwise
    /// in this class.
    /// </summary>
    private uint nType = 0;


    public uint Type
    {
      get { return nType; }
      set { nType = value; }
    }


    #endregion


    #region Windows-generated
    public frmBACnetPriorityArray()
    {
      InitializeComponent();
      ToFlatStyle(Controls);
      nType = 0;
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
      System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1");
      System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2");
      System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("3");
      System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("4");
      System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("5");
      System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("6");
      System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("7");
      System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("8");
      System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("9");
      System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("10");
      System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("11");
      System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("12");
      System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("13");
      System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("14");
      System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("15");
      System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("16");
      this.bu_Cancel = new System.Windows.Forms.Button();
      this.bu_OK = new System.Windows.Forms.Button();
      this.pa_Seperator_001 = new System.Windows.Forms.Panel();
      this.lv_Prio = new System.Windows.Forms.ListView();
      this.ch_Priority = new System.Windows.Forms.ColumnHeader();
      this.ch_Value = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // bu_Cancel
      // 
      this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_Cancel.Location = new System.Drawing.Point(416, 288);
      this.bu_Cancel.Name = "bu_Cancel";
      this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
      this.bu_Cancel.TabIndex = 32;
      this.bu_Cancel.Text = "Cancel";
      // 
      // bu_OK
      // 
      this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bu_OK.Location = new System.Drawing.Point(336, 288);
      this.bu_OK.Name = "bu_OK";
      this.bu_OK.Size = new System.Drawing.Size(75, 23);
      this.bu_OK.TabIndex = 31;
      this.bu_OK.Text = "OK";
      this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
      // 
      // pa_Seperator_001
      // 
      this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pa_Seperator_001.Location = new System.Drawing.Point(8, 272);
      this.pa_Seperator_001.Name = "pa_Seperator_001";
      this.pa_Seperator_001.Size = new System.Drawing.Size(480, 4);
      this.pa_Seperator_001.TabIndex = 30;
      // 
      // lv_Prio
      // 
      this.lv_Prio.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Priority,
            this.ch_Value});
      this.lv_Prio.FullRowSelect = true;
      this.lv_Prio.GridLines = true;
      this.lv_Prio.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lv_Prio.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16});
      this.lv_Prio.Location = new System.Drawing.Point(8, 8);
      this.lv_Prio.MultiSelect = false;
      this.lv_Prio.Name = "lv_Prio";
      this.lv_Prio.Size = new System.Drawing.Size(480, 248);
      this.lv_Prio.TabIndex = 33;
      this.lv_Prio.UseCompatibleStateImageBehavior = false;
      this.lv_Prio.View = System.Windows.Forms.View.Details;
      this.lv_Prio.DoubleClick += new System.EventHandler(this.lv_Prio_DoubleClick);
      // 
      // ch_Priority
      // 
      this.ch_Priority.Text = "Priority";
      this.ch_Priority.Width = 78;
      // 
      // ch_Value
      // 
      this.ch_Value.Text = "Value";
      this.ch_Value.Width = 394;
      // 
      // frmBACnetPriorityArray
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.bu_Cancel;
      this.ClientSize = new System.Drawing.Size(498, 319);
      this.Controls.Add(this.lv_Prio);
      this.Controls.Add(this.bu_Cancel);
      this.Controls.Add(this.bu_OK);
      this.Controls.Add(this.pa_Seperator_001);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmBACnetPriorityArray";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "BACnetPriorityArray";
      this.Load += new System.EventHandler(this.frmBACnetPriorityArray_Load);
      this.ResumeLayout(false);

    }
    #endregion

    #region Read Priorityarray

    /// <summary>
    /// Returns true with sProperty cleared for empty or "---" input. Returns false after a message
    /// when there are fewer than 16 rows or the parsed element count isn't 16.
    /// </summary>
    protected override bool ScanPropertyString()
    {
      if ((string.IsNullOrEmpty(sProperty)) ||
          (sProperty == "---"))
      {
        sProperty = "";
        return true;
      }
      // Emptiness is checked again after DeleteUnusedBrackets, so a result that is empty or "---"
      // is treated as no value.
      sProperty = DeleteUnusedBrackets(sProperty);

      if ((string.IsNullOrEmpty(sProperty)) ||
          (sProperty == "---"))
      {
        sProperty = "";
        return true;
      }

      // The designer creates 16 rows, and this check guards the Items[i] indexing below.
      if (lv_Prio.Items.Count < 16)
      {
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_ARRAY,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }

      // ScanSequence must yield exactly one string per slot. Any other count is rejected before a
      // row changes, so the rows keep their "NULL" defaults.
      string[] result = ScanSequence(sProperty);

      if (result.Length != 16)
      {
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_ARRAY,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }

      int i = 0;
      foreach (string sRes in result)
      {
        // SubItems[1] exists because the load handler adds a value column to every row first. Each
        // element also passes through DeleteUnusedBrackets before it is shown.
        lv_Prio.Items[i].SubItems[1].Text = DeleteUnusedBrackets(sRes);
        i++;
      }
      return true;
    }

    #endregion


    #region Write Priorityarray

    protected override bool BuildPropertyString()
    {
      // A null sProperty is left unchanged and the method returns false.
      if (sProperty == null)
        return false;

      if (lv_Prio.Items.Count < 16)
      {
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_ARRAY,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }


      sProperty = "(";
      for (int i = 0; i < 16; i++)
      {
        // A slot counts as set only if its value column exists and holds text other than "" or
        // "NULL". Set values are wrapped in brackets: a 5 in slot 1 with every other slot empty
        // gives "((5),NULL,...,NULL)" with 15 NULLs.
        if ((lv_Prio.Items[i].SubItems.Count == 2) &&
            (lv_Prio.Items[i].SubItems[1].Text != "") &&
            (lv_Prio.Items[i].SubItems[1].Text != "NULL"))
          sProperty += string.Format("({0}),", lv_Prio.Items[i].SubItems[1].Text);
        else
          sProperty += "NULL,";
      }
      // Removes the comma after the last slot before the outer bracket is closed.
      if ((sProperty != "") && (sProperty[sProperty.Length - 1] == ','))
        sProperty = sProperty.Remove(sProperty.Length - 1, 1);
      sProperty += ")";

      return true;
    }
    #endregion


    #region Events

    private void lv_Prio_DoubleClick(object sender, EventArgs e)
    {
      // MultiSelect is off, so only the first selected row, if any, is edited.
      if (lv_Prio.SelectedItems.Count == 0)
        return;

      frmBACnetPriorityValue frmPrio = new frmBACnetPriorityValue();
      frmPrio.Type = nType;
      // A row without a value column sends "" to the editor.
      frmPrio.SetPropertyString((lv_Prio.SelectedItems[0].SubItems.Count == 2) ?
                                lv_Prio.SelectedItems[0].SubItems[1].Text : "");
      if (frmPrio.ShowDialog(this) == DialogResult.OK)
      {
        string sTemp = frmPrio.GetPropertyString();
        // An empty editor result is stored as "NULL", the marker that BuildPropertyString treats
        // as an unset slot.
        if (sTemp == "")
          sTemp = "NULL";

        // The value column is added if the row lacks it, so later reads of SubItems[1] succeed.
        if (lv_Prio.SelectedItems[0].SubItems.Count == 2)
          lv_Prio.SelectedItems[0].SubItems[1].Text = sTemp;
        else
          lv_Prio.SelectedItems[0].SubItems.Add(sTemp);
      }
    }


    private void frmBACnetPriorityArray_Load(object sender, EventArgs e)
    {
      AcceptButton = bu_OK;
      CancelButton = bu_Cancel;

      // This runs before ScanPropertyString so every row has the value column that parsing writes
      // to. Rows that parsing doesn't fill stay "NULL".
      foreach (ListViewItem li in lv_Prio.Items)
      {
        li.SubItems.Add("NULL");
      }

      // Unlike the parse failures handled inside ScanPropertyString, an exception here is both
      // logged and shown, with its message appended.
      try
      {
        ScanPropertyString();
      }
      catch (Exception eErr)
      {
        log.Error("frmBACnetPriorityArray_Load", eErr);
        MessageBox.Show(this,
                        DtStrings.ERR_PARSE_PRIORITY_ARRAY + eErr.Message,
                        DtStrings.WARNING_HEAD,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
      }
    }

    private void bu_OK_Click(object sender, EventArgs e)
    {
      // If BuildPropertyString returns false, the form still closes with OK and sProperty keeps
      // its earlier text.
      BuildPropertyString();
      DialogResult = DialogResult.OK;
    }

    #endregion
    /// <summary>
    /// Logger for this type, used when loading fails.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  }
}
