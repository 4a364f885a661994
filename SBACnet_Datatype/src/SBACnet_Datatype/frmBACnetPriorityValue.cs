/*
 * Dialog that edits a BACnet priority value kept as the string sProperty. The caller sets Type
 * before the dialog loads. The load handler uses Type to hide the radio buttons and editors that
 * don't fit, then ScanPropertyString parses the string into the remaining controls. Checking a
 * radio button enables only its editor through rbButtons_CheckedChanged. On OK,
 * BuildPropertyString asks GetValType which button is checked and writes that editor's text back
 * into sProperty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Dialog for editing an BACnetPriorityValue
	/// </summary>
	public class frmBACnetPriorityValue : DatatypeBaseForm
	{
		#region private variable declaration

		// logoutput
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		// basic control elements

		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.GroupBox grpValue;
		/// <summary>
		/// rbNull has its own position and the load handler never hides it, so the null choice
		/// stays available for every type.
		/// </summary>
		private System.Windows.Forms.RadioButton rbNull;
		private System.Windows.Forms.RadioButton rbReal;

		#endregion
		
		#region Own private variables

		/// <summary>
		/// The other four radio buttons share one position, as do their four editors, so correct
		/// display depends on the load handler hiding all but one pair.
		/// </summary>
		private System.Windows.Forms.RadioButton rbBinary;
		private System.Windows.Forms.RadioButton rbInteger;
		private System.Windows.Forms.RadioButton rbConstruct;
		private ExtendedComponents.ExtNumericUpDown nudReal;
		private System.Windows.Forms.ComboBox cbbBinary;
		private ExtendedComponents.ExtNumericUpDown nudInt;
		private System.Windows.Forms.TextBox tbConstruct;

		// type of this PropertyValue (real, binary, int ...)
		// to view only the apropriate object selection buttons
		private UInt32 nType;
		/// <summary>
		/// This must be set before the dialog loads, because both the load handler and
		/// ScanPropertyString compare it with BacnetType values.
		/// </summary>
		public UInt32 Type 
		{
			get 
			{
				return nType;
			}
			set 
			{
				nType = value;
			}
		}
		#endregion
		
		#region Form generated stuff
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Creates a new instance of <see cref="frmBACnetPriorityValue"/>
		/// Standard Windows Forms initialisation code after first calls to
		/// InitializeComponent() where also some attributes are initialized.
		/// </summary>
		public frmBACnetPriorityValue()
		{
			InitializeComponent();
			ToFlatStyle(this.Controls);

			// Unless zero equals one of the compared BacnetType values, the load handler takes its
			// default branch.
			nType = 0;		// everything is ok at initilisation
		}
		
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
			
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.grpValue = new System.Windows.Forms.GroupBox();
			this.tbConstruct = new System.Windows.Forms.TextBox();
			this.nudInt = new ExtendedComponents.ExtNumericUpDown();
			this.cbbBinary = new System.Windows.Forms.ComboBox();
			this.nudReal = new ExtendedComponents.ExtNumericUpDown();
			this.rbConstruct = new System.Windows.Forms.RadioButton();
			this.rbInteger = new System.Windows.Forms.RadioButton();
			this.rbBinary = new System.Windows.Forms.RadioButton();
			this.rbReal = new System.Windows.Forms.RadioButton();
			this.rbNull = new System.Windows.Forms.RadioButton();
			this.grpValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudInt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudReal)).BeginInit();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(16, 112);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(384, 4);
			this.pa_Seperator_001.TabIndex = 19;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(320, 128);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 23;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(240, 128);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 22;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// grpValue
			// 
			this.grpValue.Controls.Add(this.tbConstruct);
			this.grpValue.Controls.Add(this.nudInt);
			this.grpValue.Controls.Add(this.cbbBinary);
			this.grpValue.Controls.Add(this.nudReal);
			this.grpValue.Controls.Add(this.rbConstruct);
			this.grpValue.Controls.Add(this.rbInteger);
			this.grpValue.Controls.Add(this.rbBinary);
			this.grpValue.Controls.Add(this.rbReal);
			this.grpValue.Controls.Add(this.rbNull);
			this.grpValue.Location = new System.Drawing.Point(8, 8);
			this.grpValue.Name = "grpValue";
			this.grpValue.Size = new System.Drawing.Size(392, 96);
			this.grpValue.TabIndex = 24;
			this.grpValue.TabStop = false;
			// 
			// tbConstruct
			// 
			this.tbConstruct.Location = new System.Drawing.Point(128, 58);
			this.tbConstruct.Name = "tbConstruct";
			this.tbConstruct.Size = new System.Drawing.Size(256, 20);
			this.tbConstruct.TabIndex = 8;
			this.tbConstruct.Text = "";
			// 
			// nudInt
			// 
			this.nudInt.Location = new System.Drawing.Point(128, 58);
			this.nudInt.Maximum = new decimal(new int[] {
															-1,
															0,
															0,
															0});
			this.nudInt.Minimum = new decimal(new int[] {
															1,
															0,
															0,
															0});
			this.nudInt.Name = "nudInt";
			this.nudInt.TabIndex = 7;
			this.nudInt.Value = new decimal(new int[] {
														  1,
														  0,
														  0,
														  0});
			// 
			// cbbBinary
			// 
			this.cbbBinary.Items.AddRange(new object[] {
														   "inactive",
														   "active"});
			this.cbbBinary.Location = new System.Drawing.Point(128, 58);
			this.cbbBinary.Name = "cbbBinary";
			this.cbbBinary.Size = new System.Drawing.Size(121, 21);
			this.cbbBinary.TabIndex = 6;
			this.cbbBinary.Text = "inactive";
			// 
			// nudReal
			// 
			this.nudReal.DecimalPlaces = 4;
			this.nudReal.Location = new System.Drawing.Point(128, 58);
			this.nudReal.Maximum = new decimal(new int[] {
															 4194302,
															 0,
															 0,
															 0});
			this.nudReal.Minimum = new decimal(new int[] {
															 1,
															 0,
															 0,
															 -2147483648});
			this.nudReal.Name = "nudReal";
			this.nudReal.TabIndex = 5;
			// 
			// rbConstruct
			// 
			this.rbConstruct.Location = new System.Drawing.Point(16, 56);
			this.rbConstruct.Name = "rbConstruct";
			this.rbConstruct.TabIndex = 4;
			this.rbConstruct.Text = "constructed Value";
			this.rbConstruct.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
			// 
			// rbInteger
			// 
			this.rbInteger.Location = new System.Drawing.Point(16, 56);
			this.rbInteger.Name = "rbInteger";
			this.rbInteger.TabIndex = 3;
			this.rbInteger.Text = "Integer";
			this.rbInteger.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
			// 
			// rbBinary
			// 
			this.rbBinary.Location = new System.Drawing.Point(16, 56);
			this.rbBinary.Name = "rbBinary";
			this.rbBinary.TabIndex = 2;
			this.rbBinary.Text = "Binary";
			this.rbBinary.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
			// 
			// rbReal
			// 
			this.rbReal.Location = new System.Drawing.Point(16, 56);
			this.rbReal.Name = "rbReal";
			this.rbReal.TabIndex = 1;
			this.rbReal.Text = "Real";
			this.rbReal.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
			// 
			// rbNull
			// 
			this.rbNull.Location = new System.Drawing.Point(16, 16);
			this.rbNull.Name = "rbNull";
			this.rbNull.TabIndex = 0;
			this.rbNull.Text = "Null";
			this.rbNull.CheckedChanged += new System.EventHandler(this.rbButtons_CheckedChanged);
			// 
			// frmBACnetPriorityValue
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(410, 167);
			this.Controls.Add(this.grpValue);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetPriorityValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetPriorityValue";
			this.Load += new System.EventHandler(this.frmBACnetPriorityValue_Load);
			this.grpValue.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudInt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudReal)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region private methods

		/// <summary>
		/// Scans the propertyString a reset the dialog elements.
		/// </summary>
		protected override bool ScanPropertyString()
		{
			// test on emptiness and emptiness-signs
			if (string.IsNullOrEmpty(this.sProperty) || this.sProperty == "---")
			{
                // No radio button gets checked here, so GetValType yields NULL and OK writes an
                // empty string unless the user picks a button.
                this.sProperty = "";
                return true;
			}

			// now set the NULL as a beginning
			// if the string is longer than 0 than we are using it
			rbNull.Checked = true;
			
			// NULL ?
			if ( string.Compare(this.sProperty, "NULL") == 0)
			{
				// which is already reached
                rbNull.Checked = true;
			}
			// then look for an real or integer
			else if (IsNumeric(this.sProperty))
			{
				// look at the type

				if (nType == (UInt32)BacnetType.PROP_TYPE_REAL)
				{
				    rbReal.Checked = true;
				    // Invariant culture is used, so a value such as "1.5" is read with a dot
				    // whatever the local decimal separator is.
				    nudReal.Value = decimal.Parse(this.sProperty, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (nType == (UInt32)BacnetType.PROP_TYPE_BINARY)
				{
				    rbBinary.Checked = true;
				    // Exactly "1" selects active (index 1); any other numeric string, such as "0"
				    // or "2", selects inactive.
				    cbbBinary.SelectedIndex =
				        (this.sProperty == "1") ? 1 : 0;
				}
				else if (nType == (UInt32)BacnetType.PROP_TYPE_INT)
				{
				    // int.Parse uses the current culture and throws FormatException on text such
				    // as "3.5", which ends the scan; the load handler logs it.
				    rbInteger.Checked = true;
				    // must be an integer
				    nudInt.Value = int.Parse(this.sProperty);
				}
			}
			else if ( (string.Compare("active", this.sProperty) == 0) ||
					  (string.Compare("inactive", this.sProperty) == 0) ||
					  (string.Compare("TRUE", this.sProperty) == 0) ||
					  (string.Compare("FALSE", this.sProperty) == 0) ||
					  (string.Compare("T", this.sProperty) == 0) ||
					  (string.Compare("F", this.sProperty) == 0) )
			{
				// For non-binary types, these words leave only the null button checked.
				if (nType == (UInt32)BacnetType.PROP_TYPE_BINARY)
				{
					rbBinary.Checked = true;
					// "active", "TRUE" and "T" give index 1, and the other three words give index
					// 0. string.Compare is case-sensitive, so "true" never reaches this branch.
					if ( (string.Compare("active", this.sProperty) == 0) ||
						 (string.Compare("TRUE", this.sProperty) == 0) ||
						 (string.Compare("T", this.sProperty) == 0) )
					{
						// default = active == 1
						cbbBinary.SelectedIndex=1;
					}
					else
					{
						cbbBinary.SelectedIndex=0;
					}
				}	
			}
			else 
			{
			    try
			    {
			        var value = Convert.ToDouble(this.sProperty);
			        rbReal.Checked = true;
			        nudReal.Value = Convert.ToDecimal(value);
			    }
			    catch (FormatException x)
			    {
			        // Only types numbered above PROP_TYPE_INT keep the unparsed text as a
			        // constructed value; otherwise null stays checked. Exceptions other than
			        // FormatException reach the load handler's catch.
			        if (nType > (UInt32)BacnetType.PROP_TYPE_INT)
			        {
			            rbConstruct.Checked = true;
			            tbConstruct.Text = this.sProperty;
			            log.Error("ScanPropertyString", x);
			        }			    
			    }
			}
			return true;
		}
		
		/// <summary>
		/// A null sProperty is left untouched and reported as false, so the caller must set a
		/// string (even an empty one) before OK.
		/// </summary>
		protected override bool BuildPropertyString()
		{
		    if (this.sProperty != null)
		    {
		        switch (GetValType())
		        {
		            case ValType.REAL:
		                this.sProperty = nudReal.Text;
		                // nudReal.Text shows the local separator with four decimals. On a comma
		                // locale, "12,5000" becomes "12.5000", which matches the invariant parse
		                // in ScanPropertyString.
		                this.sProperty = this.sProperty.Replace(decimalSep, ".");
		                break;
		            case ValType.BINARY:
		                // This writes the word "active" or "inactive", not a digit;
		                // ScanPropertyString accepts both words when it reads the string back.
		                this.sProperty = cbbBinary.Text;
		                break;
		            case ValType.INT:
		                this.sProperty = nudInt.Text;
		                break;
		            case ValType.CONST:
		                this.sProperty = tbConstruct.Text;
		                break;
		            default:
		                // A checked null button, or no checked button, produces an empty string
		                // rather than the word NULL.
		                this.sProperty = "";
		                break;

		        }

		        return true;
		    }
		    return false;
		}
		#endregion		

		#region event handler

		/// <summary>
		/// Occures when user clicks on the OK-Button.
		/// dialog closes, no break; within prototype-file generated
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// The return value is ignored, so the dialog closes with OK even when sProperty was
			// null and nothing was built.
			BuildPropertyString();
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		private enum ValType
		{
			NULL,REAL,BINARY,INT, CONST
		};





		/// <summary>
		/// Occures when dialog is loading.
		/// prototype-file generated
		/// </summary>
		private void frmBACnetPriorityValue_Load(object sender, System.EventArgs e)
		{
		    AcceptButton = bu_OK;
		    CancelButton = bu_Cancel;
		    // the wished PriorityValue is in this string!!
		    // now we have to parse it
		    // and we have to ratio Buttons which are ok for the type of the BACnetPriorityValue

		    switch (nType)
		    {
		        // Each case hides the non-matching radio buttons together with their editors,
		        // leaving null plus one pair.
		        case (UInt32)BacnetType.PROP_TYPE_REAL:
		            rbBinary.Hide();
		            cbbBinary.Hide();
		            rbConstruct.Hide();
		            tbConstruct.Hide();
		            rbInteger.Hide();
		            nudInt.Hide();
		            break;

		        case (UInt32)BacnetType.PROP_TYPE_BINARY:
		            rbReal.Hide();
		            nudReal.Hide();
		            rbConstruct.Hide();
		            tbConstruct.Hide();
		            rbInteger.Hide();
		            nudInt.Hide();
		            break;

		        case (UInt32)BacnetType.PROP_TYPE_INT:
		            rbBinary.Hide();
		            cbbBinary.Hide();
		            rbReal.Hide();
		            nudReal.Hide();
		            rbConstruct.Hide();
		            tbConstruct.Hide();
		            break;

		        // Any other type keeps only null and the constructed-value text box.
		        default:
		            rbBinary.Hide();
		            cbbBinary.Hide();
		            rbReal.Hide();
		            nudReal.Hide();
		            rbInteger.Hide();
		            nudInt.Hide();
		            break;
		    }

		    // The scan runs after hiding so that a parse error is logged instead of blocking the
		    // dialog. Controls set before the error keep their state.
		    try
		    {
		        ScanPropertyString();
		    }
		    catch (Exception x)
		    {
		        log.Error("frmBACnetPriorityValue_Load", x);
		    }

		}

		/// <summary>
		/// Buttons are checked in a fixed order. Radio buttons inside one group box exclude each
		/// other, so at most one matches.
		/// </summary>
		private ValType GetValType()
		{
		    if (rbReal.Checked)
		    {
		        return ValType.REAL;

		    }

		    if (rbBinary.Checked)
		    {
		        return ValType.BINARY;

		    }

		    if (rbInteger.Checked)
		    {
		        return ValType.INT;

		    }

		    if (rbConstruct.Checked)
		    {
		        return ValType.CONST;
		    }

		    return ValType.NULL;

		}

		/// <summary>
		/// All five radio buttons share this handler. It disables every editor, then re-enables the
		/// one for the checked button, so checking Null leaves all editors disabled. It fires for
		/// both the unchecked and the newly checked button, and the final state is the same either
		/// way.
		/// </summary>
		private void rbButtons_CheckedChanged(object sender, System.EventArgs e)
		{
			nudReal.Enabled = false;
			nudInt.Enabled = false;
			cbbBinary.Enabled = false;
			tbConstruct.Enabled = false;

			// realize which radiobox is checked
			switch (GetValType())
			{
				case ValType.REAL:
					nudReal.Enabled = true;
					break;
				case ValType.BINARY:
					cbbBinary.Enabled = true;
					break;
				case ValType.INT:
					nudInt.Enabled = true;
					break;
				case ValType.CONST:
					tbConstruct.Enabled = true;
					break;
			}

		}

	}
}
