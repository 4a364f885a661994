/*
 * Shows a modal dialog that edits one PCD3Property's client value and its client flags in place.
 * On Load it reads the property's value type to pick one of three inputs (symbol reference,
 * address reference or new symbol definition), then fills the flag controls from the property's
 * flags or, if there is no value, from ClientPresets defaults. UpdateCtrls then enables dependent
 * controls, and HideFlagCtrls hides and disables those the property or simple mode excludes. OK
 * checks the chosen input, writes oValue through ExpandString, and SetFlagValues adds or deletes
 * each flag by its control's Enabled and Checked state. Delete writes "---", the value Load treats
 * as empty.
 */
namespace GalraRo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;
	using log4net;
    using GalraRo.Strings;
    using GalraRo.Components;
	
	public class frmEditClProperty : CallHelpForm
	{
        /// <summary>
        /// Class-wide logger; used only when parsing the stored scale factor fails in Load.
        /// </summary>
        private static readonly ILog log	 = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
        #region WF-Controls
        private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Button bu_SymbList;
		private System.Windows.Forms.TextBox tb_Symbol;
		private System.Windows.Forms.RadioButton rb_Symbol;
		private System.Windows.Forms.GroupBox gb_Prop;
		private System.Windows.Forms.TextBox tb_Addr;
		private System.Windows.Forms.RadioButton rb_Addr;
        private System.Windows.Forms.Panel	pa_Seperator_001;
		private System.Windows.Forms.Button bu_Empty;
        private System.Windows.Forms.GroupBox gb_Flags;
        private ExtNumericUpDown nudCOV;
        private ExtNumericUpDown nudPollIntervall;
        private CheckBox cbPollIntervall;
        private CheckBox cbCOV;
        private ExtNumericUpDown nudThreshold;
        private CheckBox cbThreshold;
private System.Windows.Forms.CheckBox cbWrite;
        private System.Windows.Forms.CheckBox cbRead;
        private ExtNumericUpDown nudScale;
        private System.Windows.Forms.Label txtScale;
        private TextBox tb_DefSymbol;
        private RadioButton rb_DefSymbol;
        private Button bu_addressRef;
        #endregion

		/// <summary>
		/// Configuration supplied by the caller; provides the CPU path for the symbol picker and
		/// the SimpleMode switch that hides COV and poll controls.
		/// </summary>
		private PCD3Config			 pcd3Conf = null;
		/// <summary>
		/// Property edited in place; only the OK and Delete handlers write to it, so closing with
		/// Cancel leaves it as it was.
		/// </summary>
		private PCD3Property		 pcd3Prop = null;
		/// <summary>
		/// Object shortcut; Load keeps the scale control only for four specific values of it.
		/// </summary>
		private String sDeObjShortcut		  = "";
        /// <summary>
        /// Per-dialog defaults, so Load can swap in the present-value poll interval without
        /// affecting other dialogs.
        /// </summary>
        private ClientPresets clPresets		  = new ClientPresets();
        
        #region class ClientPresets
        private class ClientPresets
        {
            public bool bRead		  = true; 
            public bool bWrite		  = false; 
            public bool bCOV		  = true; 
            public int  nCOV		  = 3600;
            public bool bPollIntervall= true;
            public int  nPollIntervall		  = 3600;
            /// <summary>
            /// Replaces nPollIntervall in Load when the property's first definition entry is
            /// "present-value", before presets or fallbacks are applied.
            /// </summary>
            public int  nPollIntervallPresent = 60;
            public bool bThreshold	  = false;
            public double dblThreshold = 0.5;
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Constructor
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="conf">The PCD3-Configuration.</param>
		/// <param name="prop">The OBJECT to edit.</param>
		/// <param name="sShortcut">The OBJECT-id.</param>
		public frmEditClProperty(PCD3Config conf, PCD3Property prop, String sShortcut)
		{
			pcd3Prop		   = prop;
			sDeObjShortcut	   = sShortcut;
			pcd3Conf		   = conf;
			// Set before the controls are built so the help base class has its key from the start.
			sHelpKey		   = PcdStrings.HELPKEY_EDIT_PROP;

			InitializeComponent();

			// Runs after InitializeComponent because it walks this.Controls, which is empty until
			// then.
			SystemTools.ToFlatStyle(this.Controls);
		}
        #endregion  


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// rb_Symbol and rb_Addr share one CheckedChanged handler; rb_DefSymbol has none, but
		/// checking it unchecks a sibling in the same group box, whose handler then runs. All four
		/// flag check boxes share cbRead_CheckedChanged, so any toggle reruns UpdateCtrls.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditClProperty));
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_SymbList = new System.Windows.Forms.Button();
            this.tb_Symbol = new System.Windows.Forms.TextBox();
            this.rb_Symbol = new System.Windows.Forms.RadioButton();
            this.gb_Prop = new System.Windows.Forms.GroupBox();
            this.tb_DefSymbol = new System.Windows.Forms.TextBox();
            this.rb_DefSymbol = new System.Windows.Forms.RadioButton();
            this.tb_Addr = new System.Windows.Forms.TextBox();
            this.rb_Addr = new System.Windows.Forms.RadioButton();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Empty = new System.Windows.Forms.Button();
            this.gb_Flags = new System.Windows.Forms.GroupBox();
            this.nudScale = new GalraRo.Components.ExtNumericUpDown();
            this.txtScale = new System.Windows.Forms.Label();
            this.nudThreshold = new GalraRo.Components.ExtNumericUpDown();
            this.cbThreshold = new System.Windows.Forms.CheckBox();
            this.nudCOV = new GalraRo.Components.ExtNumericUpDown();
            this.cbCOV = new System.Windows.Forms.CheckBox();
            this.cbWrite = new System.Windows.Forms.CheckBox();
            this.cbRead = new System.Windows.Forms.CheckBox();
            this.nudPollIntervall = new GalraRo.Components.ExtNumericUpDown();
            this.cbPollIntervall = new System.Windows.Forms.CheckBox();
            this.bu_addressRef = new System.Windows.Forms.Button();
            this.gb_Prop.SuspendLayout();
            this.gb_Flags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCOV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPollIntervall)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(408, 271);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 22);
            this.bu_Cancel.TabIndex = 0;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.bu_OK.Location = new System.Drawing.Point(320, 271);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 22);
            this.bu_OK.TabIndex = 4;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_SymbList
            // 
            this.bu_SymbList.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.bu_SymbList.Location = new System.Drawing.Point(440, 16);
            this.bu_SymbList.Name = "bu_SymbList";
            this.bu_SymbList.Size = new System.Drawing.Size(25, 20);
            this.bu_SymbList.TabIndex = 2;
            this.bu_SymbList.Text = "...";
            this.bu_SymbList.Click += new System.EventHandler(this.bu_SymbList_Click);
            // 
            // tb_Symbol
            // 
            this.tb_Symbol.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.tb_Symbol.Location = new System.Drawing.Point(136, 16);
            this.tb_Symbol.Name = "tb_Symbol";
            this.tb_Symbol.Size = new System.Drawing.Size(289, 20);
            this.tb_Symbol.TabIndex = 1;
            // 
            // rb_Symbol
            // 
            this.rb_Symbol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Symbol.Location = new System.Drawing.Point(8, 16);
            this.rb_Symbol.Name = "rb_Symbol";
            this.rb_Symbol.Size = new System.Drawing.Size(112, 20);
            this.rb_Symbol.TabIndex = 0;
            this.rb_Symbol.Text = "Symbolreference:";
            this.rb_Symbol.CheckedChanged += new System.EventHandler(this.rb_Symbol_CheckedChanged);
            // 
            // gb_Prop
            // 
            this.gb_Prop.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.gb_Prop.Controls.Add(this.bu_addressRef);
            this.gb_Prop.Controls.Add(this.tb_DefSymbol);
            this.gb_Prop.Controls.Add(this.rb_DefSymbol);
            this.gb_Prop.Controls.Add(this.tb_Addr);
            this.gb_Prop.Controls.Add(this.rb_Addr);
            this.gb_Prop.Controls.Add(this.bu_SymbList);
            this.gb_Prop.Controls.Add(this.tb_Symbol);
            this.gb_Prop.Controls.Add(this.rb_Symbol);
            this.gb_Prop.Location = new System.Drawing.Point(8, 8);
            this.gb_Prop.Name = "gb_Prop";
            this.gb_Prop.Size = new System.Drawing.Size(480, 116);
            this.gb_Prop.TabIndex = 1;
            this.gb_Prop.TabStop = false;
            this.gb_Prop.Text = "Value:";
            // 
            // tb_DefSymbol
            // 
            this.tb_DefSymbol.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.tb_DefSymbol.Location = new System.Drawing.Point(136, 84);
            this.tb_DefSymbol.Name = "tb_DefSymbol";
            this.tb_DefSymbol.Size = new System.Drawing.Size(289, 20);
            this.tb_DefSymbol.TabIndex = 6;
            // 
            // rb_DefSymbol
            // 
            this.rb_DefSymbol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_DefSymbol.Location = new System.Drawing.Point(8, 84);
            this.rb_DefSymbol.Name = "rb_DefSymbol";
            this.rb_DefSymbol.Size = new System.Drawing.Size(128, 20);
            this.rb_DefSymbol.TabIndex = 5;
            this.rb_DefSymbol.Text = "Define new Symbol:";
            // 
            // tb_Addr
            // 
            this.tb_Addr.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.tb_Addr.Location = new System.Drawing.Point(136, 48);
            this.tb_Addr.Name = "tb_Addr";
            this.tb_Addr.Size = new System.Drawing.Size(289, 20);
            this.tb_Addr.TabIndex = 4;
            // 
            // rb_Addr
            // 
            this.rb_Addr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Addr.Location = new System.Drawing.Point(8, 48);
            this.rb_Addr.Name = "rb_Addr";
            this.rb_Addr.Size = new System.Drawing.Size(128, 20);
            this.rb_Addr.TabIndex = 3;
            this.rb_Addr.Text = "Addressreference:";
            this.rb_Addr.CheckedChanged += new System.EventHandler(this.rb_Symbol_CheckedChanged);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 255);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(472, 4);
            this.pa_Seperator_001.TabIndex = 3;
            // 
            // bu_Empty
            // 
            this.bu_Empty.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.bu_Empty.Location = new System.Drawing.Point(8, 269);
            this.bu_Empty.Name = "bu_Empty";
            this.bu_Empty.Size = new System.Drawing.Size(75, 22);
            this.bu_Empty.TabIndex = 5;
            this.bu_Empty.Text = "Delete";
            this.bu_Empty.Click += new System.EventHandler(this.bu_Empty_Click);
            // 
            // gb_Flags
            // 
            this.gb_Flags.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.gb_Flags.Controls.Add(this.nudScale);
            this.gb_Flags.Controls.Add(this.txtScale);
            this.gb_Flags.Controls.Add(this.nudThreshold);
            this.gb_Flags.Controls.Add(this.cbThreshold);
            this.gb_Flags.Controls.Add(this.nudCOV);
            this.gb_Flags.Controls.Add(this.cbCOV);
            this.gb_Flags.Controls.Add(this.cbWrite);
            this.gb_Flags.Controls.Add(this.cbRead);
            this.gb_Flags.Controls.Add(this.nudPollIntervall);
            this.gb_Flags.Controls.Add(this.cbPollIntervall);
            this.gb_Flags.Location = new System.Drawing.Point(8, 132);
            this.gb_Flags.Name = "gb_Flags";
            this.gb_Flags.Size = new System.Drawing.Size(480, 117);
            this.gb_Flags.TabIndex = 2;
            this.gb_Flags.TabStop = false;
            this.gb_Flags.Text = "Flags:";
            // 
            // nudScale
            // 
            this.nudScale.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.nudScale.DecimalPlaces = 2;
            this.nudScale.Location = new System.Drawing.Point(399, 86);
            this.nudScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScale.Name = "nudScale";
            this.nudScale.Size = new System.Drawing.Size(64, 20);
            this.nudScale.TabIndex = 9;
            this.nudScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScale.ValueChanged += new System.EventHandler(this.nudScale_ValueChanged);
            this.nudScale.Validating += new System.ComponentModel.CancelEventHandler(this.nudScale_Validating);
            // 
            // txtScale
            // 
            this.txtScale.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.txtScale.Location = new System.Drawing.Point(335, 86);
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(48, 20);
            this.txtScale.TabIndex = 8;
            this.txtScale.Text = "Scale:";
            this.txtScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudThreshold
            // 
            this.nudThreshold.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.nudThreshold.DecimalPlaces = 1;
            this.nudThreshold.Location = new System.Drawing.Point(400, 50);
            this.nudThreshold.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudThreshold.Name = "nudThreshold";
            this.nudThreshold.Size = new System.Drawing.Size(65, 20);
            this.nudThreshold.TabIndex = 5;
            // 
            // cbThreshold
            // 
            this.cbThreshold.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cbThreshold.Location = new System.Drawing.Point(256, 48);
            this.cbThreshold.Name = "cbThreshold";
            this.cbThreshold.Size = new System.Drawing.Size(136, 24);
            this.cbThreshold.TabIndex = 4;
            this.cbThreshold.Text = "PCD-Increment";
            this.cbThreshold.CheckedChanged += new System.EventHandler(this.cbRead_CheckedChanged);
            // 
            // nudCOV
            // 
            this.nudCOV.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.nudCOV.Location = new System.Drawing.Point(400, 16);
            this.nudCOV.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudCOV.Name = "nudCOV";
            this.nudCOV.Size = new System.Drawing.Size(65, 20);
            this.nudCOV.TabIndex = 7;
            // 
            // cbCOV
            // 
            this.cbCOV.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cbCOV.Location = new System.Drawing.Point(256, 16);
            this.cbCOV.Name = "cbCOV";
            this.cbCOV.Size = new System.Drawing.Size(136, 24);
            this.cbCOV.TabIndex = 6;
            this.cbCOV.Text = "COV-Resubscription";
            this.cbCOV.CheckedChanged += new System.EventHandler(this.cbRead_CheckedChanged);
            // 
            // cbWrite
            // 
            this.cbWrite.Location = new System.Drawing.Point(16, 48);
            this.cbWrite.Name = "cbWrite";
            this.cbWrite.Size = new System.Drawing.Size(144, 24);
            this.cbWrite.TabIndex = 3;
            this.cbWrite.Text = "Enable Write to Server";
            this.cbWrite.CheckedChanged += new System.EventHandler(this.cbRead_CheckedChanged);
            // 
            // cbRead
            // 
            this.cbRead.Checked = true;
            this.cbRead.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRead.Location = new System.Drawing.Point(16, 72);
            this.cbRead.Name = "cbRead";
            this.cbRead.Size = new System.Drawing.Size(120, 24);
            this.cbRead.TabIndex = 0;
            this.cbRead.Text = "Property -> Target";
            this.cbRead.Visible = false;
            this.cbRead.CheckedChanged += new System.EventHandler(this.cbRead_CheckedChanged);
            // 
            // nudPollIntervall
            // 
            this.nudPollIntervall.Location = new System.Drawing.Point(176, 16);
            this.nudPollIntervall.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudPollIntervall.Name = "nudPollIntervall";
            this.nudPollIntervall.Size = new System.Drawing.Size(65, 20);
            this.nudPollIntervall.TabIndex = 2;
            // 
            // cbPollIntervall
            // 
            this.cbPollIntervall.Location = new System.Drawing.Point(16, 16);
            this.cbPollIntervall.Name = "cbPollIntervall";
            this.cbPollIntervall.Size = new System.Drawing.Size(144, 24);
            this.cbPollIntervall.TabIndex = 1;
            this.cbPollIntervall.Text = "Polling-Intervall:";
            this.cbPollIntervall.CheckedChanged += new System.EventHandler(this.cbRead_CheckedChanged);
            // 
            // bu_addressRef
            // 
            this.bu_addressRef.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.bu_addressRef.Location = new System.Drawing.Point(440, 47);
            this.bu_addressRef.Name = "bu_addressRef";
            this.bu_addressRef.Size = new System.Drawing.Size(25, 20);
            this.bu_addressRef.TabIndex = 7;
            this.bu_addressRef.Text = "...";
            this.bu_addressRef.Click += new System.EventHandler(this.bu_addressRef_Click);
            // 
            // frmEditClProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(496, 305);
            this.Controls.Add(this.bu_Empty);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.gb_Flags);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.gb_Prop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditClProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Client Properties";
            this.Load += new System.EventHandler(this.frmEditClProperty_Load);
            this.Resize += new System.EventHandler(this.frmEditClProperty_Resize);
            this.gb_Prop.ResumeLayout(false);
            this.gb_Prop.PerformLayout();
            this.gb_Flags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCOV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPollIntervall)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Scale read from the property in Load; stays 0 when no scale flag was parsed, which
        /// matters for the comparison in SetFlagValues.
        /// </summary>
        private decimal originalScale;

        #region Eventhandler
        private void frmEditClProperty_Load(object sender, EventArgs e)
        {
            AcceptButton	= bu_OK;
            CancelButton	= bu_Cancel;
            SystemTools.ResizeDialogToDPI(this);
            // Steps of 0.1 on a control that shows two decimal places.
            nudScale.Increment = Convert.ToDecimal(0.1);

            // The new-symbol option appears only for properties that allow client symbol creation.
            rb_DefSymbol.Visible = pcd3Prop.clientSymbolCreate;
            tb_DefSymbol.Visible = pcd3Prop.clientSymbolCreate;
            rb_DefSymbol.Enabled = pcd3Prop.clientSymbolCreate;
            tb_DefSymbol.Enabled = pcd3Prop.clientSymbolCreate;

            // The address picker button is shown only for tuple-symbol properties, matching the
            // only case its click handler acts on.
            bu_addressRef.Enabled = pcd3Prop.CheckFlag(EnumFlag.TupelSymbol);
            bu_addressRef.Visible = pcd3Prop.CheckFlag(EnumFlag.TupelSymbol);

            // Checking a radio button here raises rb_Symbol_CheckedChanged, which enables only the
            // matching text box.
            switch(pcd3Prop.ValueType(true))
            {
                case EnumFormat.SYMBOLDEF:
                    // A SYMBOLDEF value falls back to the symbol box when symbol creation is off,
                    // because the definition box is hidden then.
                    if(pcd3Prop.clientSymbolCreate)
                    {
                        rb_DefSymbol.Checked = true;
                        tb_DefSymbol.Text = pcd3Prop.FilterString();
                    }
                    else
                    {
                        rb_Symbol.Checked = true;
                        tb_Symbol.Text = pcd3Prop.FilterString();
                    }
                    break;
                case EnumFormat.SYMBOL:
                    rb_Symbol.Checked = true;
                    tb_Symbol.Text = pcd3Prop.FilterString();
                    break;
                default:
                    rb_Addr.Checked = true;
                    tb_Addr.Text = pcd3Prop.FilterString();
                    break;
            }

            if(pcd3Prop.DefinitionList.Count > 0 && pcd3Prop.DefinitionList[0].ToString() == "present-value")
                clPresets.nPollIntervall = clPresets.nPollIntervallPresent;
            
            // "---" and empty mark a property with no value; in that case flags come from presets
            // instead of the property.
            if(pcd3Prop.oValue != null && 
            pcd3Prop.oValue.ToString() != "---" &&
            pcd3Prop.oValue.ToString() != ""       )
            {
                cbWrite.Checked		  = pcd3Prop.CheckFlag	  (EnumFlag.ClientWrite);
                cbPollIntervall.Checked = pcd3Prop.CheckFlag  (EnumFlag.ClientPoll);
                // If the stored poll value cannot be read or parsed, the preset (possibly the
                // present-value one) is used instead.
                try{
                    nudPollIntervall.Value  = Decimal.Parse(pcd3Prop.GetFlagValue  (EnumFlag.ClientPoll).ToString());
                }catch{
                    nudPollIntervall.Value  = Convert.ToDecimal(clPresets.nPollIntervall);
                }

                cbCOV.Checked		  = pcd3Prop.CheckFlag	  (EnumFlag.ClientCOV);
                try{
                    nudCOV.Value		  	  = Decimal.Parse(pcd3Prop.GetFlagValue	  (EnumFlag.ClientCOV).ToString());
                }catch{
                    nudCOV.Value			  = Convert.ToDecimal(clPresets.nCOV);
                }

                cbThreshold.Checked	  = pcd3Prop.CheckFlag	  (EnumFlag.ClientThreshold);
                // Flag values are stored with "." as the separator, so it is replaced by the local
                // separator before parsing; for example "0.5" becomes "0,5" where the comma is the
                // separator.
                String s = pcd3Prop.GetFlagValue(EnumFlag.ClientThreshold).ToString();
                s = s.Replace(".", SystemTools.decimalSep);
                try{
                    nudThreshold.Value	  = Decimal.Parse(s);
                }catch{
                    nudThreshold.Value	  = Convert.ToDecimal(clPresets.dblThreshold);
                }
                if(nudScale.Enabled && pcd3Prop.CheckFlag(EnumFlag.Scale))
                {
                    // Starts at 1 so a failed parse leaves a neutral factor; originalScale is
                    // updated only when parsing succeeds.
                    decimal value = new decimal(1);
                    try
                    {
                        value = Decimal.Parse(pcd3Prop.GetFlagValue(EnumFlag.Scale).ToString().Replace(".", SystemTools.decimalSep));
                        originalScale = value;
                    }
                    catch(Exception ex)
                    {
                        log.Error("frmEditClProperty_Load", ex);
                        value = new decimal(1);
                    }
                    nudScale.Value = value;
                }
            }
            else
            {
                ResetFlags();
            }

            // UpdateCtrls runs before HideFlagCtrls so that the disabling done for hidden flags is
            // the final state.
            UpdateCtrls	   ();
            HideFlagCtrls	       ();

            // Scale stays available only for the four shortcuts listed; for all others it is
            // hidden and disabled, so SetFlagValues leaves the Scale flag untouched.
            if(nudScale.Enabled && sDeObjShortcut != "AI_CL" &&
                sDeObjShortcut != "AO_CL" && 
                sDeObjShortcut != "AV_CL" && 
                sDeObjShortcut != "SC-A_CL")
            {
                txtScale.Hide();
                nudScale.Enabled = false;
                nudScale.Hide();
            }
            
            this.Text = "Properties: " + pcd3Prop.sName;
        }
        
        /// <summary>
        /// Applies ClientPresets to every flag control; each Checked change raises
        /// cbRead_CheckedChanged and so reruns UpdateCtrls.
        /// </summary>
        private void ResetFlags()
        {
            cbRead.Checked		  = clPresets.bRead;
            cbWrite.Checked		  = clPresets.bWrite;
            cbThreshold.Checked	  = clPresets.bThreshold;
            nudThreshold.Value	  = Convert.ToDecimal(clPresets.dblThreshold);
            cbCOV.Checked		  = clPresets.bCOV;
            nudCOV.Value		  = Convert.ToDecimal(clPresets.nCOV);
            cbPollIntervall.Checked= clPresets.bPollIntervall;
            nudPollIntervall.Value = Convert.ToDecimal(clPresets.nPollIntervall);
        }

        /// <summary>
        /// Validates only the text box of the checked radio button; an empty one shows a message
        /// and returns with the dialog still open and the property unchanged.
        /// </summary>
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            if(rb_Addr.Checked)
            {
                if(tb_Addr.Text == "")
                {
                    MessageBox.Show(this, PcdStrings.ED_PROP_CORR_ADDRESS,
                                    PcdStrings.ATTENTION_HEAD, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Asterisk);
                    return;
                }
                // ExpandString takes the format matching the chosen input: ADDRESS, SYMBOL or
                // SYMBOLDEF.
                pcd3Prop.oValue = pcd3Prop.ExpandString(tb_Addr.Text,
                                                        EnumFormat.ADDRESS);
            }
            else if(rb_Symbol.Checked)
            {
                if(tb_Symbol.Text == "")
                {
                    MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL,
                                    PcdStrings.ATTENTION_HEAD, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Asterisk);
                    return;
                }
                pcd3Prop.oValue = pcd3Prop.ExpandString(tb_Symbol.Text,
                                                        EnumFormat.SYMBOL);
            }
            else if(rb_DefSymbol.Checked)
            {
                if(tb_DefSymbol.Text == "")
                {
                    MessageBox.Show(this, PcdStrings.ED_PROP_CORR_SYMBOL,
                                    PcdStrings.ATTENTION_HEAD, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Asterisk);
                    return;
                }
                pcd3Prop.oValue = pcd3Prop.ExpandString(tb_DefSymbol.Text,
                                                        EnumFormat.SYMBOLDEF);
            }
            else
            {
                // With no radio button checked, the property is marked empty with "---".
                pcd3Prop.oValue = "---";
            }

            // Flags are written only after a value has been accepted, and only on OK.
            SetFlagValues();

            pcd3Prop.sMessage = "";
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Tuple-symbol properties use TupelSymbolDlg, all others OpenSymbolDlg; both start from
        /// the current text, and an empty result leaves the input unchanged.
        /// </summary>
        private void bu_SymbList_Click(object sender, System.EventArgs e)
        {
            if(pcd3Prop.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelSymbolDlg dlg = new TupelSymbolDlg(tb_Symbol.Text, pcd3Prop.nSymbolFilter, pcd3Conf);
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if(dlg.SymbolString != "")
                    {
                        rb_Symbol.Checked=true;
                        tb_Symbol.Text = dlg.SymbolString;
                    }
                }
            }
            else
            {
                OpenSymbolDlg dlg = new OpenSymbolDlg();
                dlg.ShowDlg      (pcd3Conf.sCPUPath, pcd3Prop.nSymbolFilter, tb_Symbol.Text);
                if(dlg.SelectedSymbol != "")
                {
                    rb_Symbol.Checked   = true;
                    tb_Symbol.Text      = dlg.SelectedSymbol;
                }
            }
        }

        private void frmEditClProperty_Resize(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Asks for confirmation only in simple mode; otherwise the value is cleared at once. Flags
        /// are left as they are.
        /// </summary>
        private void bu_Empty_Click(object sender, System.EventArgs e)
        {
            String sMessage = String.Format(PcdStrings.DELETE_ELEMENT, 
                                            pcd3Prop.sName);

            DialogResult result = DialogResult.Yes;
            if(pcd3Conf.SimpleMode)
            {
                result = MessageBox.Show(this, sMessage, 
                                                PcdStrings.WARNING_HEAD,
                                                MessageBoxButtons.YesNo, 
                                                MessageBoxIcon.Exclamation);
            }

            if(result == DialogResult.Yes)
            {
                pcd3Prop.oValue = "---";
                DialogResult = DialogResult.OK;
            }
        }
        
        /// <summary>
        /// Each text box is enabled only while neither of the other two radio buttons is checked;
        /// for example, checking rb_Addr enables tb_Addr and disables the other two boxes.
        /// </summary>
        private void rb_Symbol_CheckedChanged(object sender, System.EventArgs e)
        {
            tb_Addr.Enabled   =!rb_Symbol	 .Checked && !rb_DefSymbol.Checked;
            tb_Symbol.Enabled =!rb_Addr  		 .Checked && !rb_DefSymbol.Checked;
            tb_DefSymbol.Enabled = !rb_Addr		 .Checked && !rb_Symbol.Checked;
        }

        #endregion
        
        #region UpdateCtrls
        /// <summary>
        /// Applies dependencies: poll depends on the hidden, default-checked cbRead, threshold on
        /// cbWrite, and the COV value on cbCOV. Hidden flag groups are skipped so HideFlagCtrls's
        /// disabling is not undone.
        /// </summary>
        private void UpdateCtrls()
        {
            if(!pcd3Prop.HideClientFlag(HideClientFlags.Poll))
            {
                cbPollIntervall.Enabled = cbRead.Checked;
                nudPollIntervall.Enabled= cbPollIntervall.Enabled && cbPollIntervall.Checked;
            }

            if(!pcd3Prop.HideClientFlag(HideClientFlags.Threshold))
            {
                cbThreshold.Enabled	= cbWrite.Checked;
                nudThreshold.Enabled= cbThreshold.Enabled && cbThreshold.Checked;
            }

            if(!pcd3Prop.HideClientFlag(HideClientFlags.COV))
            {
                nudCOV.Enabled		= cbCOV.Checked;
            }
        }
        #endregion

        #region SetFlagValues
        /// <summary>
        /// Each flag is added only when its control is enabled and checked, otherwise deleted. COV
        /// and poll are also written in simple mode when not hidden, since HideFlagCtrls disables
        /// those controls in that mode.
        /// </summary>
        private void SetFlagValues()
        {
            if(cbRead.Enabled && cbRead.Checked)
            {
                pcd3Prop.AddFlag(EnumFlag.ClientRead, null);
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.ClientRead);
            }

            if(cbWrite.Enabled && cbWrite.Checked)
            {
                pcd3Prop.AddFlag(EnumFlag.ClientWrite, null);
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.ClientWrite);
            }

            // the value is written into the 'ClientCOV'-Flag
            String s;
            if((cbCOV.Enabled || (pcd3Conf.SimpleMode && !pcd3Prop.HideClientFlag(HideClientFlags.COV)))&& cbCOV.Checked)
            {
                s			 = "0";
                if(nudCOV.Value != new decimal(0))
                {
                    // A zero value is stored as "0"; other values use "." as separator, e.g. 1,5
                    // becomes "1.5".
                    s		 = nudCOV.Value.ToString().Replace(SystemTools.decimalSep, ".");
                }
                pcd3Prop.AddFlag(EnumFlag.ClientCOV, s);
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.ClientCOV);
            }

            // the value is writtem into the 'ClientPoll'-Flag
            if((cbPollIntervall.Enabled || (pcd3Conf.SimpleMode && !pcd3Prop.HideClientFlag(HideClientFlags.Poll))) && cbPollIntervall.Checked)
            {
                s			 = "0";
                if(nudPollIntervall.Value != new decimal(0))
                {
                    s		 = nudPollIntervall.Value.ToString().Replace(SystemTools.decimalSep, ".");
                }
                pcd3Prop.AddFlag(EnumFlag.ClientPoll, s);
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.ClientPoll);
            }

            // the value is writtem into the 'ClientThreshold'-Flag
            if(cbThreshold.Enabled && cbThreshold.Checked)
            {
                s			 = "0";
                // The threshold value is written only if its numeric control is also enabled;
                // otherwise "0" is stored.
                if(nudThreshold.Enabled && nudThreshold.Value != new decimal(0))
                {
                    s		 = nudThreshold.Value.ToString().Replace(SystemTools.decimalSep, ".");
                }
                pcd3Prop.AddFlag(EnumFlag.ClientThreshold, s);
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.ClientThreshold);
            }

            // Storing the scaling factor
            if(nudScale.Enabled)
            {
                // The flag is deleted only when the value is 1 and originalScale is also 1; for
                // example, with no scale flag read originalScale is 0, so a value of 1 is still
                // written as a flag.
                if(nudScale.Value != new decimal(1) || nudScale.Value != originalScale)
                    pcd3Prop.AddFlag(EnumFlag.Scale.ToString(), nudScale.Text.Replace(SystemTools.decimalSep, "."));
                else pcd3Prop.DelFlag(EnumFlag.Scale);
            }
        }
        #endregion
        
        #region HideFlagCtrls
        /// <summary>
        /// Disables as well as hides, because SetFlagValues checks Enabled and so deletes the flags
        /// of these controls. Simple mode always hides COV and poll.
        /// </summary>
        private void HideFlagCtrls()
        {
            // Hide controls
            if (pcd3Prop.HideClientFlag(HideClientFlags.Read))
            {
                cbRead.Enabled = false;
                cbRead.Hide();
            }

            if (pcd3Prop.HideClientFlag(HideClientFlags.Write))
            {
                cbWrite.Enabled = false;
                cbWrite.Hide();
            }

            if(pcd3Prop.HideClientFlag(HideClientFlags.COV) || pcd3Conf.SimpleMode)
            {
                cbCOV.Enabled = false;
                cbCOV.Hide();
                nudCOV.Enabled= false;
                nudCOV.Hide();
            }

            if (pcd3Prop.HideClientFlag(HideClientFlags.Poll) || pcd3Conf.SimpleMode)
            {
                cbPollIntervall.Enabled = false;
                cbPollIntervall.Hide();
                nudPollIntervall.Enabled= false;
                nudPollIntervall.Hide();
            }

            if (pcd3Prop.HideClientFlag(HideClientFlags.Threshold))
            {
                cbThreshold.Enabled = false;
                cbThreshold.Hide();
                nudThreshold.Enabled= false;
                nudThreshold.Hide();
            }
  
            if(pcd3Prop.HideFlag(HideFlags.Scale))
            {
                txtScale.Hide();
                nudScale.Enabled = false;
                nudScale.Hide();
            }
        }
        #endregion

        /// <summary>
        /// Shared handler for every flag check box, keeping dependent controls in step.
        /// </summary>
        private void cbRead_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCtrls();
        }

        /// <summary>
        /// Turns a zero scale into 1 when leaving the control, so a factor of 0 is never kept.
        /// </summary>
        private void nudScale_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(nudScale.Value == new decimal(0)) nudScale.Value = new decimal(1);
        }
        private void nudScale_ValueChanged(object sender, System.EventArgs e)
        {
            // Setting 1 raises ValueChanged once more, and that second call leaves the value
            // unchanged.
            if(nudScale.Value == new decimal(0)) nudScale.Value = new decimal(1);
        }

        private void bu_addressRef_Click(object sender, EventArgs e)
        {
            // Acts only for tuple-symbol properties; a non-empty result selects the address input
            // and fills it.
            if(pcd3Prop.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelMediaAddressDlg dlg = new TupelMediaAddressDlg(tb_Addr.Text, pcd3Prop.nSymbolFilter, pcd3Conf);
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if(dlg.ResultString != string.Empty)
                    {
                        rb_Addr.Checked=true;
                        tb_Addr.Text = dlg.ResultString;
                    }
                }
            }
        }
    }
}
