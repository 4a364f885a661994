/*
 * Edits a single schedule value that may be NULL, with the editor chosen by TypeAny. On load, the
 * form shows only the control that fits the type (a numeric box, an active/inactive list or a free
 * text box) and sets its range. ScanPropertyString then splits an optional "[type]" prefix from
 * sProperty and fills that control. Text equal to NULL selects the NULL radio button, which
 * disables the editors. On OK, BuildPropertyString writes "[0] NULL" or the editor's text back
 * into sProperty.
 */
namespace SBACnet_Datatype
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Strings;

	/// <summary>
	/// Zusammenfassung für frmBACnetNullableSchedValue.
	/// </summary>
	public class frmBACnetNullableSchedValue : DatatypeBaseForm
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.RadioButton rbNull;
		private System.Windows.Forms.RadioButton rbVal;
		private ExtendedComponents.ExtNumericUpDown nudValue;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.ComboBox cbValue;

		protected override bool ScanPropertyString()
		{
			// The value button is the default, and the NULL check further down may switch it.
			rbVal.Checked = true;

			// Zuerst entfernen
			if( string.IsNullOrEmpty( sProperty) || sProperty == "---" )
			{
				// An empty value is not returned early. It runs through the parsing below as an
				// empty string, fails to parse and leaves the editors at their defaults.
				sProperty = "";
			}
			// The list always starts on "inactive", so BinaryPV input that cannot be parsed shows
			// that entry.
			cbValue.SelectedItem = "inactive";

			// Abfrage auf "typ-Wert"
			int p1 = sProperty.IndexOfAny( new char[] {'\'', '"'} );
			int p2 = sProperty.IndexOf( ']' );
			string sType = "";
			string s = sProperty.Trim();
			// A prefix is split off only when ']' comes after position 0 and before any quote, so
			// brackets inside quoted text are left alone. For "[4] 21.5", p2 is 2, sType becomes
			// "4" and s becomes "21.5".
			if( p2 > 0 && (p1 < 0 || (p2 < p1)))
			{
				sType = sProperty.Substring( 0, p2).TrimStart( new char[] { '[' }).Trim();
				s = sProperty.Substring( p2+1).Trim();

			}

			ValueType vt = ValueType.Null;
			switch( TypeAny)
			{
				case AnyType.Unsigned:
					vt = ValueType.Unsigned;
					uint uiVal;
					// If parsing fails, the numeric box keeps whatever value it had.
					if( uint.TryParse( s, out uiVal ) )
						nudValue.Value = Convert.ToDecimal( uiVal);
					else 
						vt = ValueType.Null;
					break;
				case AnyType.Signed:
					vt = ValueType.Signed;
					int iVal;
					if( int.TryParse( s, out iVal ))
						nudValue.Value = Convert.ToDecimal( iVal );
					else
						vt = ValueType.Null;
					break;
				case AnyType.Real:
					vt = ValueType.Real;
					float fVal;
					// The dot is replaced by the local decimal separator because float.TryParse
					// reads the current culture. With "," as the separator, "21.5" becomes "21,5".
					string strVal = s.Replace( ".", decimalSep );
					if( float.TryParse( strVal, out fVal ))
						nudValue.Value = Convert.ToDecimal( fVal );
					else
						vt = ValueType.Null;
					break;
				case AnyType.BinaryPV:
					vt = ValueType.Enumerated;
					// "active", "1" or any text starting with T or t (for example "true") selects
					// active. "inactive", "0" or any text starting with F or f selects inactive.
					if( s == "active" || s == "1" || (s.Length > 0 && s.ToUpper()[0] == 'T'))
						cbValue.SelectedItem = "active";
					else if( s == "inactive" || s == "0" || (s.Length > 0 && s.ToUpper()[0] == 'F'))
						cbValue.SelectedItem = "inactive";
					else
						vt = ValueType.Null;
					break;
				default:
					if( Enum.IsDefined( typeof( ValueType), sType ) )
						vt = (ValueType)Enum.Parse( typeof( ValueType), sType, true );

					// The prefix is put back in front of the value, so "[4] 21.5" is shown
					// unchanged and is written back unchanged on OK.
					tbValue.Text = string.IsNullOrEmpty( sType) ? s : string.Format( "[{0}] {1}", sType, s);
					break;
			}

			// The test runs on the text after the prefix and ignores case, so "[0] null" also
			// selects NULL.
			if( s.ToUpper() == "NULL" )
			{
				rbNull.Checked = true;
			}
			else
			{
				rbVal.Checked = true;
			}
			// This is called directly because the radio buttons raise no CheckedChanged when their
			// state does not change. Without the call, the enabled state of the editors could stay
			// stale.
			rbNull_CheckedChanged( null, null );
			return true;
		}

		protected override bool BuildPropertyString()
		{
			if( sProperty == null)
				return false;

			if( rbNull.Checked)
			{
				// NULL is always written in this fixed form, whatever the type.
				sProperty = "[0] NULL";
			}
			else
			{
				string s = "";
				switch( TypeAny)
				{
					case AnyType.Unsigned:
					case AnyType.Signed:
						// The box's text is used as shown, and for these types it has no decimal
						// places.
						s = nudValue.Text;
						break;
					case AnyType.Real:
						// This reverses the separator swap made while scanning, so "21,5" is
						// stored as "21.5".
						s = nudValue.Text.Replace( decimalSep, "." );
						break;
					case AnyType.BinaryPV:
						s = cbValue.SelectedItem.ToString();
						break;
					default:
						// Text typed as NULL in any case is normalised to "[0] NULL".
						s = tbValue.Text.ToUpper().Trim() != "NULL" ? tbValue.Text : "[0] NULL";
						break;
				}
				sProperty = s;
			}

			return true;
		}

		public frmBACnetNullableSchedValue()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers
			//
			InitializeComponent();

			// Format der Controls anpassen
			ToFlatStyle(Controls);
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.rbNull = new System.Windows.Forms.RadioButton();
			this.rbVal = new System.Windows.Forms.RadioButton();
			this.nudValue = new ExtendedComponents.ExtNumericUpDown();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.cbValue = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
			this.SuspendLayout();
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(106, 100);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.Size = new System.Drawing.Size(75, 23);
			this.bu_Cancel.TabIndex = 1;
			this.bu_Cancel.Text = "Cancel";
			this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
			// 
			// bu_OK
			// 
			this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_OK.Location = new System.Drawing.Point(26, 100);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Size = new System.Drawing.Size(75, 23);
			this.bu_OK.TabIndex = 0;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 84);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(178, 4);
			this.pa_Seperator_001.TabIndex = 24;
			// 
			// rbNull
			// 
			this.rbNull.AutoSize = true;
			this.rbNull.Location = new System.Drawing.Point(25, 52);
			this.rbNull.Name = "rbNull";
			this.rbNull.Size = new System.Drawing.Size(53, 17);
			this.rbNull.TabIndex = 3;
			this.rbNull.TabStop = true;
			this.rbNull.Text = "NULL";
			this.rbNull.UseVisualStyleBackColor = true;
			this.rbNull.CheckedChanged += new System.EventHandler(this.rbNull_CheckedChanged);
			// 
			// rbVal
			// 
			this.rbVal.AutoSize = true;
			this.rbVal.Location = new System.Drawing.Point(25, 13);
			this.rbVal.Name = "rbVal";
			this.rbVal.Size = new System.Drawing.Size(28, 17);
			this.rbVal.TabIndex = 2;
			this.rbVal.TabStop = true;
			this.rbVal.Text = " ";
			this.rbVal.UseVisualStyleBackColor = true;
			// 
			// nudValue
			// 
			this.nudValue.Location = new System.Drawing.Point(47, 13);
			this.nudValue.Name = "nudValue";
			this.nudValue.Size = new System.Drawing.Size(120, 20);
			this.nudValue.TabIndex = 25;
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(47, 13);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(100, 20);
			this.tbValue.TabIndex = 26;
			// 
			// cbValue
			// 
			this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbValue.FormattingEnabled = true;
			this.cbValue.Items.AddRange(new object[] {
            "inactive",
            "active"});
			this.cbValue.Location = new System.Drawing.Point(47, 13);
			this.cbValue.Name = "cbValue";
			this.cbValue.Size = new System.Drawing.Size(121, 21);
			this.cbValue.TabIndex = 27;
			// 
			// frmBACnetNullableSchedValue
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(188, 135);
			this.Controls.Add(this.cbValue);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.nudValue);
			this.Controls.Add(this.rbNull);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.Controls.Add(this.rbVal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetNullableSchedValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Value";
			this.Load += new System.EventHandler(this.frmBACnetNullableSchedValue_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		// ----------------------------------------------------------------------------
		// Initialisierungen
		private void frmBACnetNullableSchedValue_Load(object sender, System.EventArgs e)
		{
			// Buttons zum dialog hinzufügen
			this.AcceptButton = bu_OK;
			// Escape is mapped to Cancel.
			this.CancelButton = bu_Cancel;

			try
			{
				// Nach TypeAny
				switch( TypeAny)
				{
					// All three editors sit at the same position, so each case hides the ones its
					// type does not use. Ranges are set here, before ScanPropertyString assigns the
					// value.
					case AnyType.Real:
						// nudValue richtig konfigurieren
						nudValue.Minimum = Decimal.MinValue;
						// Real values may use the full decimal range and are shown with four
						// decimal places.
						nudValue.Maximum = Decimal.MaxValue;
						nudValue.DecimalPlaces = 4;

						// Nicht benötigte Controls verstecken
						cbValue.Hide();
						tbValue.Hide();
						break;
					case AnyType.BinaryPV:
						// Nicht benötigte Controls verstecken
						nudValue.Hide();
						tbValue.Hide();
						break;
					case AnyType.Unsigned:
						// nudValue richtig konfigurieren
						nudValue.Minimum = 0;
						// Unsigned is limited to 0 through UInt32.MaxValue, the same range
						// uint.TryParse accepts while scanning.
						nudValue.Maximum = Convert.ToDecimal( UInt32.MaxValue);
						nudValue.DecimalPlaces = 0;

						// Nicht benötigte Controls verstecken
						cbValue.Hide();
						tbValue.Hide();
						break;
					case AnyType.Signed:
						// nudValue richtig konfigurieren
						nudValue.Minimum = (decimal)Int32.MinValue;
						nudValue.Maximum = (decimal)Int32.MaxValue;
						nudValue.DecimalPlaces = 0;

						// Nicht benötigte Controls verstecken
						cbValue.Hide();
						tbValue.Hide();
						break;
					default:
						// Nicht benötigte Controls verstecken
						cbValue.Hide();
						nudValue.Hide();
						break;
				}

				// Jetzt den String scannen
				ScanPropertyString();
			}
			catch( Exception exc )
			{
				// A failed setup or scan is logged, and the form still opens.
				log.Error( "frmBACnetNullableSchedValue_Load", exc);
			}
		}

		// ----------------------------------------------------------------------------
		// Events
		private void bu_OK_Click( object sender, System.EventArgs e)
		{
			BuildPropertyString();
			// The designer gives this button DialogResult Cancel. WinForms applies that value
			// before raising Click, so this assignment is what makes the dialog report OK.
			DialogResult = DialogResult.OK;
		}

		// ----------------------------------------------------------------------------
		private void bu_Cancel_Click(object sender, System.EventArgs e)
		{
		
		}

		// ----------------------------------------------------------------------------
		private void rbNull_CheckedChanged( object sender, EventArgs e)
		{
			// All three editors are switched together, even though only one of them is visible for
			// the current type.
			tbValue.Enabled = !rbNull.Checked;
			cbValue.Enabled = !rbNull.Checked;
			nudValue.Enabled = !rbNull.Checked;
		}

		// ----------------------------------------------------------------------------
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	}
}
