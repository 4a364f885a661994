namespace GalraRo
{
    partial class frmEditProperty
    {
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
        private System.Windows.Forms.Label la_Static_001;
        private System.Windows.Forms.Button bu_Value;
        private System.Windows.Forms.ComboBox cb_Value;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Empty;
        private GalraRo.Components.ExtNumericUpDown nudPersBytes;
        private GalraRo.Components.ExtNumericUpDown nudScale;
        private ExtendedComponents.ExtNumericUpDown ud_Value;
        private System.Windows.Forms.Button bu_addressRef;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditProperty));
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.bu_SymbList = new System.Windows.Forms.Button();
            this.tb_Symbol = new System.Windows.Forms.TextBox();
            this.rb_Symbol = new System.Windows.Forms.RadioButton();
            this.gb_Prop = new System.Windows.Forms.GroupBox();
            this.ud_Value = new ExtendedComponents.ExtNumericUpDown();
            this.bu_Value = new System.Windows.Forms.Button();
            this.tb_Value = new System.Windows.Forms.TextBox();
            this.rb_Value = new System.Windows.Forms.RadioButton();
            this.tb_Addr = new System.Windows.Forms.TextBox();
            this.rb_Addr = new System.Windows.Forms.RadioButton();
            this.cb_Value = new System.Windows.Forms.ComboBox();
            this.gb_Flags = new System.Windows.Forms.GroupBox();
            this.nudScale = new GalraRo.Components.ExtNumericUpDown();
            this.nudPersBytes = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.cb_Persistent = new System.Windows.Forms.CheckBox();
            this.rb_RW = new System.Windows.Forms.RadioButton();
            this.rb_RO = new System.Windows.Forms.RadioButton();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Empty = new System.Windows.Forms.Button();
            this.bu_addressRef = new System.Windows.Forms.Button();
            this.gb_Prop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_Value)).BeginInit();
            this.gb_Flags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(320, 239);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(75, 22);
            this.bu_Cancel.TabIndex = 3;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(232, 239);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(75, 22);
            this.bu_OK.TabIndex = 2;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // bu_SymbList
            // 
            this.bu_SymbList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_SymbList.Location = new System.Drawing.Point(344, 16);
            this.bu_SymbList.Name = "bu_SymbList";
            this.bu_SymbList.Size = new System.Drawing.Size(24, 20);
            this.bu_SymbList.TabIndex = 2;
            this.bu_SymbList.Text = "...";
            this.bu_SymbList.Click += new System.EventHandler(this.bu_SymbList_Click);
            // 
            // tb_Symbol
            // 
            this.tb_Symbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Symbol.Location = new System.Drawing.Point(136, 16);
            this.tb_Symbol.Name = "tb_Symbol";
            this.tb_Symbol.Size = new System.Drawing.Size(193, 20);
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
            this.rb_Symbol.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // gb_Prop
            // 
            this.gb_Prop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Prop.Controls.Add(this.bu_addressRef);
            this.gb_Prop.Controls.Add(this.ud_Value);
            this.gb_Prop.Controls.Add(this.bu_Value);
            this.gb_Prop.Controls.Add(this.tb_Value);
            this.gb_Prop.Controls.Add(this.rb_Value);
            this.gb_Prop.Controls.Add(this.tb_Addr);
            this.gb_Prop.Controls.Add(this.rb_Addr);
            this.gb_Prop.Controls.Add(this.bu_SymbList);
            this.gb_Prop.Controls.Add(this.tb_Symbol);
            this.gb_Prop.Controls.Add(this.rb_Symbol);
            this.gb_Prop.Controls.Add(this.cb_Value);
            this.gb_Prop.Location = new System.Drawing.Point(8, 8);
            this.gb_Prop.Name = "gb_Prop";
            this.gb_Prop.Size = new System.Drawing.Size(384, 112);
            this.gb_Prop.TabIndex = 0;
            this.gb_Prop.TabStop = false;
            this.gb_Prop.Text = "Value:";
            // 
            // ud_Value
            // 
            this.ud_Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ud_Value.Location = new System.Drawing.Point(136, 80);
            this.ud_Value.Maximum = new decimal(new int[] {
            4194304,
            0,
            0,
            0});
            this.ud_Value.Minimum = new decimal(new int[] {
            4194304,
            0,
            0,
            -2147483648});
            this.ud_Value.Name = "ud_Value";
            this.ud_Value.Size = new System.Drawing.Size(193, 20);
            this.ud_Value.TabIndex = 6;
            this.ud_Value.Visible = false;
            // 
            // bu_Value
            // 
            this.bu_Value.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Value.Enabled = false;
            this.bu_Value.Location = new System.Drawing.Point(344, 80);
            this.bu_Value.Name = "bu_Value";
            this.bu_Value.Size = new System.Drawing.Size(24, 20);
            this.bu_Value.TabIndex = 7;
            this.bu_Value.Text = "...";
            this.bu_Value.Click += new System.EventHandler(this.bu_Value_Click);
            // 
            // tb_Value
            // 
            this.tb_Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Value.Location = new System.Drawing.Point(136, 80);
            this.tb_Value.Name = "tb_Value";
            this.tb_Value.Size = new System.Drawing.Size(193, 20);
            this.tb_Value.TabIndex = 6;
            this.tb_Value.Visible = false;
            // 
            // rb_Value
            // 
            this.rb_Value.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rb_Value.Location = new System.Drawing.Point(8, 80);
            this.rb_Value.Name = "rb_Value";
            this.rb_Value.Size = new System.Drawing.Size(112, 20);
            this.rb_Value.TabIndex = 5;
            this.rb_Value.Text = "Value:";
            this.rb_Value.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // tb_Addr
            // 
            this.tb_Addr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Addr.Location = new System.Drawing.Point(136, 48);
            this.tb_Addr.Name = "tb_Addr";
            this.tb_Addr.Size = new System.Drawing.Size(193, 20);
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
            this.rb_Addr.CheckedChanged += new System.EventHandler(this.rb_Value_CheckedChanged);
            // 
            // cb_Value
            // 
            this.cb_Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_Value.Location = new System.Drawing.Point(136, 80);
            this.cb_Value.Name = "cb_Value";
            this.cb_Value.Size = new System.Drawing.Size(193, 21);
            this.cb_Value.TabIndex = 6;
            this.cb_Value.Visible = false;
            // 
            // gb_Flags
            // 
            this.gb_Flags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Flags.Controls.Add(this.nudScale);
            this.gb_Flags.Controls.Add(this.nudPersBytes);
            this.gb_Flags.Controls.Add(this.la_Static_001);
            this.gb_Flags.Controls.Add(this.cb_Persistent);
            this.gb_Flags.Controls.Add(this.rb_RW);
            this.gb_Flags.Controls.Add(this.rb_RO);
            this.gb_Flags.Location = new System.Drawing.Point(8, 128);
            this.gb_Flags.Name = "gb_Flags";
            this.gb_Flags.Size = new System.Drawing.Size(384, 87);
            this.gb_Flags.TabIndex = 1;
            this.gb_Flags.TabStop = false;
            this.gb_Flags.Text = "Flags:";
            // 
            // nudScale
            // 
            this.nudScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudScale.DecimalPlaces = 2;
            this.nudScale.Location = new System.Drawing.Point(312, 48);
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
            this.nudPersBytes.Location = new System.Drawing.Point(312, 16);
            this.nudPersBytes.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudPersBytes.Name = "nudPersBytes";
            this.nudPersBytes.Size = new System.Drawing.Size(64, 20);
            this.nudPersBytes.TabIndex = 2;
            this.nudPersBytes.Visible = false;
            // 
            // la_Static_001
            // 
            this.la_Static_001.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.la_Static_001.Location = new System.Drawing.Point(248, 48);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(48, 20);
            this.la_Static_001.TabIndex = 4;
            this.la_Static_001.Text = "Scale:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_Persistent
            // 
            this.cb_Persistent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_Persistent.Location = new System.Drawing.Point(152, 16);
            this.cb_Persistent.Name = "cb_Persistent";
            this.cb_Persistent.Size = new System.Drawing.Size(152, 24);
            this.cb_Persistent.TabIndex = 1;
            this.cb_Persistent.Text = "Persistent in SRAM/Flash";
            // 
            // rb_RW
            // 
            this.rb_RW.Location = new System.Drawing.Point(8, 48);
            this.rb_RW.Name = "rb_RW";
            this.rb_RW.Size = new System.Drawing.Size(112, 24);
            this.rb_RW.TabIndex = 3;
            this.rb_RW.Text = "Read/Write";
            this.rb_RW.CheckedChanged += new System.EventHandler(this.rb_RW_CheckedChanged);
            this.rb_RW.Click += new System.EventHandler(this.rb_RW_Click);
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
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 223);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(376, 4);
            this.pa_Seperator_001.TabIndex = 3;
            // 
            // bu_Empty
            // 
            this.bu_Empty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bu_Empty.Location = new System.Drawing.Point(24, 239);
            this.bu_Empty.Name = "bu_Empty";
            this.bu_Empty.Size = new System.Drawing.Size(75, 22);
            this.bu_Empty.TabIndex = 4;
            this.bu_Empty.Text = "Delete";
            this.bu_Empty.Click += new System.EventHandler(this.bu_Empty_Click);
            // 
            // bu_addressRef
            // 
            this.bu_addressRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_addressRef.Location = new System.Drawing.Point(344, 47);
            this.bu_addressRef.Name = "bu_addressRef";
            this.bu_addressRef.Size = new System.Drawing.Size(24, 20);
            this.bu_addressRef.TabIndex = 8;
            this.bu_addressRef.Text = "...";
            this.bu_addressRef.Click += new System.EventHandler(this.bu_addressRef_Click);
            // 
            // frmEditProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(400, 269);
            this.Controls.Add(this.bu_Empty);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.gb_Flags);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.gb_Prop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(408, 296);
            this.Name = "frmEditProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.frmEditProperty_Load);
            this.gb_Prop.ResumeLayout(false);
            this.gb_Prop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_Value)).EndInit();
            this.gb_Flags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPersBytes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
