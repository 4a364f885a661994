/*
 * Edits a BACnet error as a pair of an error class and an error code, both chosen from static
 * tables of names and numbers. Choosing a class runs cbbErrClass_SelectedIndexChanged, which
 * replaces the code list with that class's table and selects its first entry. ScanPropertyString
 * reads two numbers from sPropertyString and selects the matching class first, so the code list is
 * rebuilt. It then looks up the code in that rebuilt list. BuildPropertyString writes the two type
 * values back as (class,code).
 */
namespace SBACnet_Datatype
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using log4net;
  using SBACnet_Datatype.Strings;

  using System;

  /// <summary>
  /// Contains all settings for BACnet-Error.
  /// </summary>
  public class ctrlBACnetError : DataTypeBaseCtrl
  {
    private static readonly ILog log =
      LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private System.Windows.Forms.Label txtErrClass;
    
    /// <summary>
    /// Holds the ErrorClass entries; its selection decides which table fills cbbErrCode.
    /// </summary>
    private System.Windows.Forms.ComboBox cbbErrClass;
    
    /// <summary>
    /// Refilled on every class change, so its items always belong to the currently selected class.
    /// </summary>
    private System.Windows.Forms.ComboBox cbbErrCode;
    
    private System.Windows.Forms.Label txtErrCode;

    #region arrays

    /// <summary>
    /// Class numbers 0 to 6 in combo order. Each type here needs a case in
    /// cbbErrClass_SelectedIndexChanged, which picks the code table by this value.
    /// </summary>
    private static ObjectPropertyType[] ErrorClass = new ObjectPropertyType[]{
                                                                               new ObjectPropertyType("device", 0),
                                                                               new ObjectPropertyType("object", 1),
                                                                               new ObjectPropertyType("property", 2),
                                                                               new ObjectPropertyType("resources", 3),
                                                                               new ObjectPropertyType("security", 4),
                                                                               new ObjectPropertyType("services", 5),
                                                                               new ObjectPropertyType("vt", 6)
                                                                             };

    /// <summary>
    /// Code tables are listed in display order, not by number. Each one starts with other (0), so
    /// other is the entry selected after a class change.
    /// </summary>
    private static ObjectPropertyType[] DeviceErrors = new ObjectPropertyType[]{
                                                                                 new ObjectPropertyType("other", 0),
                                                                                 new ObjectPropertyType("device-busy", 3),
                                                                                 new ObjectPropertyType("configuration-in-progress", 2),
                                                                                 new ObjectPropertyType("operational-problem", 25)

                                                                               };

    /// <summary>
    /// Code 27 also appears under property and 36 under vt. Lookups search only the selected
    /// class's list, so shared numbers do not collide.
    /// </summary>
    private static ObjectPropertyType[] ObjectErrors = new ObjectPropertyType[]{
                                                                                  new ObjectPropertyType("other", 0),
                                                                                  new ObjectPropertyType("dynamic-creation-not-supported", 4),
                                                                                  new ObjectPropertyType("no-objects-of-specified-type", 17),
                                                                                  new ObjectPropertyType("object-deletion-not-permitted", 23),
                                                                                  new ObjectPropertyType("object-identifier-already-exists", 24),
                                                                                  new ObjectPropertyType("read-access-denied", 27),
                                                                                  new ObjectPropertyType("unknown-object", 31),
                                                                                  new ObjectPropertyType("unsupported-object-type", 36)
                                                                                };

    /// <summary>
    /// Numbers are not unique across tables: 41 appears here, under security and under services,
    /// and 45 and 50 also appear under services.
    /// </summary>
    private static ObjectPropertyType[] PropertyErrors = new ObjectPropertyType[]{
                                                                                    new ObjectPropertyType("other", 0),
                                                                                    new ObjectPropertyType("character-set-not-supported", 41),
                                                                                    new ObjectPropertyType("datatype-not-supported", 47),
                                                                                    new ObjectPropertyType("inconsistent-selection-criterion", 8),
                                                                                    new ObjectPropertyType("invalid-array-index", 42),
                                                                                    new ObjectPropertyType("invalid-data-type", 9),
                                                                                    new ObjectPropertyType("not-cov-property", 44),
                                                                                    new ObjectPropertyType("optional-functionality-not-supported", 45),
                                                                                    new ObjectPropertyType("property-is-not-an-array", 50),
                                                                                    new ObjectPropertyType("read-access-denied", 27),
                                                                                    new ObjectPropertyType("unknown-property", 32),
                                                                                    new ObjectPropertyType("value-out-of-range", 37),
                                                                                    new ObjectPropertyType("write-access-denied", 40)
                                                                                  };

    /// <summary>
    /// Loaded when the class type is 3.
    /// </summary>
    private static ObjectPropertyType[] ResourceErrors = new ObjectPropertyType[]{
                                                                                    new ObjectPropertyType("other", 0),
                                                                                    new ObjectPropertyType("no-space-for-object", 18),
                                                                                    new ObjectPropertyType("no-space-to-add-list-element", 19),
                                                                                    new ObjectPropertyType("no-space-to-write-property", 20)
                                                                                  };

    /// <summary>
    /// Loaded when the class type is 4; codes 1 and 6 occur in no other table.
    /// </summary>
    private static ObjectPropertyType[] SecurityErrors = new ObjectPropertyType[]{
                                                                                   new ObjectPropertyType("other", 0),
                                                                                   new ObjectPropertyType("authentication-failed", 1),
                                                                                   new ObjectPropertyType("character-set-not-supported", 41),
                                                                                   new ObjectPropertyType("incompatible-security-levels", 6),
                                                                                   new ObjectPropertyType("invalid-operator-name", 12),
                                                                                   new ObjectPropertyType("key-generation-error", 15),
                                                                                   new ObjectPropertyType("password-failure", 26),
                                                                                   new ObjectPropertyType("security-not-supported", 28),
                                                                                   new ObjectPropertyType("timeout", 30)
                                                                                 };
    
    /// <summary>
    /// Loaded when the class type is 5; with seventeen entries it is the longest list the code box
    /// can hold.
    /// </summary>
    private static ObjectPropertyType[] ServiceErrors = new ObjectPropertyType[]{
                                                                                  new ObjectPropertyType("other", 0),
                                                                                  new ObjectPropertyType("character-set-not-supported", 41),
                                                                                  new ObjectPropertyType("duplicate-name", 48),
                                                                                  new ObjectPropertyType("dplicate-object-id", 49),
                                                                                  new ObjectPropertyType("file-access-denied", 5),
                                                                                  new ObjectPropertyType("inconsistent-parameters", 7),
                                                                                  new ObjectPropertyType("invalid-configuration-data", 46),
                                                                                  new ObjectPropertyType("invalid-file-access-method", 10),
                                                                                  new ObjectPropertyType("invalid-file-start-position", 11),
                                                                                  new ObjectPropertyType("invalid-parameter-data-type", 13),
                                                                                  new ObjectPropertyType("invalid-time-stamp", 14),
                                                                                  new ObjectPropertyType("missing-required-parameter", 16),
                                                                                  new ObjectPropertyType("optional-functionality-not-supported", 45),
                                                                                  new ObjectPropertyType("property-is-not-a-list", 22),
                                                                                  new ObjectPropertyType("property-is-not-an-array", 50),
                                                                                  new ObjectPropertyType("service-request-denied", 29),
                                                                                  new ObjectPropertyType("cov-subscription-failed", 43)
                                                                                };

    /// <summary>
    /// Loaded when the class type is 6; code 36 is shared with the object table.
    /// </summary>
    private static ObjectPropertyType[] VtErrors = new ObjectPropertyType[]{
                                                                             new ObjectPropertyType("other", 0),
                                                                             new ObjectPropertyType("no-vt-sessions-available", 21),
                                                                             new ObjectPropertyType("unknown-vt-class", 34),
                                                                             new ObjectPropertyType("unknown-vt-session", 35),
                                                                             new ObjectPropertyType("unsupported-object-type", 36),
                                                                             new ObjectPropertyType("vt-session-already-closed", 38),
                                                                             new ObjectPropertyType("vt-session-termination-failure", 39)
                                                                           };


    #endregion

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Constructor

    /// <summary>
    /// Fills the class box from the static ErrorClass table and forces an initial class selection,
    /// so the code box is populated before any scan or build.
    /// </summary>
    public ctrlBACnetError()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // fill error-class cbb
      foreach (ObjectPropertyType objPropertyType in ErrorClass)
      {
        // Adds the shared static entries themselves. The combo holds ObjectPropertyType objects,
        // so later code casts SelectedItem back to read type.
        cbbErrClass.Items.Add(objPropertyType);
      }

      // Assigning 1 and then 0 raises SelectedIndexChanged each time. The handler runs twice and
      // ends with device selected, DeviceErrors loaded and other chosen. BuildPropertyString needs
      // a class to be selected.
      cbbErrClass.SelectedIndex = 1;
      cbbErrClass.SelectedIndex = 0;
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
      this.txtErrClass = new System.Windows.Forms.Label();
      this.cbbErrClass = new System.Windows.Forms.ComboBox();
      this.cbbErrCode = new System.Windows.Forms.ComboBox();
      this.txtErrCode = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // txtErrClass
      // 
      this.txtErrClass.Location = new System.Drawing.Point(8, 8);
      this.txtErrClass.Name = "txtErrClass";
      this.txtErrClass.TabIndex = 0;
      this.txtErrClass.Text = "Error Class:";
      this.txtErrClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbbErrClass
      // 
      this.cbbErrClass.Location = new System.Drawing.Point(8, 32);
      this.cbbErrClass.Name = "cbbErrClass";
      this.cbbErrClass.Size = new System.Drawing.Size(184, 21);
      this.cbbErrClass.TabIndex = 1;
      this.cbbErrClass.SelectedIndexChanged += new System.EventHandler(this.cbbErrClass_SelectedIndexChanged);
      // 
      // cbbErrCode
      // 
      this.cbbErrCode.Location = new System.Drawing.Point(8, 88);
      this.cbbErrCode.Name = "cbbErrCode";
      this.cbbErrCode.Size = new System.Drawing.Size(184, 21);
      this.cbbErrCode.TabIndex = 3;
      // 
      // txtErrCode
      // 
      this.txtErrCode.Location = new System.Drawing.Point(8, 64);
      this.txtErrCode.Name = "txtErrCode";
      this.txtErrCode.TabIndex = 2;
      this.txtErrCode.Text = "Error Code:";
      this.txtErrCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ctrlBACnetError
      // 
      this.Controls.Add(this.cbbErrCode);
      this.Controls.Add(this.txtErrCode);
      this.Controls.Add(this.cbbErrClass);
      this.Controls.Add(this.txtErrClass);
      this.Name = "ctrlBACnetError";
      this.Size = new System.Drawing.Size(208, 128);
      this.ResumeLayout(false);

    }
    #endregion
    
    #region Weiteres

    #region Control-Methodes
    /// <summary>
    /// Scans the property-string and fills the gui.
    /// Changes will be saved into the buildet Property-String.
    /// <br/>
    /// The format is: Error-Class-Err-Code
    /// </summary>
    /// <returns>true if OK, else false</returns>
    protected override bool ScanPropertyString()
    {
      // With no value, with --- or without a parent form, the selections stay as they are and the
      // string is cleared.
      if (string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" || this.ParentForm == null)
      {
        sPropertyString = "";
        return true;
      }

      // Bracket removal comes before a second empty check, so a value that reduces to nothing or
      // --- is handled like the first case.
      sPropertyString = DeleteUnusedBrackets(sPropertyString);

      if (string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---")
      {
        sPropertyString = "";
        return true;
      }

      // scan error
      string[] theData = ScanSequence(sPropertyString);

      // ScanSequence must yield exactly two parts, class then code; any other result changes
      // nothing and still returns true.
      if (theData != null && theData.Length == 2)
      {
        // Defaults to 0, so a class part that is not numeric selects device.
        int iValue = 0;

        // first errorclass
        if (IsNumeric(theData[0]))
        {
          iValue = Int32.Parse(theData[0]);
        }

        // Linear search by type. A class number without an entry, such as 9, leaves the previous
        // class and its code list in place.
        for (int i = 0; i < ErrorClass.Length; i++)
        {
          if (ErrorClass[i].type == iValue)
          {
            // Selecting a different class raises cbbErrClass_SelectedIndexChanged synchronously,
            // which rebuilds cbbErrCode. The code search below must therefore run after this step.
            cbbErrClass.SelectedItem = ErrorClass[i];
            break;
          }
        }

        // Blocks the UI thread for 10 milliseconds before the code lookup.
        System.Threading.Thread.Sleep(10);

        // now errorcode
        iValue = 0;

        // A code part that is not numeric is read as 0, which matches other in every table.
        if (IsNumeric(theData[1]))
        {
          iValue = Int32.Parse(theData[1]);
        }

        // Searches the rebuilt list rather than a static table, so a code is found only if it
        // belongs to the selected class. With parts 2 and 32, property is selected and then
        // unknown-property. If nothing matches, the code box keeps its current selection.
        for (int i = 0; i < cbbErrCode.Items.Count; i++)
        {
          ObjectPropertyType objPropertyType = (ObjectPropertyType)cbbErrCode.Items[i];

          if (objPropertyType != null && objPropertyType.type == iValue)
          {
            cbbErrCode.SelectedItem = cbbErrCode.Items[i];
            break;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Takes the gui to build up the
    /// string for the BACnet.
    /// <br/>
    /// The format is: Error-Class-Err-Code
    /// </summary>
    /// <returns>true if OK, else false</returns>
    protected override bool BuildPropertyString()
    {
      // The result holds numbers only, for example (2,32) for property and unknown-property.
      sPropertyString = "(";
      // The cast relies on a class being selected, which the constructor guarantees.
      sPropertyString = sPropertyString + Convert.ToString(((ObjectPropertyType)cbbErrClass.SelectedItem).type) + ",";

      // With no code selected, 0 is written, the number of other in every table.
      if (cbbErrCode.SelectedItem != null)
        sPropertyString += Convert.ToString(((ObjectPropertyType)cbbErrCode.SelectedItem).type);
      else
        sPropertyString += "0";

      sPropertyString += ")";

      return true;
    }

    #endregion


    #region EventHandles

    /// <summary>
    /// Runs on every class change, whether it comes from the user, the constructor or
    /// ScanPropertyString.
    /// </summary>
    private void cbbErrClass_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Clears first so codes from the previous class never remain.
      cbbErrCode.Items.Clear();

      ObjectPropertyType objProptyType = (ObjectPropertyType)cbbErrClass.SelectedItem;
      ObjectPropertyType[] derror = null;

      // Maps class types 0 to 6 onto their tables; these cases mirror the type values in
      // ErrorClass.
      switch (objProptyType.type)
      {
        case 0:
          derror = DeviceErrors;
          break;
        case 1:
          derror = ObjectErrors;
          break;
        case 2:
          derror = PropertyErrors;
          break;
        case 3:
          derror = ResourceErrors;
          break;
        case 4:
          derror = SecurityErrors;
          break;
        case 5:
          derror = ServiceErrors;
          break;
        case 6:
          derror = VtErrors;
          break;

      }

      // fill error-code cbb
      if (derror != null)
      {
        // Adds entries in array order, so the list follows the array rather than the code numbers.
        // Afterwards index 0, always other, is selected.
        foreach (ObjectPropertyType objPropertyType in derror)
        {
          cbbErrCode.Items.Add(objPropertyType);
        }
      }

      // selected first
      cbbErrCode.SelectedIndex = 0;
    }
    #endregion 

    #endregion
  }
}
