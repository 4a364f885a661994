/*
 * Edits an object identifier stored in sProperty as "(object,instance)". The constructor fills the
 * object list with a "---" placeholder at index 0, followed by every entry in
 * BACnetObjects.objects. ScanPropertyString looks up the object by number or by name and sets the
 * instance number. BuildPropertyString writes the pair back, or an empty string while the
 * placeholder is selected. The instance box is enabled only while a real object is chosen.
 */
namespace SBACnet_Datatype
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Strings;

	/// <summary>
	/// Summary description for frmBACnetObjectIdentifier.
	/// </summary>
	public class frmBACnetObjectIdentifier : DatatypeBaseForm
	{
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private ExtendedComponents.ExtNumericUpDown nudObjInst;
		private System.Windows.Forms.Label txtObject;
		private System.Windows.Forms.Label txtInstance;
		private System.Windows.Forms.ComboBox cbbObject;

		// Leerer Objekttype für Combobox
		ObjectPropertyType objEmpty;

		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.Container components = null;
		// ----------------------------------------------------------------------------
		public frmBACnetObjectIdentifier()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Format der Controls anpassen
			ToFlatStyle(Controls);

			// Leeres Object
			objEmpty = new ObjectPropertyType( "---", -1 );
			// Index 0 is the placeholder, and both BuildPropertyString and
			// cbbObject_SelectedIndexChanged treat it as "no object".
			cbbObject.Items.Add( objEmpty );
			// Alle BACnetObjects kopieren (nur die Referenzen!!)
			foreach( ObjectPropertyType ot in BACnetObjects.objects)
			{
				// The list holds the objects themselves, and ScanPropertyString selects one by
				// assigning the object returned from BACnetObjects.GetObject.
				cbbObject.Items.Add( ot );
			}
			// Default auswählen
			cbbObject.SelectedIndex = 0;
			// Die ObjektInstanz vorerst mal deaktivieren
			nudObjInst.Enabled = false;
		}


		// ----------------------------------------------------------------------------
		// Clean up any resources being used.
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


		// ----------------------------------------------------------------------------
		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.cbbObject = new System.Windows.Forms.ComboBox();
			this.nudObjInst = new ExtendedComponents.ExtNumericUpDown();
			this.txtObject = new System.Windows.Forms.Label();
			this.txtInstance = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudObjInst)).BeginInit();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 64);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(328, 4);
			this.pa_Seperator_001.TabIndex = 19;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(256, 80);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 23;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(176, 80);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 22;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// cbbObject
			// 
			this.cbbObject.Location = new System.Drawing.Point(16, 32);
			this.cbbObject.Name = "cbbObject";
			this.cbbObject.Size = new System.Drawing.Size(152, 21);
			this.cbbObject.TabIndex = 24;
			this.cbbObject.Text = "---";
			this.cbbObject.SelectedIndexChanged += new System.EventHandler(this.cbbObject_SelectedIndexChanged);
			// 
			// nudObjInst
			// 
			this.nudObjInst.Location = new System.Drawing.Point(200, 32);
			this.nudObjInst.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nudObjInst.Name = "nudObjInst";
			this.nudObjInst.TabIndex = 25;
			// 
			// txtObject
			// 
			this.txtObject.Location = new System.Drawing.Point(16, 8);
			this.txtObject.Name = "txtObject";
			this.txtObject.Size = new System.Drawing.Size(100, 16);
			this.txtObject.TabIndex = 26;
			this.txtObject.Text = "Object:";
			// 
			// txtInstance
			// 
			this.txtInstance.Location = new System.Drawing.Point(200, 8);
			this.txtInstance.Name = "txtInstance";
			this.txtInstance.Size = new System.Drawing.Size(100, 16);
			this.txtInstance.TabIndex = 27;
			this.txtInstance.Text = "Instance No.:";
			// 
			// frmBACnetObjectIdentifier
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(346, 111);
			this.Controls.Add(this.txtInstance);
			this.Controls.Add(this.txtObject);
			this.Controls.Add(this.nudObjInst);
			this.Controls.Add(this.cbbObject);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBACnetObjectIdentifier";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BACnetObjectIdentifier";
			this.Load += new System.EventHandler(this.frmBACnetObjectIdentifier_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudObjInst)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override bool ScanPropertyString()
		{
			// Zuerst entfernen
			if( string.IsNullOrEmpty( sProperty) || sProperty == "---" )
			{
				sProperty = "";
				return true;
			}

			sProperty = DeleteUnusedBrackets( sProperty );
			// Die Klammern entfernt vom String stehen in str nur die beiden Bezüge für:
			// {Objekt} und {Instanz}
			if( string.IsNullOrEmpty( sProperty ) || sProperty == "---" )
			{
				sProperty = "";
				return true;
			}

			string[] Values = ScanSequence( sProperty );
			// Anything other than exactly two values (object and instance) shows a parse error and
			// leaves the placeholder selected.
			if( Values.Length != 2)
			{
				MessageBox.Show(this, DtStrings.ERR_PARSE_OBJ_ID, 
					DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Objekt finden
			ObjectPropertyType objekt = IsNumeric( Values[ 0]) ?
				BACnetObjects.GetObject( int.Parse( Values[0])) :
				BACnetObjects.GetObject( Values[0] );
			// An unknown object fails without any message, and the instance box stays disabled on
			// the placeholder.
			if( objekt == null )
			{
				return false;
			}
			cbbObject.SelectedItem = objekt;

			// Object-Instanz
			nudObjInst.Value = IsNumeric( Values[ 1]) ? int.Parse( Values[1]) : 0;
			// A non-numeric instance is shown as 0. The designer limits the box to at most
			// 4194302.
			return true;
		}

		protected override bool BuildPropertyString()
		{
			if( sProperty == null)
				return false;

			sProperty = "";
			// While "---" is selected, the result is an empty string and no brackets are written.
			if( cbbObject.SelectedIndex > 0)
			{
				sProperty = "(";
				sProperty += ((ObjectPropertyType)cbbObject.SelectedItem).ToString() + "," +
					nudObjInst.Text;
				// An object whose ToString gives X, with instance 5, produces "(X,5)".
				sProperty += ")";
			}

			return true;
		}

		// ----------------------------------------------------------------------------
		// Events
		private void bu_OK_Click( object sender, EventArgs e)
		{
			BuildPropertyString();
			// The designer sets no DialogResult on this button, so this assignment is what closes
			// the form with OK.
			DialogResult = DialogResult.OK;
		}

		// ----------------------------------------------------------------------------
		private void frmBACnetObjectIdentifier_Load( object sender, System.EventArgs e)
		{
			// Buttons zum dialog hinzufügen
			this.AcceptButton = bu_OK;
			this.CancelButton = bu_Cancel;

			try
			{
				// Jetzt den String scannen
				ScanPropertyString();
			}
			catch( Exception exc)
			{
				log.Error( "frmBACnetObjectIdentifier_Load", exc);
			}
		}

		// ----------------------------------------------------------------------------
		private void cbbObject_SelectedIndexChanged( object sender, EventArgs e)
		{
			// The instance number means something only with a real object, so the box is enabled
			// only for indexes above 0.
			nudObjInst.Enabled = !(cbbObject.SelectedIndex == 0);
		}

		// ----------------------------------------------------------------------------
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	}
}
