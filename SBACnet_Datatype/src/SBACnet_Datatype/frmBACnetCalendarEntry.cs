/*
 * Wraps a ctrlBACnetCalendarEntry control in an OK/Cancel dialog for one calendar entry. On load,
 * ScanPropertyString hands sProperty to the control, and on OK, BuildPropertyString reads the
 * control's string back into sProperty inside one pair of parentheses.
 */
#region using

using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ExtendedComponents;
using SBACnet_Datatype.Strings;

#endregion

namespace SBACnet_Datatype
{
	/// <summary>
	/// Summary description for frmBACnetCalendarEntry.
	/// </summary>
    public class frmBACnetCalendarEntry : DatatypeBaseForm
	{
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private ctrlBACnetCalendarEntry ctrlCalendar;

        protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sProperty) || (sProperty == "---"))
            {
                sProperty = "";
            }


            // The control receives the string as given, outer parentheses included, and this
            // replaces its designer default; a missing value or "---" arrives as an empty string.
            ctrlCalendar.PropertyString = sProperty;
            return true;
        }
        protected override bool BuildPropertyString()
        {
            if (sProperty == null)
                return false;

            // For example, a control string X becomes "(X)"; a null sProperty returns false and
            // leaves it unchanged.
            sProperty = "(";
            sProperty += ctrlCalendar.PropertyString;
            sProperty = sProperty + ")";

            return true;
        }
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmBACnetCalendarEntry()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            ToFlatStyle(this.Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components stays null unless it is set elsewhere; the check lets Dispose run
				// either way.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.ctrlCalendar = new ctrlBACnetCalendarEntry();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(232, 288);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_OK.Location = new System.Drawing.Point(144, 288);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 1;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(16, 272);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(296, 4);
            this.pa_Seperator_001.TabIndex = 24;
            this.pa_Seperator_001.Paint += new System.Windows.Forms.PaintEventHandler(this.pa_Seperator_001_Paint);
            // 
            // ctrlCalendar
            // 
            this.ctrlCalendar.Location = new System.Drawing.Point(8, 8);
            this.ctrlCalendar.Name = "ctrlCalendar";
            this.ctrlCalendar.PropertyString = "[0] ((?,?-?-?))";
            this.ctrlCalendar.Size = new System.Drawing.Size(312, 256);
            this.ctrlCalendar.TabIndex = 25;
            // 
            // frmBACnetCalendarEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(322, 319);
            this.Controls.Add(this.ctrlCalendar);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetCalendarEntry";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BACnetCalendarEntry";
            this.Load += new System.EventHandler(this.frmBACnetCalendarEntry_Load);
            this.ResumeLayout(false);

        }
		#endregion

		#region Eigene Methoden

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
		private void frmBACnetCalendarEntry_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton = this.bu_OK;
			this.CancelButton = this.bu_Cancel;
            
            // Errors from the control are logged, not shown, and the dialog still opens.
            try { ScanPropertyString(); }
            catch (Exception ex) { log.Error("frmBACnetCalendarEntry_Load", ex); }
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
            BuildPropertyString();
			// bu_OK carries DialogResult.Cancel, which WinForms applies before raising Click, so
			// this assignment is what makes the dialog report OK.
			this.DialogResult = DialogResult.OK;
		}

		private void pa_Seperator_001_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		#endregion

	}
}
