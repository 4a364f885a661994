/*
 * Edits a time as four spin boxes for hour, minute, second and hundredths, and converts between
 * those boxes and the base class's property string. ScanPropertyString fills the boxes from text
 * such as "(12:30:05.50)". BuildPropertyString writes them back in the same shape, showing -1 as
 * "?".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
	public class ctrlBACnetTime : DataTypeBaseCtrl
	{
		private System.Windows.Forms.Label txtHour;
		private System.Windows.Forms.Label txtMinute;
		private System.Windows.Forms.Label txtSecond;
		private System.Windows.Forms.Label txtHundred;
		private ExtendedComponents.ExtNumericUpDown nudHour;
		private ExtendedComponents.ExtNumericUpDown nudMinute;
		private ExtendedComponents.ExtNumericUpDown nudSecond;
		private ExtendedComponents.ExtNumericUpDown nudHundreths;
		private System.Windows.Forms.Label txtUnsp;
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Value given to any box whose scanned field is not numeric; the constructor sets it once.
		/// </summary>
		private decimal defaultValue = 0;

		public ctrlBACnetTime(decimal defaultValue)
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			this.defaultValue = defaultValue;
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtHour = new System.Windows.Forms.Label();
			this.txtMinute = new System.Windows.Forms.Label();
			this.txtSecond = new System.Windows.Forms.Label();
			this.txtHundred = new System.Windows.Forms.Label();
			this.nudHour = new ExtendedComponents.ExtNumericUpDown();
			this.nudMinute = new ExtendedComponents.ExtNumericUpDown();
			this.nudSecond = new ExtendedComponents.ExtNumericUpDown();
			this.nudHundreths = new ExtendedComponents.ExtNumericUpDown();
			this.txtUnsp = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudHour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSecond)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHundreths)).BeginInit();
			this.SuspendLayout();
			// 
			// txtHour
			// 
			this.txtHour.Location = new System.Drawing.Point(8, 16);
			this.txtHour.Name = "txtHour";
			this.txtHour.Size = new System.Drawing.Size(56, 23);
			this.txtHour.TabIndex = 0;
			this.txtHour.Text = "Hour";
			// 
			// txtMinute
			// 
			this.txtMinute.Location = new System.Drawing.Point(72, 16);
			this.txtMinute.Name = "txtMinute";
			this.txtMinute.Size = new System.Drawing.Size(64, 23);
			this.txtMinute.TabIndex = 1;
			this.txtMinute.Text = "Minute";
			// 
			// txtSecond
			// 
			this.txtSecond.Location = new System.Drawing.Point(136, 16);
			this.txtSecond.Name = "txtSecond";
			this.txtSecond.Size = new System.Drawing.Size(64, 23);
			this.txtSecond.TabIndex = 2;
			this.txtSecond.Text = "Second";
			// 
			// txtHundred
			// 
			this.txtHundred.Location = new System.Drawing.Point(200, 16);
			this.txtHundred.Name = "txtHundred";
			this.txtHundred.Size = new System.Drawing.Size(72, 23);
			this.txtHundred.TabIndex = 3;
			this.txtHundred.Text = "Hundreths";
			// 
			// nudHour
			// 
			this.nudHour.Location = new System.Drawing.Point(8, 40);
			this.nudHour.Maximum = new System.Decimal(new int[] {
																 23,
																 0,
																 0,
																 0});
			this.nudHour.Minimum = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 -2147483648});
			this.nudHour.Name = "nudHour";
			this.nudHour.Size = new System.Drawing.Size(48, 20);
			this.nudHour.TabIndex = 4;
			this.nudHour.Value = new System.Decimal(new int[] {
															   1,
															   0,
															   0,
															   -2147483648});
			// 
			// nudMinute
			// 
			this.nudMinute.Location = new System.Drawing.Point(72, 40);
			this.nudMinute.Maximum = new System.Decimal(new int[] {
																  59,
																  0,
																  0,
																  0});
			this.nudMinute.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  -2147483648});
			this.nudMinute.Name = "nudMinute";
			this.nudMinute.Size = new System.Drawing.Size(48, 20);
			this.nudMinute.TabIndex = 5;
			this.nudMinute.Value = new System.Decimal(new int[] {
																1,
																0,
																0,
																-2147483648});
			// 
			// nudSecond
			// 
			this.nudSecond.Location = new System.Drawing.Point(136, 40);
			this.nudSecond.Maximum = new System.Decimal(new int[] {
																  59,
																  0,
																  0,
																  0});
			this.nudSecond.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  -2147483648});
			this.nudSecond.Name = "nudSecond";
			this.nudSecond.Size = new System.Drawing.Size(48, 20);
			this.nudSecond.TabIndex = 6;
			this.nudSecond.Value = new System.Decimal(new int[] {
																1,
																0,
																0,
																-2147483648});
			// 
			// nudHundreths
			// 
			this.nudHundreths.Location = new System.Drawing.Point(200, 40);
			this.nudHundreths.Maximum = new System.Decimal(new int[] {
																	 99,
																	 0,
																	 0,
																	 0});
			this.nudHundreths.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 -2147483648});
			this.nudHundreths.Name = "nudHundreths";
			this.nudHundreths.Size = new System.Drawing.Size(48, 20);
			this.nudHundreths.TabIndex = 7;
			this.nudHundreths.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	-2147483648});
			// 
			// txtUnsp
			// 
			this.txtUnsp.Location = new System.Drawing.Point(80, 72);
			this.txtUnsp.Name = "txtUnsp";
			this.txtUnsp.TabIndex = 8;
			this.txtUnsp.Text = "(-1 = unspecified)";
			this.txtUnsp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctrlBACnetTime
			// 
			this.Controls.Add(this.txtUnsp);
			this.Controls.Add(this.nudHundreths);
			this.Controls.Add(this.nudSecond);
			this.Controls.Add(this.nudMinute);
			this.Controls.Add(this.nudHour);
			this.Controls.Add(this.txtHundred);
			this.Controls.Add(this.txtSecond);
			this.Controls.Add(this.txtMinute);
			this.Controls.Add(this.txtHour);
			this.Name = "ctrlBACnetTime";
			this.Size = new System.Drawing.Size(264, 104);
			((System.ComponentModel.ISupportInitialize)(this.nudHour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSecond)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHundreths)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override bool ScanPropertyString()
		{
			// If there is nothing to parse, or no owning form to show a warning on, the string is
			// cleared and the boxes keep their values.
			if(string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" ||
				this.ParentForm == null)
			{
				sPropertyString = "";
				return true;
			}
			sPropertyString = DeleteUnusedBrackets(sPropertyString);
			if(string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" ||
				this.ParentForm == null)
			{
				sPropertyString = "";
				return true;
			}
			// Both separators become commas so that one sequence scan splits all four fields; for
			// example "12:30:05.50" becomes "12,30,05,50".
			sPropertyString = sPropertyString.Replace(":",",");
			sPropertyString = sPropertyString.Replace(".",",");
			string[] elems = ScanSequence(sPropertyString);
			// Any field count other than four shows a warning and returns, leaving the boxes
			// unchanged.
			if(elems == null || elems.Length != 4)
			{
				MessageBox.Show(this.ParentForm,
					DtStrings.ERR_PARSE_TIME_STRING,DtStrings.WARNING_HEAD,
					MessageBoxButtons.OK,MessageBoxIcon.Hand);
				return true;
			}

			// Each field is parsed on its own; a non-numeric field, such as "?", takes
			// defaultValue.
			if(IsNumeric(elems[0]))
				nudHour.Value = decimal.Parse(elems[0]);
			else
				nudHour.Value = this.defaultValue;
			if(IsNumeric(elems[1]))
				nudMinute.Value = decimal.Parse(elems[1]);
			else
				nudMinute.Value = this.defaultValue;
			if(IsNumeric(elems[2]))
				nudSecond.Value = decimal.Parse(elems[2]);
			else
				nudSecond.Value = this.defaultValue;
			if(IsNumeric(elems[3]))
				nudHundreths.Value = decimal.Parse(elems[3]);
			else
				nudHundreths.Value = this.defaultValue;
			return true;
		}

		protected override bool BuildPropertyString()
		{
			sPropertyString ="(";
			// A one-character text gets a leading zero, so 9 becomes "09". "-1" already has two
			// characters and is not padded.
			sPropertyString += nudHour.Text.Length < 2 ? "0" : "";
			sPropertyString += nudHour.Text +":";
			sPropertyString += nudMinute.Text.Length < 2 ? "0" : "";
			sPropertyString += nudMinute.Text +":";
			sPropertyString += nudSecond.Text.Length < 2 ? "0" : "";
			sPropertyString += nudSecond.Text +".";
			sPropertyString += nudHundreths.Text.Length < 2 ? "0" : "";
			sPropertyString += nudHundreths.Text;
			// Unspecified fields turn into "?". For example, hour -1, minute 5, second 0 and
			// hundredths 7 give "(-1:05:00.07)", which then becomes "(?:05:00.07)".
			sPropertyString = sPropertyString.Replace("-1","?");
			sPropertyString += ")";
			return true;
		}

		/// <summary>
		/// Logger named after this class.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
