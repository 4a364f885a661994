/*
 * Edits two linked PCD3 properties in one dialog. The two properties share one mode choice (symbol
 * reference, address reference or direct value), but each has its own access, persistence and
 * scale flags. The constructor stores the two properties, the configuration, the object shortcut
 * and the client flag. Load then hides the flag controls that each property marks as hidden and
 * fills the mode, texts and flags. Last, it applies the standard-dependent enable rules taken from
 * nSymbolFilter. Mode and read-only changes pass through ShowCtrls and SetPersistance, which stay
 * inactive until Load sets bInit. OK writes flags and then values into the two property objects
 * given to the constructor. Delete sets both values to "---".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

using GalraRo.Strings;
using GalraRo.Components;

using SBACnet_Datatype;

using log4net;

namespace GalraRo
{
    /// <summary>
    /// One set of mode buttons (rb_Symbol, rb_Addr, rb_Value) drives both properties. The flag
    /// group exists twice, gb_Flags for property 1 and gb_Flags2 for property 2.
    /// </summary>
    public class frmEditCombinedProperty : GalraRo.CallHelpForm
    {
        /// <summary>
        /// Used in Load to record stored flag values that fail to parse.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// With isClientProp true, Load hides persistence for both properties and keeps the scale
        /// fields only for the shortcuts AI, AO and AV. The fields are set before
        /// InitializeComponent, so every event handler finds them in place.
        /// </summary>
        public frmEditCombinedProperty(PCD3Config conf, PCD3Property prop1, PCD3Property prop2, string sShortcut, Boolean isClientProp)
        {
            // Load sets this only for an address property. The mode handlers read and clear it.
            bInitScaleFirstTime = false;
            pcd3Prop_1 = prop1;
            pcd3Prop_2 = prop2;
            sDeObjShortcut = sShortcut;
            pcd3Conf = conf;
            bClientProp = isClientProp;

            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //

            this.InitializeComponent();

            // Spinner steps of 0.10 match the two decimal places of the scale fields.
            nudScale.Increment = Convert.ToDecimal(0.10);
            nudScale2.Increment = Convert.ToDecimal(0.10);

            // Runs after InitializeComponent because it works on the control collection that the
            // designer code has just filled.
            SystemTools.ToFlatStyle(this.Controls);
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer code never assigns components, so the null check is what lets this run
            // without throwing.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form releases its own resources in both the disposing and the finalizer
            // path.
            base.Dispose(disposing);
        }

  

        #region Vom Windows Form-Designer generierter Code
		
        /// <summary>
        /// When true, the next check of a reference mode loads pcd3Conf.ScaleDefault into both
        /// scale fields, and the flag is cleared. Checking the value mode sets it again.
        /// </summary>
        private bool bInitScaleFirstTime = false;
        /// <summary>
        /// Property 1. Its flags, its DialogType and its extra parameter drive the shared value
        /// editor, and OK and Delete write into it.
        /// </summary>
        private PCD3Property pcd3Prop_1 = null;
        /// <summary>
        /// Property 2. It has its own flags, but its value is edited through property 1's dialog
        /// type.
        /// </summary>
        private PCD3Property pcd3Prop_2 = null;
        private PCD3Config pcd3Conf = null;
        /// <summary>
        /// Object shortcut. For a client property, only AI, AO and AV keep the scale fields in
        /// Load.
        /// </summary>
        private string sDeObjShortcut = "";
        /// <summary>
        /// When true, Load hides and disables both persistence checkboxes, so OK leaves the
        /// Persistent flags unchanged.
        /// </summary>
        private Boolean bClientProp = false;

        /// <summary>
        /// Load overwrites this with the server device's standard. Values of 2014 and above switch
        /// on the nSymbolFilter rules at the end of Load.
        /// </summary>
        private uint Standard = 2014; // the BACnet standard

        /// <summary>
        /// Shows the full text of the read-only value boxes, which can be longer than the 168-pixel
        /// boxes.
        /// </summary>
        private System.Windows.Forms.ToolTip tipValue = new ToolTip();

        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Button bu_SymbList;
        private System.Windows.Forms.TextBox tb_Symbol;
        private System.Windows.Forms.RadioButton rb_Symbol;
        private System.Windows.Forms.GroupBox gb_Prop;
        private System.Windows.Forms.TextBox tb_Addr;
        private System.Windows.Forms.RadioButton rb_Addr;
        private System.Windows.Forms.TextBox tb_Value;
        private System.Windows.Forms.RadioButton rb_Value;
        private System.Windows.Forms.GroupBox gb_Flags;
        private System.Windows.Forms.RadioButton rb_RO;
        private System.Windows.Forms.RadioButton rb_RW;
        private System.Windows.Forms.CheckBox cb_Persistent;
        private System.Windows.Forms.Panel pa_Seperator_001;
        /// <summary>
        /// Persistent byte count for property 1. The designer hides it, SetPersistance shows it in
        /// value mode, and it is editable only when the property has ArrayLength.
        /// </summary>
        private ExtNumericUpDown nudPersBytes;
        private System.Windows.Forms.Label la_Static_001;
        private System.Windows.Forms.Button bu_Empty;
        private System.Windows.Forms.Button bu_Value;
        /// <summary>
        /// Scale of property 1, from 0 to 1000 with two decimals. The handlers at the end of the
        /// class replace 0 with 1.
        /// </summary>
        private ExtNumericUpDown nudScale;
        /// <summary>
        /// Heading above property 2's column. Load replaces the placeholder text with the property
        /// name.
        /// </summary>
        private System.Windows.Forms.Label txtProp2;
        private System.Windows.Forms.TextBox tb_Symbol2;
        private System.Windows.Forms.TextBox tb_Addr2;
        private System.Windows.Forms.GroupBox gb_Flags2;
        private ExtNumericUpDown nudScale2;
        private ExtNumericUpDown nudPersBytes2;
        private System.Windows.Forms.CheckBox cb_Persistent2;
        private System.Windows.Forms.RadioButton rb_RW2;
        private System.Windows.Forms.RadioButton rb_RO2;
        private System.Windows.Forms.Label la_Static_002;
        private System.Windows.Forms.Button bu_SymbList2;
        private System.Windows.Forms.TextBox tb_Value2;
        /// <summary>
        /// Heading above property 1's column, filled in the same way in Load.
        /// </summary>
        private System.Windows.Forms.Label txtProp1;
        /// <summary>
        /// Address picker for property 2. It is visible only when property 2 has the TupelSymbol
        /// flag.
        /// </summary>
        private System.Windows.Forms.Button bu_addressRef2;
        private System.Windows.Forms.Button bu_addressRef;


        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_SymbList = new System.Windows.Forms.Button();
            this.tb_Symbol = new System.Windows.Forms.TextBox();
            this.rb_Symbol = new System.Windows.Forms.RadioButton();
            this.gb_Prop = new System.Windows.Forms.GroupBox();
            this.tb_Value2 = new System.Windows.Forms.TextBox();
            this.bu_SymbList2 = new System.Windows.Forms.Button();
            this.tb_Addr2 = new System.Windows.Forms.TextBox();
            this.txtProp2 = new System.Windows.Forms.Label();
            this.txtProp1 = new System.Windows.Forms.Label();
            this.tb_Symbol2 = new System.Windows.Forms.TextBox();
            this.bu_Value = new System.Windows.Forms.Button();
            this.tb_Value = new System.Windows.Forms.TextBox();
            this.rb_Value = new System.Windows.Forms.RadioButton();
            this.tb_Addr = new System.Windows.Forms.TextBox();
            this.rb_Addr = new System.Windows.Forms.RadioButton();
            this.gb_Flags = new System.Windows.Forms.GroupBox();
            this.nudScale = new GalraRo.Components.ExtNumericUpDown();
            this.nudPersBytes = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.cb_Persistent = new System.Windows.Forms.CheckBox();
            this.rb_RW = new System.Windows.Forms.RadioButton();
            this.rb_RO = new System.Windows.Forms.RadioButton();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Empty = new System.Windows.Forms.Button();
            this.gb_Flags2 = new System.Windows.Forms.GroupBox();
            this.nudScale2 = new GalraRo.Components.ExtNumericUpDown();
            this.nudPersBytes2 = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_002 = new System.Windows.Forms.Label();
            this.cb_Persistent2 = new System.Windows.Forms.CheckBox();
            this.rb_RW2 = new System.Windows.Forms.RadioButton();
            this.rb_RO2 = new System.Windows.Forms.RadioButton();
            this.bu_addressRef = new System.Windows.Forms.Button();
            this.bu_addressRef2 = new System.Windows.Forms.Button();
            this.gb_Prop.SuspendLayout();
            this.gb_Flags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes)).BeginInit();
            this.gb_Flags2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes2)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(512, 368);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 22);
            this.bu_Cancel.TabIndex = 0;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(424, 368);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 22);
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_SymbList
            // 
            this.bu_SymbList.Location = new System.Drawing.Point(312, 56);
            this.bu_SymbList.Name = "bu_SymbList";
            this.bu_SymbList.Size = new System.Drawing.Size(24, 20);
            this.bu_SymbList.TabIndex = 2;
            this.bu_SymbList.Text = "...";
            this.bu_SymbList.Click += new System.EventHandler(this.bu_SymbList_Click);
            // 
            // tb_Symbol
            // 
            this.tb_Symbol.Location = new System.Drawing.Point(136, 56);
            this.tb_Symbol.Name = "tb_Symbol";
            this.tb_Symbol.Size = new System.Drawing.Size(168, 20);
            this.tb_Symbol.TabIndex = 1;
            // 
            // rb_Symbol
            // 
            this.rb_Symbol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Symbol.Location = new System.Drawing.Point(8, 56);
            this.rb_Symbol.Name = "rb_Symbol";
            this.rb_Symbol.Size = new System.Drawing.Size(112, 20);
            this.rb_Symbol.TabIndex = 0;
            this.rb_Symbol.Text = "Symbolreference:";
            this.rb_Symbol.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // gb_Prop
            // 
            this.gb_Prop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Prop.Controls.Add(this.bu_addressRef2);
            this.gb_Prop.Controls.Add(this.bu_addressRef);
            this.gb_Prop.Controls.Add(this.tb_Value2);
            this.gb_Prop.Controls.Add(this.bu_SymbList2);
            this.gb_Prop.Controls.Add(this.tb_Addr2);
            this.gb_Prop.Controls.Add(this.txtProp2);
            this.gb_Prop.Controls.Add(this.txtProp1);
            this.gb_Prop.Controls.Add(this.tb_Symbol2);
            this.gb_Prop.Controls.Add(this.bu_Value);
            this.gb_Prop.Controls.Add(this.tb_Value);
            this.gb_Prop.Controls.Add(this.rb_Value);
            this.gb_Prop.Controls.Add(this.tb_Addr);
            this.gb_Prop.Controls.Add(this.rb_Addr);
            this.gb_Prop.Controls.Add(this.bu_SymbList);
            this.gb_Prop.Controls.Add(this.tb_Symbol);
            this.gb_Prop.Controls.Add(this.rb_Symbol);
            this.gb_Prop.Location = new System.Drawing.Point(8, 8);
            this.gb_Prop.Name = "gb_Prop";
            this.gb_Prop.Size = new System.Drawing.Size(576, 152);
            this.gb_Prop.TabIndex = 1;
            this.gb_Prop.TabStop = false;
            this.gb_Prop.Text = "Value:";
            // 
            // tb_Value2
            // 
            this.tb_Value2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Value2.Location = new System.Drawing.Point(352, 120);
            this.tb_Value2.Name = "tb_Value2";
            this.tb_Value2.ReadOnly = true;
            this.tb_Value2.Size = new System.Drawing.Size(168, 20);
            this.tb_Value2.TabIndex = 13;
            // 
            // bu_SymbList2
            // 
            this.bu_SymbList2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_SymbList2.Location = new System.Drawing.Point(528, 56);
            this.bu_SymbList2.Name = "bu_SymbList2";
            this.bu_SymbList2.Size = new System.Drawing.Size(24, 20);
            this.bu_SymbList2.TabIndex = 12;
            this.bu_SymbList2.Text = "...";
            this.bu_SymbList2.Click += new System.EventHandler(this.bu_SymbList_Click);
            // 
            // tb_Addr2
            // 
            this.tb_Addr2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Addr2.Location = new System.Drawing.Point(352, 88);
            this.tb_Addr2.Name = "tb_Addr2";
            this.tb_Addr2.Size = new System.Drawing.Size(168, 20);
            this.tb_Addr2.TabIndex = 11;
            // 
            // txtProp2
            // 
            this.txtProp2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProp2.Location = new System.Drawing.Point(386, 16);
            this.txtProp2.Name = "txtProp2";
            this.txtProp2.Size = new System.Drawing.Size(100, 23);
            this.txtProp2.TabIndex = 10;
            this.txtProp2.Text = "@Property2";
            this.txtProp2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtProp1
            // 
            this.txtProp1.Location = new System.Drawing.Point(170, 16);
            this.txtProp1.Name = "txtProp1";
            this.txtProp1.Size = new System.Drawing.Size(100, 23);
            this.txtProp1.TabIndex = 9;
            this.txtProp1.Text = "@Property1";
            this.txtProp1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tb_Symbol2
            // 
            this.tb_Symbol2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Symbol2.Location = new System.Drawing.Point(352, 56);
            this.tb_Symbol2.Name = "tb_Symbol2";
            this.tb_Symbol2.Size = new System.Drawing.Size(168, 20);
            this.tb_Symbol2.TabIndex = 8;
            // 
            // bu_Value
            // 
            this.bu_Value.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Value.Enabled = false;
            this.bu_Value.Location = new System.Drawing.Point(528, 120);
            this.bu_Value.Name = "bu_Value";
            this.bu_Value.Size = new System.Drawing.Size(24, 20);
            this.bu_Value.TabIndex = 7;
            this.bu_Value.Text = "...";
            this.bu_Value.Click += new System.EventHandler(this.bu_Value_Click);
            // 
            // tb_Value
            // 
            this.tb_Value.Location = new System.Drawing.Point(136, 120);
            this.tb_Value.Name = "tb_Value";
            this.tb_Value.ReadOnly = true;
            this.tb_Value.Size = new System.Drawing.Size(168, 20);
            this.tb_Value.TabIndex = 6;
            // 
            // rb_Value
            // 
            this.rb_Value.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Value.Location = new System.Drawing.Point(8, 120);
            this.rb_Value.Name = "rb_Value";
            this.rb_Value.Size = new System.Drawing.Size(112, 20);
            this.rb_Value.TabIndex = 5;
            this.rb_Value.Text = "Value:";
            this.rb_Value.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // tb_Addr
            // 
            this.tb_Addr.Location = new System.Drawing.Point(136, 88);
            this.tb_Addr.Name = "tb_Addr";
            this.tb_Addr.Size = new System.Drawing.Size(168, 20);
            this.tb_Addr.TabIndex = 4;
            // 
            // rb_Addr
            // 
            this.rb_Addr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Addr.Location = new System.Drawing.Point(8, 88);
            this.rb_Addr.Name = "rb_Addr";
            this.rb_Addr.Size = new System.Drawing.Size(128, 20);
            this.rb_Addr.TabIndex = 3;
            this.rb_Addr.Text = "Addressreference:";
            this.rb_Addr.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // gb_Flags
            // 
            this.gb_Flags.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Flags.Controls.Add(this.nudScale);
            this.gb_Flags.Controls.Add(this.nudPersBytes);
            this.gb_Flags.Controls.Add(this.la_Static_001);
            this.gb_Flags.Controls.Add(this.cb_Persistent);
            this.gb_Flags.Controls.Add(this.rb_RW);
            this.gb_Flags.Controls.Add(this.rb_RO);
            this.gb_Flags.Location = new System.Drawing.Point(8, 168);
            this.gb_Flags.Name = "gb_Flags";
            this.gb_Flags.Size = new System.Drawing.Size(576, 88);
            this.gb_Flags.TabIndex = 2;
            this.gb_Flags.TabStop = false;
            this.gb_Flags.Text = "Flags @1:";
            // 
            // nudScale
            // 
            this.nudScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudScale.DecimalPlaces = 2;
            this.nudScale.Location = new System.Drawing.Point(504, 48);
            this.nudScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScale.Name = "nudScale";
            this.nudScale.Size = new System.Drawing.Size(64, 20);
            this.nudScale.TabIndex = 5;
            this.nudScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScale.ValueChanged += new System.EventHandler(this.nudScale_ValueChanged);
            this.nudScale.Validating += new System.ComponentModel.CancelEventHandler(this.nudScale_Validating);
            // 
            // nudPersBytes
            // 
            this.nudPersBytes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudPersBytes.Location = new System.Drawing.Point(504, 16);
            this.nudPersBytes.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudPersBytes.Name = "nudPersBytes";
            this.nudPersBytes.Size = new System.Drawing.Size(64, 20);
            this.nudPersBytes.TabIndex = 3;
            this.nudPersBytes.Visible = false;
            // 
            // la_Static_001
            // 
            this.la_Static_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.la_Static_001.Location = new System.Drawing.Point(440, 48);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(48, 20);
            this.la_Static_001.TabIndex = 4;
            this.la_Static_001.Text = "Scale:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_Persistent
            // 
            this.cb_Persistent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_Persistent.Location = new System.Drawing.Point(344, 16);
            this.cb_Persistent.Name = "cb_Persistent";
            this.cb_Persistent.Size = new System.Drawing.Size(152, 24);
            this.cb_Persistent.TabIndex = 2;
            this.cb_Persistent.Text = "Persistent in SRAM/Flash";
            // 
            // rb_RW
            // 
            this.rb_RW.Location = new System.Drawing.Point(8, 48);
            this.rb_RW.Name = "rb_RW";
            this.rb_RW.Size = new System.Drawing.Size(112, 24);
            this.rb_RW.TabIndex = 1;
            this.rb_RW.Text = "Read/Write";
            // 
            // rb_RO
            // 
            this.rb_RO.Location = new System.Drawing.Point(8, 16);
            this.rb_RO.Name = "rb_RO";
            this.rb_RO.Size = new System.Drawing.Size(112, 24);
            this.rb_RO.TabIndex = 0;
            this.rb_RO.Text = "Read only";
            this.rb_RO.CheckedChanged += new System.EventHandler(this.rb_RW_CheckedChanged);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 352);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(568, 4);
            this.pa_Seperator_001.TabIndex = 3;
            // 
            // bu_Empty
            // 
            this.bu_Empty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bu_Empty.Location = new System.Drawing.Point(24, 368);
            this.bu_Empty.Name = "bu_Empty";
            this.bu_Empty.Size = new System.Drawing.Size(75, 22);
            this.bu_Empty.TabIndex = 5;
            this.bu_Empty.Text = "Delete";
            this.bu_Empty.Click += new System.EventHandler(this.bu_Empty_Click);
            // 
            // gb_Flags2
            // 
            this.gb_Flags2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Flags2.Controls.Add(this.nudScale2);
            this.gb_Flags2.Controls.Add(this.nudPersBytes2);
            this.gb_Flags2.Controls.Add(this.la_Static_002);
            this.gb_Flags2.Controls.Add(this.cb_Persistent2);
            this.gb_Flags2.Controls.Add(this.rb_RW2);
            this.gb_Flags2.Controls.Add(this.rb_RO2);
            this.gb_Flags2.Location = new System.Drawing.Point(8, 264);
            this.gb_Flags2.Name = "gb_Flags2";
            this.gb_Flags2.Size = new System.Drawing.Size(576, 80);
            this.gb_Flags2.TabIndex = 6;
            this.gb_Flags2.TabStop = false;
            this.gb_Flags2.Text = "Flags @2:";
            // 
            // nudScale2
            // 
            this.nudScale2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudScale2.DecimalPlaces = 2;
            this.nudScale2.Location = new System.Drawing.Point(504, 48);
            this.nudScale2.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScale2.Name = "nudScale2";
            this.nudScale2.Size = new System.Drawing.Size(64, 20);
            this.nudScale2.TabIndex = 5;
            this.nudScale2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScale2.ValueChanged += new System.EventHandler(this.nudScale_ValueChanged);
            this.nudScale2.Validating += new System.ComponentModel.CancelEventHandler(this.nudScale_Validating);
            // 
            // nudPersBytes2
            // 
            this.nudPersBytes2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudPersBytes2.Location = new System.Drawing.Point(504, 16);
            this.nudPersBytes2.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudPersBytes2.Name = "nudPersBytes2";
            this.nudPersBytes2.Size = new System.Drawing.Size(64, 20);
            this.nudPersBytes2.TabIndex = 3;
            this.nudPersBytes2.Visible = false;
            // 
            // la_Static_002
            // 
            this.la_Static_002.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.la_Static_002.Location = new System.Drawing.Point(440, 48);
            this.la_Static_002.Name = "la_Static_002";
            this.la_Static_002.Size = new System.Drawing.Size(48, 20);
            this.la_Static_002.TabIndex = 4;
            this.la_Static_002.Text = "Scale:";
            this.la_Static_002.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_Persistent2
            // 
            this.cb_Persistent2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_Persistent2.Location = new System.Drawing.Point(344, 16);
            this.cb_Persistent2.Name = "cb_Persistent2";
            this.cb_Persistent2.Size = new System.Drawing.Size(152, 24);
            this.cb_Persistent2.TabIndex = 2;
            this.cb_Persistent2.Text = "Persistent in SRAM/Flash";
            // 
            // rb_RW2
            // 
            this.rb_RW2.Location = new System.Drawing.Point(8, 48);
            this.rb_RW2.Name = "rb_RW2";
            this.rb_RW2.Size = new System.Drawing.Size(112, 24);
            this.rb_RW2.TabIndex = 1;
            this.rb_RW2.Text = "Read/Write";
            // 
            // rb_RO2
            // 
            this.rb_RO2.Location = new System.Drawing.Point(8, 16);
            this.rb_RO2.Name = "rb_RO2";
            this.rb_RO2.Size = new System.Drawing.Size(112, 24);
            this.rb_RO2.TabIndex = 0;
            this.rb_RO2.Text = "Read only";
            this.rb_RO2.CheckedChanged += new System.EventHandler(this.rb_RW_CheckedChanged);
            // 
            // bu_addressRef
            // 
            this.bu_addressRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_addressRef.Location = new System.Drawing.Point(312, 87);
            this.bu_addressRef.Name = "bu_addressRef";
            this.bu_addressRef.Size = new System.Drawing.Size(24, 20);
            this.bu_addressRef.TabIndex = 14;
            this.bu_addressRef.Text = "...";
            this.bu_addressRef.Click += new System.EventHandler(this.bu_addressRef_Click);
            // 
            // bu_addressRef2
            // 
            this.bu_addressRef2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_addressRef2.Location = new System.Drawing.Point(528, 87);
            this.bu_addressRef2.Name = "bu_addressRef2";
            this.bu_addressRef2.Size = new System.Drawing.Size(24, 20);
            this.bu_addressRef2.TabIndex = 15;
            this.bu_addressRef2.Text = "...";
            this.bu_addressRef2.Click += new System.EventHandler(this.bu_addressRef2_Click);
            // 
            // frmEditCombinedProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(592, 398);
            this.Controls.Add(this.bu_Empty);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.gb_Flags);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.gb_Prop);
            this.Controls.Add(this.gb_Flags2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(408, 296);
            this.Name = "frmEditCombinedProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.frmEditCombinedProperty_Load);
            this.Resize += new System.EventHandler(this.frmEditCombinedProperty_Resize);
            this.gb_Prop.ResumeLayout(false);
            this.gb_Prop.PerformLayout();
            this.gb_Flags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes)).EndInit();
            this.gb_Flags2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Recomputes which reference and value controls are usable from the shared mode. Every
        /// control starts disabled, and then only the group of the checked mode is turned on again,
        /// so the controls of a previous mode never stay active. rb_Value_CheckedChanged calls this
        /// on every check change, including those that Load triggers.
        /// </summary>
        private void ShowCtrls()
        {
            tb_Addr.Enabled = false;
            tb_Addr2.Enabled = false;
            tb_Symbol.Enabled = false;
            bu_SymbList.Enabled = false;
            tb_Symbol2.Enabled = false;
            bu_SymbList2.Enabled = false;
            bu_Value.Enabled = false;
            bu_addressRef.Enabled = false;
            bu_addressRef2.Enabled = false;
            if (rb_Addr.Checked)
            {
              tb_Addr.Enabled = true;
              tb_Addr2.Enabled = true;
              // The address picker buttons only work for TupelSymbol properties. The text boxes
              // stay editable either way.
              bu_addressRef.Enabled = pcd3Prop_1.CheckFlag(EnumFlag.TupelSymbol);
              bu_addressRef2.Enabled = pcd3Prop_2.CheckFlag(EnumFlag.TupelSymbol);
            }
            // Symbol mode opens both symbol boxes and both pickers. The picker handler then
            // decides per property which dialog to show.
            if (rb_Symbol.Checked)
            {
                tb_Symbol.Enabled = true;
                bu_SymbList.Enabled = true;
                tb_Symbol2.Enabled = true;
                bu_SymbList2.Enabled = true;
            }
            if (rb_Value.Checked)
            {
                // The value editor is offered when property 1 has a dialog type. Both values are
                // edited together through property 1's type.
                if (pcd3Prop_1.DialogType != DataType.NULL)
                {
                    bu_Value.Enabled = true;
                }
            }
            // Mode changes re-evaluate persistence for both properties with the 512 default, after
            // load has finished.
            SetPersistance(0);
        }

        /// <summary>
        /// This hides and disables every flag control that a property marks as hidden. Later code
        /// relies on Enabled to tell whether a flag is managed here, so hidden controls must also
        /// be disabled. The byte counters are only hidden.
        /// </summary>
        private void HideFlagCtrls()
        {
            if (pcd3Prop_1.HideFlag(HideFlags.Read))
            {
                rb_RO.Enabled = false;
                rb_RO.Hide();
            }
            if (pcd3Prop_1.HideFlag(HideFlags.Write))
            {
                rb_RW.Enabled = false;
                rb_RW.Hide();
            }
            if (pcd3Prop_1.HideFlag(HideFlags.Persistent))
            {
                cb_Persistent.Enabled = false;
                cb_Persistent.Hide();
                nudPersBytes.Hide();
            }
            if (pcd3Prop_1.HideFlag(HideFlags.Scale))
            {
                la_Static_001.Hide();
                nudScale.Enabled = false;
                nudScale.Hide();
            }

            if (pcd3Prop_2.HideFlag(HideFlags.Read))
            {
                rb_RO2.Enabled = false;
                rb_RO2.Hide();
            }
            if (pcd3Prop_2.HideFlag(HideFlags.Write))
            {
                rb_RW2.Enabled = false;
                rb_RW2.Hide();
            }
            if (pcd3Prop_2.HideFlag(HideFlags.Persistent))
            {
                cb_Persistent2.Enabled = false;
                cb_Persistent2.Hide();
                nudPersBytes2.Hide();
            }
            if (pcd3Prop_2.HideFlag(HideFlags.Scale))
            {
                la_Static_002.Hide();
                nudScale2.Enabled = false;
                nudScale2.Hide();
            }
            // ShowCtrls enables these buttons under the same TupelSymbol check, so the visible and
            // enabled states line up for the address mode.
            bu_addressRef.Visible = pcd3Prop_1.CheckFlag(EnumFlag.TupelSymbol);
            bu_addressRef2.Visible = pcd3Prop_2.CheckFlag(EnumFlag.TupelSymbol);
        }

        /// <summary>
        /// Set once near the end of Load and never cleared again, so it divides the dialog's life
        /// into loading and editing.
        /// </summary>
        private Boolean bInit = false;

        /// <summary>
        /// The order of steps matters. Hidden flag controls are disabled first, so the later
        /// Enabled checks skip flags that this dialog does not manage. Next the mode and texts are
        /// filled, then the access, persistence and scale flags of each property, then bInit lets
        /// SetPersistance act. Last, the standard rules override the Enabled states of the mode
        /// controls.
        /// </summary>
        private void frmEditCombinedProperty_Load(object sender, System.EventArgs e)
        {
            // AcceptButton is set only here, so Enter triggers bu_OK_Click with all its checks.
            // CancelButton repeats the designer setting.
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // The server device's standard string must be a plain unsigned number. Otherwise
            // uint.Parse throws and the dialog fails to load.
            Standard = uint.Parse(pcd3Conf.GetServerDevice().Standard); // the BACnet standard


            SystemTools.ResizeDialogToDPI(this);


            // This must run before any Enabled test below, because those tests rely on hidden
            // controls being disabled.
            HideFlagCtrls();

            //****Display Pcd3Prop_1****
            switch (pcd3Prop_1.ValueType(true))
            {
                // Checking rb_Addr raises rb_Value_CheckedChanged right away while
                // bInitScaleFirstTime is already true. So both scale fields take
                // pcd3Conf.ScaleDefault here and the flag is cleared. A stored Scale flag read
                // further down then replaces that default.
                case EnumFormat.ADDRESS:
                    bInitScaleFirstTime = true;
                    rb_Addr.Checked = true;
                    // Property 2 fills its address box only when it is also an address. If not,
                    // the box stays empty and OK refuses until it is filled.
                    tb_Addr.Text = pcd3Prop_1.FilterString();
                    //****Display Pcd3Prop_2****
                    if (pcd3Prop_2.ValueType(true) == EnumFormat.ADDRESS)
                    {
                        tb_Addr2.Text = pcd3Prop_2.FilterString();
                    }
                    break;
                // Here bInitScaleFirstTime stays false, so the scale fields keep the designer
                // value 1 unless a stored Scale flag is read below.
                case EnumFormat.SYMBOL:
                    rb_Symbol.Checked = true;
                    tb_Symbol.Text = pcd3Prop_1.FilterString();
                    //****Display Pcd3Prop_2****
                    if (pcd3Prop_2.ValueType(true) == EnumFormat.SYMBOL)
                    {
                        tb_Symbol2.Text = pcd3Prop_2.FilterString();
                    }
                    break;
                // Any other format opens in value mode. Checking rb_Value sets bInitScaleFirstTime
                // through the handler, so a later switch to a reference mode loads the default
                // scale. Both values are shown through ToString, so oValue must not be null for
                // either property.
                default:
                    rb_Value.Checked = true;
                    //****Display Pcd3Prop_1****
                    tb_Value.Text = pcd3Prop_1.oValue.ToString();
                    tb_Value2.Text = pcd3Prop_2.oValue.ToString();

                    break;
            }

            //****Display Pcd3Prop_1****
            if (rb_RO.Enabled && pcd3Prop_1.CheckFlag(EnumFlag.ReadOnly))
            {
                rb_RO.Checked = true;
            }
            else if (rb_RW.Enabled && pcd3Prop_1.CheckFlag(EnumFlag.ReadWrite))
            {
                rb_RW.Checked = true;
            }
            else
            {
                // With neither flag set, read-only is the default when available. If read-only is
                // hidden, neither button is checked and OK clears both flags.
                if (rb_RO.Enabled) rb_RO.Checked = true;
            }

            // dec and eReader are shared by all four flag reads below. dec is reset to 1 before
            // each parse.
            decimal dec;
            Exception eReader;
            // Client properties never get persistence. Their scale is kept only for the object
            // shortcuts AI, AO and AV.
            if (bClientProp == false)
            {
                if (cb_Persistent.Enabled && pcd3Prop_1.CheckFlag(EnumFlag.Persistent))
                {
                    cb_Persistent.Checked = true;
                    dec = 1;
                    // The flag value is stored with '.' as separator and converted to the current
                    // culture before parsing. For example, "2.5" becomes "2,5" under a German
                    // locale.
                    try { dec = decimal.Parse(pcd3Prop_1.GetFlagValue(EnumFlag.Persistent).ToString().Replace(".", SystemTools.decimalSep)); }
                    catch (Exception ex) { eReader = ex; log.Error("frmEditCombinedProperty_Load", eReader); dec = 512; }
                    // The count shown is the stored one. After a parse failure it is 512, and that
                    // error is logged.
                    nudPersBytes.Value = dec;
                }
            }
            else
            {
                cb_Persistent.Enabled = false;
                cb_Persistent.Hide();

                // For a client property with any other shortcut, scale is hidden and disabled for
                // property 1. OK then neither writes nor deletes its Scale flag, because it only
                // handles enabled fields.
                if (nudScale.Enabled && sDeObjShortcut != "AI" && sDeObjShortcut != "AO" && sDeObjShortcut != "AV")
                {
                    la_Static_001.Hide();
                    nudScale.Enabled = false;
                    nudScale.Hide();
                }
            }

            // A stored Scale flag replaces both the designer value 1 and the ScaleDefault from the
            // address branch. For example, a flag stored as "1.25" shows as 1.25. A value that
            // fails to parse gives 1.
            if (nudScale.Enabled && pcd3Prop_1.CheckFlag(EnumFlag.Scale))
            {
                dec = 1;
                try { dec = decimal.Parse(pcd3Prop_1.GetFlagValue(EnumFlag.Scale).ToString().Replace(".", SystemTools.decimalSep)); }
                catch (Exception ex) { eReader = ex; string ss = eReader.Message; dec = 1; }
                // Assigning the value raises nudScale_ValueChanged, which turns a stored 0 into 1.
                nudScale.Value = dec;
            }

            //****Display Pcd3Prop_2****
            if (rb_RO2.Enabled && pcd3Prop_2.CheckFlag(EnumFlag.ReadOnly))
            {
                rb_RO2.Checked = true;
            }
            else if (rb_RW2.Enabled && pcd3Prop_2.CheckFlag(EnumFlag.ReadWrite))
            {
                rb_RW2.Checked = true;
            }
            else
            {
                if (rb_RO2.Enabled) rb_RO2.Checked = true;
            }

            if (bClientProp == false)
            {
                if (cb_Persistent2.Enabled && pcd3Prop_2.CheckFlag(EnumFlag.Persistent))
                {
                    cb_Persistent2.Checked = true;
                    dec = 1;
                    try { dec = decimal.Parse(pcd3Prop_2.GetFlagValue(EnumFlag.Persistent).ToString().Replace(".", SystemTools.decimalSep)); }
                    catch (Exception ex) { eReader = ex; log.Error("frmEditCombinedProperty_Load", eReader); dec = 512; }
                    nudPersBytes2.Value = dec;
                }
            }
            else
            {
                cb_Persistent2.Enabled = false;
                cb_Persistent2.Hide();

                // The same client rule as for property 1, applied to nudScale2 and its label.
                if (nudScale2.Enabled && sDeObjShortcut != "AI" && sDeObjShortcut != "AO" && sDeObjShortcut != "AV")
                {
                    la_Static_002.Hide();
                    nudScale2.Enabled = false;
                    nudScale2.Hide();
                }
            }

            if (nudScale2.Enabled && pcd3Prop_2.CheckFlag(EnumFlag.Scale))
            {
                dec = 1;
                try { dec = decimal.Parse(pcd3Prop_2.GetFlagValue(EnumFlag.Scale).ToString().Replace(".", SystemTools.decimalSep)); }
                catch (Exception ex) { eReader = ex; log.Error("frmEditCombinedProperty_Load", eReader); dec = 1; }
                nudScale2.Value = dec;
            }
            //**************************

            this.Text = "Properties: " + pcd3Prop_1.sName + " / " + pcd3Prop_2.sName;
            // The column headings and the group titles get the property names. The "@1" and "@2"
            // in the designer group texts are replaced here.
            txtProp1.Text = pcd3Prop_1.sName;
            txtProp2.Text = pcd3Prop_2.sName;
            gb_Flags.Text = gb_Flags.Text.Replace("@1", pcd3Prop_1.sName);
            gb_Flags2.Text = gb_Flags2.Text.Replace("@2", pcd3Prop_2.sName);

            // From here on, SetPersistance no longer returns early.
            bInit = true;

            // This is the first pass with bInit set. It passes false so that a persistent byte
            // count just read from the property is kept and not reset to 512.
            SetPersistance(0,false);

            // These rules run after SetPersistance and after the mode was chosen, so the Enabled
            // states they set are final for the mode controls until the user changes the mode.
            if ((Standard >= 2014))
            {
                // From standard 2014 on, the low 31 bits of nSymbolFilter say whether symbol and
                // address references are allowed, and the top bit marks a property whose value
                // cannot be entered directly.
                Boolean isAddress = (pcd3Prop_1.nSymbolFilter & 0x7FFFFFFFu) != 0;
                // For example, an nSymbolFilter of 0x80000003 gives isAddress true and isValue
                // true: both reference modes are open, the value row is closed, and a loaded value
                // mode moves to symbol. A filter of 0 gives isAddress false and isValue false,
                // which leaves only the value row usable.
                Boolean isAddress2 = (pcd3Prop_2.nSymbolFilter & 0x7FFFFFFFu) != 0;

                Boolean isValue = (pcd3Prop_1.nSymbolFilter & 0x80000000u) == 0x80000000u;
                Boolean isValue2 = (pcd3Prop_2.nSymbolFilter & 0x80000000u) == 0x80000000u;

                // Symbol and address of property 1 share one switch, so either both reference
                // modes are offered or neither is.
                rb_Symbol.Enabled = rb_Addr.Enabled = bu_SymbList.Enabled = bu_addressRef.Enabled = tb_Symbol.Enabled = tb_Addr.Enabled = isAddress;
                // The value row of property 1 is enabled only when its top filter bit is clear.
                // Property 2's flags are not consulted for the value row.
                rb_Value.Enabled = bu_Value.Enabled = tb_Value.Enabled = !isValue;

                // The value mode is not allowed here, so selecting it on load is moved over to the
                // symbol mode. That raises rb_Value_CheckedChanged, which calls ShowCtrls, and
                // those enables are then overwritten again by the lines below.
                if(isValue && rb_Value.Checked)
                {
                  rb_Symbol.Checked = true;
                }

                // Property 2's reference boxes and pickers follow its own filter bits, apart from
                // property 1.
                bu_SymbList2.Enabled = bu_addressRef2.Enabled = tb_Symbol2.Enabled = tb_Addr2.Enabled = isAddress2;
                // This uses isValue from property 1, so both value boxes follow the same rule.
                // isValue2 is computed but never read.
                tb_Value2.Enabled = !isValue;

            }


            
            else // < 2014
            {
                //pcd3Prop_1
                rb_Symbol.Enabled = rb_Addr.Enabled = rb_Value.Enabled = bu_SymbList.Enabled = bu_addressRef.Enabled = bu_Value.Enabled = tb_Symbol.Enabled = tb_Addr.Enabled = tb_Value.Enabled = true;
                // Below 2014, every mode, box and button is enabled whatever nSymbolFilter holds.
                // This also turns on the controls that ShowCtrls had disabled for the modes not
                // selected.
                bu_SymbList2.Enabled = bu_addressRef2.Enabled = tb_Symbol2.Enabled = tb_Addr2.Enabled = tb_Value2.Enabled = true;
            }

            // ToolTip delays are in milliseconds: a tip appears after 1 s, stays for 5 s, and the
            // next one takes 0.5 s.
            tipValue.AutoPopDelay = 5000;
            tipValue.InitialDelay = 1000;
            tipValue.ReshowDelay = 500;
            tipValue.ShowAlways = true;
            
            // Tips are set to the loaded texts here, and bu_Value_Click sets them again after each
            // successful edit.
            tipValue.SetToolTip(this.tb_Value, tb_Value.Text);
            tipValue.SetToolTip(this.tb_Value2, tb_Value2.Text);
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // OK writes the flags first and the value afterwards. Empty address or symbol boxes are
            // refused before anything is written.
            if (rb_Addr.Checked)
            {
                if (tb_Addr.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_ADDRESS, pcd3Prop_1.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                if (tb_Addr2.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_ADDRESS, pcd3Prop_2.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
            }
            else if (rb_Symbol.Checked)
            {
                if (tb_Symbol.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL, pcd3Prop_1.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                if (tb_Symbol2.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL, pcd3Prop_2.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
            }
            String sWertanzahl;
            // Persistence is written only while its checkbox is enabled. When SetPersistance or
            // the client rule has disabled it, the stored Persistent flag is left as it was.
            if (cb_Persistent.Enabled)
            {
                if (cb_Persistent.Checked)
                {
                    if (nudPersBytes.Enabled)
                    {
                        // The count is stored as the control's display text, for example "512".
                        pcd3Prop_1.AddFlag(EnumFlag.Persistent, nudPersBytes.Text);
                    }
                    else
                    {
                        sWertanzahl = "0";
                        pcd3Prop_1.AddFlag(EnumFlag.Persistent.ToString(), sWertanzahl);
                    }
                }
                else
                {
                    pcd3Prop_1.DelFlag(EnumFlag.Persistent);
                }
            }

            if (nudScale.Enabled)
            {
                // A scale of 1 is the default and is stored as no flag. Any other value is written
                // with '.' as separator, so for example "0,50" on screen is stored as "0.50".
                if (nudScale.Value != 1) pcd3Prop_1.AddFlag(EnumFlag.Scale.ToString(), nudScale.Text.Replace(SystemTools.decimalSep, ".")); else pcd3Prop_1.DelFlag(EnumFlag.Scale);
            }

            // The access flags are touched only when at least one access button is visible.
            // ReadOnly and ReadWrite are kept mutually exclusive.
            if (rb_RO.Enabled || rb_RW.Enabled)
            {
                // Enabled is tested along with Checked, so a hidden button never sets a flag even
                // when it is checked.
                if (rb_RO.Enabled && rb_RO.Checked)
                {
                    pcd3Prop_1.AddFlag(EnumFlag.ReadOnly, null);
                    pcd3Prop_1.DelFlag(EnumFlag.ReadWrite);
                }
                else if (rb_RW.Enabled && rb_RW.Checked)
                {
                    pcd3Prop_1.AddFlag(EnumFlag.ReadWrite, null);
                    pcd3Prop_1.DelFlag(EnumFlag.ReadOnly);
                }
                else
                {
                    pcd3Prop_1.DelFlag(EnumFlag.ReadWrite);
                    pcd3Prop_1.DelFlag(EnumFlag.ReadOnly);
                }
            }

            //****Chachieren Pcd3Prop_2****
            String sWertanzahl_2;
            // Property 2's flags go through exactly the same steps as property 1's above.
            if (cb_Persistent2.Enabled)
            {
                if (cb_Persistent2.Checked)
                {
                    if (nudPersBytes2.Enabled)
                    {
                        pcd3Prop_2.AddFlag(EnumFlag.Persistent, nudPersBytes2.Text);
                    }
                    else
                    {
                        sWertanzahl_2 = "0";
                        pcd3Prop_2.AddFlag(EnumFlag.Persistent.ToString(), sWertanzahl_2);
                    }
                }
                else
                {
                    pcd3Prop_2.DelFlag(EnumFlag.Persistent);
                }
            }

            if (nudScale2.Enabled)
            {
                if (nudScale2.Value != 1) pcd3Prop_2.AddFlag(EnumFlag.Scale.ToString(), nudScale2.Text.Replace(SystemTools.decimalSep, ".")); else pcd3Prop_2.DelFlag(EnumFlag.Scale);
            }

            //****Chachieren Pcd3Prop_2****
            if (rb_RO2.Enabled || rb_RW2.Enabled)
            {
                if (rb_RO2.Enabled && rb_RO2.Checked)
                {
                    pcd3Prop_2.AddFlag(EnumFlag.ReadOnly, null);
                    pcd3Prop_2.DelFlag(EnumFlag.ReadWrite);
                }
                else if (rb_RW2.Enabled && rb_RW2.Checked)
                {
                    pcd3Prop_2.AddFlag(EnumFlag.ReadWrite, null);
                    pcd3Prop_2.DelFlag(EnumFlag.ReadOnly);
                }
                else
                {
                    pcd3Prop_2.DelFlag(EnumFlag.ReadWrite);
                    pcd3Prop_2.DelFlag(EnumFlag.ReadOnly);
                }
            }
            //****************************************
            if (rb_Value.Checked)
            {
                // An empty value is stored as "---", the same marker the Delete button writes.
                pcd3Prop_1.oValue = tb_Value.Text != "" ? tb_Value.Text : "---";
                pcd3Prop_2.oValue = tb_Value2.Text != "" ? tb_Value2.Text : "---";
                
            }
            else if (rb_Addr.Checked)
            {
                // Both address boxes were already checked at the start, so neither is empty here.
                if (tb_Addr.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_ADDRESS, pcd3Prop_1.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                // The address text is stored through ExpandString with the ADDRESS format. Load
                // displayed it through FilterString.
                pcd3Prop_1.oValue = pcd3Prop_1.ExpandString(tb_Addr.Text, EnumFormat.ADDRESS);

                if (tb_Addr2.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_ADDRESS, pcd3Prop_2.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                pcd3Prop_2.oValue = pcd3Prop_2.ExpandString(tb_Addr2.Text, EnumFormat.ADDRESS);

            }
            else if (rb_Symbol.Checked)
            {
                if (tb_Symbol.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL, pcd3Prop_1.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                // The symbol text is stored the same way, through ExpandString with the SYMBOL
                // format.
                pcd3Prop_1.oValue = pcd3Prop_1.ExpandString(tb_Symbol.Text, EnumFormat.SYMBOL);

                if (tb_Symbol2.Text == "") { MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL, pcd3Prop_2.sName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                pcd3Prop_2.oValue = pcd3Prop_2.ExpandString(tb_Symbol2.Text, EnumFormat.SYMBOL);

            }
            else
            {
                // Reached only when no mode button is checked. Both values then get the same "---"
                // marker that Delete writes.
                pcd3Prop_1.oValue = "---";
                pcd3Prop_2.oValue = "---";
            }

            // Both messages are cleared on every OK that gets this far. The early returns above
            // leave them untouched.
            pcd3Prop_1.sMessage = "";
            pcd3Prop_2.sMessage = "";

            // Setting DialogResult closes the modal dialog. Each earlier return keeps it open so
            // the user can fix the input.
            this.DialogResult = DialogResult.OK;
        }

        private void bu_SymbList_Click(object sender, System.EventArgs e)
        {
            PCD3Property pcd3Prop = null;
            // Both picker buttons share this handler. The sender decides which property and which
            // text box are used, and property 1 is the fallback text box.
            TextBox tbSymbol = tb_Symbol;
            if (sender == bu_SymbList) pcd3Prop = pcd3Prop_1; else if (sender == bu_SymbList2) { pcd3Prop = pcd3Prop_2; tbSymbol = tb_Symbol2; }
            if (pcd3Prop != null)
            {
                if (pcd3Prop.CheckFlag(EnumFlag.TupelSymbol))
                {
                    // TupelSymbol properties use the tuple dialog, starting from the current text
                    // and the property's filter. The result is taken only after OK and only when
                    // it is not empty, so cancelling keeps the box as it was.
                    TupelSymbolDlg TupelDlg = new TupelSymbolDlg(tbSymbol.Text, pcd3Prop.nSymbolFilter, pcd3Conf);
                    if (TupelDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        if (TupelDlg.SymbolString != "")
                        {
                            // A picked symbol always switches the shared mode to symbol, which
                            // changes the mode for both properties.
                            rb_Symbol.Checked = true;
                            tbSymbol.Text = TupelDlg.SymbolString;
                        }
                    }
                }
                else
                {
                    // Other properties use the symbol browser on the CPU path. Here the result
                    // depends only on SelectedSymbol being non-empty.
                    OpenSymbolDlg SymbolDlg = new OpenSymbolDlg();
                    SymbolDlg.ShowDlg(pcd3Conf.sCPUPath, pcd3Prop.nSymbolFilter, tbSymbol.Text);
                    if (SymbolDlg.SelectedSymbol != "")
                    {
                        // As in the tuple branch, the shared mode switches to symbol for both
                        // properties.
                        rb_Symbol.Checked = true;
                        tbSymbol.Text = SymbolDlg.SelectedSymbol;
                    }
                }
            }
        }

        private void rb_Value_CheckedChanged(object sender, System.EventArgs e)
        {
            // The designer code wires only the three mode buttons to this handler, so rb is one of
            // them.
            RadioButton rb = sender as RadioButton;

            // Each radio change fires twice, once for the button being unchecked and once for the
            // one being checked. Only the checked one touches the scale, but ShowCtrls runs both
            // times.
            if (rb.Checked)
            {
                // The two reference modes and the value mode share this handler. Picking the value
                // mode arms a one-time reset, so the next switch to a reference mode loads the
                // configured default scale into both scale fields.
                if (rb.Name == "rb_Value")
                {
                    // Load sets this flag for an address property too, so the first switch to
                    // symbol mode after opening also resets the scale.
                    bInitScaleFirstTime = true;
                }
                else
                {
                    if (bInitScaleFirstTime)
                    {
                      bInitScaleFirstTime = false;
                      // This overwrites both scales, including stored flags shown in Load. For
                      // example, a property loaded in value mode with a scale of 2.00 shows
                      // pcd3Conf.ScaleDefault in both fields once symbol is chosen.
                      nudScale.Value = pcd3Conf.ScaleDefault;
                      nudScale2.Value = pcd3Conf.ScaleDefault;
                    }
                }
            }
            // ShowCtrls ends in SetPersistance, so a mode change also updates both persistence
            // rows.
            ShowCtrls();
        }

        /// <summary>
        /// Empty. Layout on resize comes from the anchors set in the designer code.
        /// </summary>
        private void frmEditCombinedProperty_Resize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Both current texts go into one DatatypeInterface editor, which uses property 1's
        /// DialogType and extra parameter. Only when Edit returns true are both boxes and tooltips
        /// replaced, so cancelling keeps the old texts. Nothing is written to the properties until
        /// OK.
        /// </summary>
        private void bu_Value_Click(object sender, System.EventArgs e)
        {

            DatatypeInterface datatypeInterface = new DatatypeInterface(pcd3Conf.HelpFile);
            datatypeInterface.SetCombinedPropertyValues(tb_Value.Text, tb_Value2.Text);
            if (datatypeInterface.Edit(pcd3Prop_1.DialogType, this, pcd3Conf.SimpleMode, new DatatypeInterface.GetValueChoice(pcd3Conf.ReadSimpleValueListXML), pcd3Prop_1.sExtraDialogParam))
            {
                tb_Value.Text = datatypeInterface.GetPropertyValue();
                tb_Value2.Text = datatypeInterface.GetPropertyValue2();
                tipValue.SetToolTip(this.tb_Value, tb_Value.Text);
                tipValue.SetToolTip(this.tb_Value2, tb_Value2.Text);
            }

        }

        private void bu_Empty_Click(object sender, System.EventArgs e)
        {
            // Delete clears both properties to "---" and closes with OK. Confirmation is asked
            // only in simple mode.
            string msg = string.Format(PcdStrings.DELETE_ELEMENT, pcd3Prop_1.sName);
            // The message names both properties, one line each, for example two DELETE_ELEMENT
            // lines joined by a line break.
            msg = msg + "\n" + string.Format(PcdStrings.DELETE_ELEMENT, pcd3Prop_2.sName);

            DialogResult res = DialogResult.Yes;
            if (pcd3Conf.SimpleMode)
            {
                res = MessageBox.Show(this, msg, PcdStrings.WARNING_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            if (res == DialogResult.Yes)
            {
                pcd3Prop_1.oValue = "---";
                pcd3Prop_2.oValue = "---";
                // Only the values change here. Flags stay as they were, unlike with OK, and the
                // dialog closes as if OK had been pressed.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void rb_RW_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton rb = sender as RadioButton;
                if (rb == rb_RO)
                {
                    // Only the read-only buttons are wired to this handler. Their change event
                    // also fires when read/write is selected, so one subscription covers both
                    // directions.
                    SetPersistance(1);
                }
                else if (rb == rb_RO2)
                {
                    // A change of the second read-only button updates property 2's persistence
                    // only.
                    SetPersistance(2);
                }
            }

        }

        /// <summary>
        /// Used by mode and access changes. It always allows the 512 proposal for
        /// PersistentReadWrite properties.
        /// </summary>
        private void SetPersistance(int propNo)
        {
          SetPersistance(propNo, true);
        }

        private void SetPersistance(int propNo, bool bSetDefaultValue)
        {
          // Load sets control states before bInit becomes true, so every persistence update is
          // skipped until the flags have been read from the properties. Otherwise the defaults
          // below would overwrite the stored values.
          if (!bInit) return;

            if (rb_Value.Checked)
            {
                // propNo 0 updates both properties. A value of 1 or 2 updates only the property
                // whose read-only button changed.
                if (propNo == 0 || propNo == 1)
                {
                    if (pcd3Prop_1.HideFlag(HideFlags.Persistent) == false)
                    {
                        cb_Persistent.Show();
                        nudPersBytes.Show();
                    }
                    // Persistence can be chosen only under read/write access. Read only, or no
                    // access button checked, disables it.
                    if (rb_RW.Checked)
                    {
                        if (pcd3Prop_1.HideFlag(HideFlags.Persistent) == false)
                        {
                            cb_Persistent.Enabled = true;
                            // This also enables the byte count, but only for a property with
                            // ArrayLength.
                            EnableArrayLength(true, 1);
                            if (pcd3Prop_1.CheckFlag(EnumFlag.PersistentReadWrite))
                            {
                                cb_Persistent.Checked = true;
                                // When the property carries PersistentReadWrite, switching to
                                // read/write ticks persistence and proposes 512 bytes. On the
                                // initial call from load, bSetDefaultValue is false, so the loaded
                                // count survives.
                                if (nudPersBytes.Enabled && bSetDefaultValue)  nudPersBytes.Value = 512;
                            }
                        }
                    }
                    else
                    {
                        // Leaving read/write clears the checkbox and the byte count, so OK then
                        // removes the Persistent flag, provided the checkbox is still enabled
                        // there. Since DisablePersistance disables it, OK leaves the existing flag
                        // untouched.
                        DisablePersistance(1);
                    }
                }

                if (propNo == 0 || propNo == 2)
                {
                    if (pcd3Prop_2.HideFlag(HideFlags.Persistent) == false)
                    {
                        cb_Persistent2.Show();
                        nudPersBytes2.Show();
                    }
                    // The same read/write rule for property 2, using its own buttons and flags.
                    if (rb_RW2.Checked)
                    {
                        if (pcd3Prop_2.HideFlag(HideFlags.Persistent) == false)
                        {
                            cb_Persistent2.Enabled = true;
                            EnableArrayLength(true, 2);
                            if (pcd3Prop_2.CheckFlag(EnumFlag.PersistentReadWrite))
                            {
                                cb_Persistent2.Checked = true;
                                if (nudPersBytes2.Enabled && bSetDefaultValue) nudPersBytes2.Value = 512;
                            }
                        }
                    }
                    else
                    {
                        DisablePersistance(2);
                    }
                }
            }
            else
            {
                // Persistence is offered only in value mode. For a symbol or address reference,
                // both persistence rows are cleared and hidden, and the byte counts are set to 0.
                DisablePersistance(1);
                DisablePersistance(2);
                cb_Persistent.Hide();
                nudPersBytes.Hide();
                cb_Persistent2.Hide();
                nudPersBytes2.Hide();
            }
        }

        /// <summary>
        /// Clears and disables the checkbox and byte count of one property. Any no other than 1
        /// selects property 2.
        /// </summary>
        private void DisablePersistance(int no)
        {
            if(no == 1)
            {
              EnableArrayLength(false, 1);
              cb_Persistent.Enabled = false;
              cb_Persistent.Checked = false;
              nudPersBytes.Enabled = false;
              // The count drops to 0. After read/write is chosen again it stays 0 unless the
              // PersistentReadWrite proposal sets 512.
              nudPersBytes.Value = 0;
            }
            else
            {
              EnableArrayLength(false, 2);
              cb_Persistent2.Enabled = false;
              cb_Persistent2.Checked = false;
              nudPersBytes2.Enabled = false;
              nudPersBytes2.Value = 0;
            }
        }

        /// <summary>
        /// Without ArrayLength this does nothing, so the byte box keeps whatever Enabled state it
        /// already had. Any no other than 1 selects property 2.
        /// </summary>
        private void EnableArrayLength(bool enable, int no)
        {
            if (no == 1)
            {
              // The byte count is only editable for properties with an ArrayLength flag. Otherwise
              // nudPersBytes stays disabled, and OK stores persistence with the count "0".
              if (pcd3Prop_1.CheckFlag(EnumFlag.ArrayLength))
              {
                nudPersBytes.Enabled = enable;
              }
            }
            else
            {
              if (pcd3Prop_2.CheckFlag(EnumFlag.ArrayLength))
              {
                nudPersBytes2.Enabled = enable;
              }
            }
        }

        /// <summary>
        /// A scale of 0 is not allowed and is bumped to 1, both while typing and when the field
        /// loses focus.
        /// </summary>
        private void nudScale_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExtNumericUpDown nud = (ExtNumericUpDown)sender;
            if (nud.Value == 0) nud.Value = 1;
        }

        private void nudScale_ValueChanged(object sender, System.EventArgs e)
        {
            // This also fires on assignments from code, such as ScaleDefault or a stored Scale of
            // 0, which then become 1. Setting 1 here raises the event once more, and that call
            // changes nothing.
            ExtNumericUpDown nud = (ExtNumericUpDown)sender;
            if (nud.Value == 0) nud.Value = 1;
        }

        /// <summary>
        /// Only TupelSymbol properties open the address dialog. For other properties HideFlagCtrls
        /// has hidden this button, and a click does nothing.
        /// </summary>
        private void bu_addressRef_Click(object sender, System.EventArgs e)
        {
            if (pcd3Prop_1.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelMediaAddressDlg TupelDlg = new TupelMediaAddressDlg(tb_Addr.Text, pcd3Prop_1.nSymbolFilter, pcd3Conf);
                if (TupelDlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (TupelDlg.ResultString != string.Empty)
                    {
                        // Checking rb_Addr raises rb_Value_CheckedChanged. If the value mode was
                        // the last one chosen, that resets both scales to the default.
                        rb_Addr.Checked = true;
                        tb_Addr.Text = TupelDlg.ResultString;
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the handler for property 1, but reads and fills tb_Addr2 and uses
        /// property 2's flag and filter.
        /// </summary>
        private void bu_addressRef2_Click(object sender, System.EventArgs e)
        {
            if (pcd3Prop_2.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelMediaAddressDlg TupelDlg = new TupelMediaAddressDlg(tb_Addr2.Text, pcd3Prop_2.nSymbolFilter, pcd3Conf);
                if (TupelDlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (TupelDlg.ResultString != string.Empty)
                    {
                        // This always switches the shared address mode, the same as for property
                        // 1.
                        rb_Addr.Checked = true;
                        tb_Addr2.Text = TupelDlg.ResultString;
                    }
                }
            }
        }
    }
}
