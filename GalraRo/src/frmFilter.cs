/*
 * Shows a dialog with one checkbox per object type of the project, except the client type, and
 * writes the checked types into the project's filter when OK is pressed. The load handler builds
 * the checkboxes and positions them in three columns. They replace the three designer checkboxes,
 * which only serve as size and position templates. All and None set every box at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using log4net;

namespace GalraRo
{
	public class frmFilter : CallHelpForm
	{
		static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btAll;
		private System.Windows.Forms.Button btNone;
		private System.Windows.Forms.CheckBox cbOne;
		private System.Windows.Forms.CheckBox cbTwo;
		private System.Windows.Forms.CheckBox cbThree;
		/// <summary>
		/// True only after OK was pressed and the filter ended up with fewer types than there are
		/// checkboxes, that is, when some type was left out.
		/// </summary>
		public bool Filter { get{ return isFilter; }}
		private System.ComponentModel.Container components = null;
		public PCD3Config pcd3Config = null;			// the main PCD3Config object of our project
		private ArrayList cbList = new ArrayList();
		private bool isFilter = false;
		
		public frmFilter(PCD3Config cfg)
		{
			InitializeComponent();

			pcd3Config = cfg;
			sHelpKey = Strings.PcdStrings.HELPKEY_FILTER;
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.cbOne = new System.Windows.Forms.CheckBox();
			this.cbTwo = new System.Windows.Forms.CheckBox();
			this.cbThree = new System.Windows.Forms.CheckBox();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btNone = new System.Windows.Forms.Button();
			this.btAll = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(16, 48);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(528, 4);
			this.pa_Seperator_001.TabIndex = 5;
			// 
			// bu_Cancel
			// 
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(464, 72);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 1;
			this.bu_Cancel.Text = "Cancel";
			// 
			// bu_OK
			// 
			this.bu_OK.Location = new System.Drawing.Point(384, 72);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 0;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// cbOne
			// 
			this.cbOne.Location = new System.Drawing.Point(16, 16);
			this.cbOne.Name = "cbOne";
			this.cbOne.Size = new System.Drawing.Size(184, 24);
			this.cbOne.TabIndex = 2;
			this.cbOne.Text = "cbOne";
			// 
			// cbTwo
			// 
			this.cbTwo.Location = new System.Drawing.Point(200, 16);
			this.cbTwo.Name = "cbTwo";
			this.cbTwo.Size = new System.Drawing.Size(184, 24);
			this.cbTwo.TabIndex = 6;
			this.cbTwo.Text = "cbTwo";
			// 
			// cbThree
			// 
			this.cbThree.Location = new System.Drawing.Point(384, 16);
			this.cbThree.Name = "cbThree";
			this.cbThree.Size = new System.Drawing.Size(184, 24);
			this.cbThree.TabIndex = 7;
			this.cbThree.Text = "cbThree";
			// 
			// pnlButtons
			// 
			this.pnlButtons.BackColor = System.Drawing.SystemColors.Control;
			this.pnlButtons.Controls.Add(this.btNone);
			this.pnlButtons.Controls.Add(this.btAll);
			this.pnlButtons.Controls.Add(this.bu_Cancel);
			this.pnlButtons.Controls.Add(this.bu_OK);
			this.pnlButtons.Controls.Add(this.pa_Seperator_001);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 55);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(554, 104);
			this.pnlButtons.TabIndex = 9;
			// 
			// btNone
			// 
			this.btNone.Location = new System.Drawing.Point(96, 8);
			this.btNone.Name = "btNone";
			this.btNone.TabIndex = 7;
			this.btNone.Text = "None";
			this.btNone.Click += new System.EventHandler(this.btNone_Click);
			// 
			// btAll
			// 
			this.btAll.Location = new System.Drawing.Point(16, 8);
			this.btAll.Name = "btAll";
			this.btAll.TabIndex = 6;
			this.btAll.Text = "All";
			this.btAll.Click += new System.EventHandler(this.btAll_Click);
			// 
			// frmFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(554, 159);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.cbThree);
			this.Controls.Add(this.cbTwo);
			this.Controls.Add(this.cbOne);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Filter Settings";
			this.Load += new System.EventHandler(this.frmFilter_Load);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

// Event handling
		private void frmFilter_Load(object sender, EventArgs e)
		{
			if(pcd3Config == null) return;
			
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			CheckBox cb;
			
			// create dynamic checkboxes
			foreach(PCD3Object o in pcd3Config.DefObjList) {
				if(o.sType != pcd3Config.sClientObjType)  {
					cb = new CheckBox();
					cb.Text = o.sType;
					// Tag holds the short name, which is the value that OK passes to FilterAdd.
					cb.Tag = o.sShortcut;
					cb.Size = cbOne.Size;
					cb.Checked = pcd3Config.FilterContains(o.sShortcut);
					cbList.Add(cb);
				}
			}
			
			// display dynamic checkboxes
			int iCnt = cbList.Count;
			// Boxes fill each column top to bottom. Seven boxes give three rows, and the form
			// grows by two checkbox heights.
			int iRows = (int)Math.Ceiling(iCnt/3.0);
			Size size = Size;
			size.Height = size.Height+((iRows-1)*cbOne.Size.Height);
			Size = size;
			int[] X = new int[]{cbOne.Bounds.X, cbTwo.Bounds.X, cbThree.Bounds.X};
			int Y = cbOne.Bounds.Y;
			int iRow = 0;
			int iCol = 0;
			
			cbOne.Hide();
			cbTwo.Hide();
			cbThree.Hide();
			
			foreach(object o in cbList) {
				cb = (CheckBox)o;
				if(iRow == iRows) {
					iRow = 0;
					iCol++;
				}
				if(iCol > 2) return;

				Rectangle r = cb.Bounds;
				r.X = X[iCol];
				// With the designer values Y = 16 and height 24, rows are placed at 0, 28, 56 and
				// so on.
				r.Y = iRow*(Y+(cb.Height/2));
				cb.Bounds = r;
				this.Controls.Add(cb);
				iRow++;
			}
			
			SystemTools.ToFlatStyle(this.Controls);
		}

		private void btAll_Click(object sender, System.EventArgs e)
		{
			foreach(CheckBox cb in cbList) {
				cb.Checked = true;
			}
		}

		private void btNone_Click(object sender, System.EventArgs e)
		{
			foreach(CheckBox cb in cbList) {
				cb.Checked = false;
			}
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// The filter is cleared first, so types that are now unchecked drop out of it.
			pcd3Config.FilterNone();
			
			foreach(CheckBox cb in cbList) {
				if(cb.Checked) {
					pcd3Config.FilterAdd(cb.Tag);
				}
			}
			if(cbList.Count > pcd3Config.FilterCount())
				isFilter = true;
			// Setting DialogResult closes the modal dialog with OK.
			DialogResult = DialogResult.OK;
		}
		
	}
}
