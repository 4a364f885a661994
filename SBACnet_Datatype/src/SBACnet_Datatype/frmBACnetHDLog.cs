/*
 * Edits one history-log entry held as a property string of name, format, unit, an R,G,B colour and
 * the Y-axis min and max. On Load, the unit and format combo boxes are filled from the
 * GetValueChoice delegate given to the constructor, and then ScanPropertyString splits sProperty
 * into the fields. OK calls BuildPropertyString, which joins the fields back into one bracketed
 * string, and the dialog closes only if the colour text passes its check. The "..." button starts
 * a colour dialog from the colour text and writes the chosen colour back in the same R,G,B form.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using log4net;
using static SBACnet_Datatype.DatatypeInterface;

namespace SBACnet_Datatype
{
    /// 
    /// Summary description for frmBACnetHDLog.
    /// 
    public class frmBACnetHDLog : DatatypeBaseForm
    {
        /// <summary>
        /// Logger for this type, used for parse errors on Load and for unusable colour text.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// 
        /// Required designer variable.
        /// 
        private readonly System.ComponentModel.Container components = null;
        /// <summary>
        /// Called with "*" and a list name to get the unit and format choices; it is kept until
        /// Load, where the lists are filled.
        /// </summary>
        private readonly GetValueChoice m_getValueChoice;

        public frmBACnetHDLog(GetValueChoice getValueChoice)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The Controls collection is handed over only after InitializeComponent has filled it.
            ToFlatStyle(Controls);

            m_getValueChoice = getValueChoice;
        }

        /// 
        /// Clean up any resources being used.
        /// 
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


        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.txt_Name = new System.Windows.Forms.TextBox();
			this.txt_Color = new System.Windows.Forms.TextBox();
			this.txt_YAxisMin = new System.Windows.Forms.TextBox();
			this.txt_YAxisMax = new System.Windows.Forms.TextBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.button1 = new System.Windows.Forms.Button();
			this.cmb_Unit = new System.Windows.Forms.ComboBox();
			this.cmb_Format = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(222, 217);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
			this.bu_Cancel.TabIndex = 2;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_OK.Location = new System.Drawing.Point(142, 217);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Size = new System.Drawing.Size(75, 23);
			this.bu_OK.TabIndex = 1;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 201);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(294, 4);
			this.pa_Seperator_001.TabIndex = 24;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(18, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 25;
			this.label1.Text = "Name:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(18, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 13);
			this.label2.TabIndex = 26;
			this.label2.Text = "Format:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(18, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 13);
			this.label3.TabIndex = 27;
			this.label3.Text = "Unit:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(18, 101);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 13);
			this.label4.TabIndex = 28;
			this.label4.Text = "Colour:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(18, 129);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(58, 13);
			this.label5.TabIndex = 29;
			this.label5.Text = "Y-Axis min:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(18, 157);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(58, 13);
			this.label6.TabIndex = 30;
			this.label6.Text = "Y-Axis max";
			// 
			// txt_Name
			// 
			this.txt_Name.Location = new System.Drawing.Point(87, 13);
			this.txt_Name.Name = "txt_Name";
			this.txt_Name.Size = new System.Drawing.Size(182, 20);
			this.txt_Name.TabIndex = 31;
			// 
			// txt_Color
			// 
			this.txt_Color.Location = new System.Drawing.Point(87, 98);
			this.txt_Color.Name = "txt_Color";
			this.txt_Color.Size = new System.Drawing.Size(182, 20);
			this.txt_Color.TabIndex = 34;
			// 
			// txt_YAxisMin
			// 
			this.txt_YAxisMin.Location = new System.Drawing.Point(87, 126);
			this.txt_YAxisMin.Name = "txt_YAxisMin";
			this.txt_YAxisMin.Size = new System.Drawing.Size(182, 20);
			this.txt_YAxisMin.TabIndex = 35;
			// 
			// txt_YAxisMax
			// 
			this.txt_YAxisMax.Location = new System.Drawing.Point(87, 154);
			this.txt_YAxisMax.Name = "txt_YAxisMax";
			this.txt_YAxisMax.Size = new System.Drawing.Size(182, 20);
			this.txt_YAxisMax.TabIndex = 36;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(274, 96);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(28, 23);
			this.button1.TabIndex = 37;
			this.button1.Text = "...";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// cmb_Unit
			// 
			this.cmb_Unit.FormattingEnabled = true;
			this.cmb_Unit.Location = new System.Drawing.Point(87, 69);
			this.cmb_Unit.Name = "cmb_Unit";
			this.cmb_Unit.Size = new System.Drawing.Size(182, 21);
			this.cmb_Unit.TabIndex = 38;
			// 
			// cmb_Format
			// 
			this.cmb_Format.FormattingEnabled = true;
			this.cmb_Format.Location = new System.Drawing.Point(87, 39);
			this.cmb_Format.Name = "cmb_Format";
			this.cmb_Format.Size = new System.Drawing.Size(182, 21);
			this.cmb_Format.TabIndex = 39;
			// 
			// frmBACnetHDLog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(315, 248);
			this.Controls.Add(this.cmb_Format);
			this.Controls.Add(this.cmb_Unit);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.txt_YAxisMax);
			this.Controls.Add(this.txt_YAxisMin);
			this.Controls.Add(this.txt_Color);
			this.Controls.Add(this.txt_Name);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetHDLog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetHDLog";
			this.Load += new System.EventHandler(this.frmBACnetHDLog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txt_Name;
		private System.Windows.Forms.TextBox txt_Color;
		private System.Windows.Forms.TextBox txt_YAxisMin;
		private System.Windows.Forms.TextBox txt_YAxisMax;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.ComboBox cmb_Unit;
		private System.Windows.Forms.ComboBox cmb_Format;

        /// <summary>
        /// Called from Load after both combo boxes are bound; returns true for empty input or a
        /// full split, and false when the part count is wrong.
        /// </summary>
        protected override bool ScanPropertyString()
        {
            // Null, empty and "---" all mean no entry. The dialog opens blank and the property
            // becomes "".
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            sProperty = DeleteUnusedBrackets(sProperty);

            // Splits on ",(", ")," or a plain comma, so the bracketed colour gives three separate
            // parts. For example, Temp,%.1f,degC,(255,0,0),0,100 splits into eight parts: name,
            // format, unit, R, G, B, min and max.
            Regex reParsString = new Regex(@",\(?|\)?,");
            string[] sParams = reParsString.Split(sProperty);
            // Any other count returns false and leaves every field as it was. A comma inside the
            // name or unit shifts the count.
            if (sParams.Count() != 8)
                return false;
            // The combo boxes take the parsed text as typed, even when it is not one of the bound
            // choices.
            txt_Name.Text = sParams[0];
            cmb_Format.Text = sParams[1];
            cmb_Unit.Text = sParams[2];
            // Rejoins the three colour parts into the "r,g,b" form that the colour button and
            // BuildPropertyString expect.
            txt_Color.Text = string.Format("{0},{1},{2}", sParams[3], sParams[4], sParams[5]);
            txt_YAxisMin.Text = sParams[6];
            txt_YAxisMax.Text = sParams[7];
            return true;
        }

        /// <summary>
        /// Called from the OK button; a false result keeps the dialog open.
        /// </summary>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // If the colour text holds no digits,digits,digits run, this returns false and
            // sProperty keeps its previous value.
            Regex reParsColor = new Regex(@"\d+,\d+,\d+");
            // The pattern only has to occur somewhere in the text, and the whole text, not just
            // the match, is copied into the result. Name, format, unit and axis values go in
            // unchecked.
            Match matchColor = reParsColor.Match(txt_Color.Text);
            
            if (!matchColor.Success)
                return false;

            // The colour gets its own brackets so the list parser keeps it as one sublist. For
            // example: (Temp,%.1f,degC,(255,0,0),0,100).
            sProperty = string.Format("({0},{1},{2},({3}),{4},{5})", txt_Name.Text, cmb_Format.Text, cmb_Unit.Text, txt_Color.Text, txt_YAxisMin.Text, txt_YAxisMax.Text);
            return true;
        }

        private void frmBACnetHDLog_Load(object sender, EventArgs e)
        {
            // Enter now runs bu_OK_Click, so it takes the same colour check as a click.
            AcceptButton = bu_OK;
            CancelButton = bu_Cancel;
            
            // Units are sorted. Formats keep the order the delegate returns.
            cmb_Unit.DataSource = m_getValueChoice("*", "Units").OrderBy(x => x).ToArray();
            cmb_Format.DataSource = m_getValueChoice("*", "HDLog Format").ToArray();

            try
            {
                // Lists are bound first so that Text assignments can pick an existing choice.
                // Parse errors are only logged, so the dialog still opens.
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetHDLog_Load", ex);
            }
        }

        private void bu_OK_Click(object sender, EventArgs e)
        {
            // A false result means the colour text failed the check or sProperty was null.
            if (!BuildPropertyString())
            {
                // Keep the dialog open so the entries can be corrected.
                DialogResult = DialogResult.None;
                return;
            }
            // The designer gives bu_OK a Cancel result, and this runs after it, so OK is set here.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Starts the colour dialog on the colour already entered, if it can be read, and otherwise
        /// on the dialog's current colour.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Regex reParsColorString = new Regex(@"(\d+),(\d+),(\d+)");
            Match m = reParsColorString.Match(txt_Color.Text);
            if (m.Success)
            {
                // A component above 255 makes FromArgb throw.
                try
                {
                    // Int32.Parse throws OverflowException on a digit run too long for Int32. Both
                    // failures are only logged, and the dialog still opens.
                    colorDialog1.Color = Color.FromArgb(Int32.Parse(m.Groups[1].Value), Int32.Parse(m.Groups[2].Value), Int32.Parse(m.Groups[3].Value));
                }
                catch (ArgumentException ex)
                {
                    log.Error("button1_Click", ex);
                }
                catch (OverflowException ex)
                {
                    log.Error("button1_Click", ex);
                }
            }
            // Cancel leaves the colour text as it was.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                // Written back as decimal R,G,B, the same form that BuildPropertyString checks.
                txt_Color.Text = string.Format("{0},{1},{2}", colorDialog1.Color.R, colorDialog1.Color.G, colorDialog1.Color.B);
            }
        }
    }
}
