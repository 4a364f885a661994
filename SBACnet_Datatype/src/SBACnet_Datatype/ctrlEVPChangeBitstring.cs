/*
 * Edits a bitmask plus a list of bitstrings. Each one is shown as a DataGrid row with one byte
 * column per bit, holding 0 or 1. Setting BitCount rebuilds both tables and their column styles. A
 * click on a cell puts a checkbox into that column's edit box, and toggling it writes 1 or 0 into
 * the current cell, appending a row first when the cell is on the grid's new-row line.
 * ScanPropertyString fills the mask table and the value table from the property string, and
 * BuildPropertyString writes them back in the same shape, using only the first mask row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

namespace SBACnet_Datatype
{
	public class ctrlEVPChangeBitstring : DataTypeBaseCtrl
	{
		private System.Windows.Forms.DataGrid dataGrid;
		/// <summary>
		/// Column style tied by its mapping name to the table named "myDT"; BuildGrid replaces its
		/// columns.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle dataGridStyle = new DataGridTableStyle();
		private DataGridTableStyle maskGridStyle = new DataGridTableStyle();
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DataSet dsData = new DataSet("myDs");
		private DataTable dtData = new DataTable("myDT");
		private DataSet dsMask = new DataSet("maskDs");
		private DataTable dtMask = new DataTable("maskDT");
		private uint nBitCount = 0;
		/// <summary>
		/// True when the last BitCount assignment changed the count; BuildGrid rebuilds only when
		/// it is set.
		/// </summary>
		private bool clearData = false;
		/// <summary>
		/// Last hit test, shared by the mouse handlers of both grids.
		/// </summary>
		private DataGrid.HitTestInfo hitTestGrid = null;
		private DataGridTextBoxColumn[] dataGridBits = null;
		private DataGridTextBoxColumn[] maskGridBits = null;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.ImageList ilButtonPics;
		private System.Windows.Forms.Button bu_Del;
		private System.Windows.Forms.DataGrid gridMask;
		/// <summary>
		/// One checkbox per grid, moved into the edit box of whichever column was clicked last.
		/// </summary>
		private CheckBox cbControl = new CheckBox();
		private CheckBox cbControlMask = new CheckBox();

		#region Properties
		public UInt32 BitCount
		{
			get { return nBitCount; }
			set
			{
				// The flag is computed before nBitCount is overwritten, so assigning the same
				// count leaves the grid and its rows as they are.
				clearData = nBitCount != value;
				nBitCount = value;
				BuildGrid();
			}
		}
		#endregion

		public ctrlEVPChangeBitstring()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			cbControl.CheckedChanged += new EventHandler(cbControlChanged);
			cbControlMask.CheckedChanged += new EventHandler(cbControlMaskChanged);


			dataGridStyle.PreferredRowHeight = 24;
			dataGridStyle.MappingName = "myDT";

			dataGrid.TableStyles.Add(dataGridStyle);

			maskGridStyle.PreferredRowHeight = 24;
			maskGridStyle.MappingName = "maskDT";

			gridMask.TableStyles.Add(maskGridStyle);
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlEVPChangeBitstring));
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.bu_Add = new System.Windows.Forms.Button();
			this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
			this.bu_Del = new System.Windows.Forms.Button();
			this.gridMask = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMask)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowSorting = false;
			this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGrid.CaptionText = "Bitstring Values";
			this.dataGrid.ColumnHeadersVisible = false;
			this.dataGrid.DataMember = "";
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(7, 78);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.Size = new System.Drawing.Size(240, 192);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
			// 
			// bu_Add
			// 
			this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bu_Add.ImageIndex = 0;
			this.bu_Add.ImageList = this.ilButtonPics;
			this.bu_Add.Location = new System.Drawing.Point(6, 276);
			this.bu_Add.Name = "bu_Add";
			this.bu_Add.Size = new System.Drawing.Size(89, 25);
			this.bu_Add.TabIndex = 39;
			this.bu_Add.Text = "Add";
			this.bu_Add.Click += new System.EventHandler(this.buAdd_Click);
			// 
			// ilButtonPics
			// 
			this.ilButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPics.ImageStream")));
			this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
			this.ilButtonPics.Images.SetKeyName(0, "");
			this.ilButtonPics.Images.SetKeyName(1, "");
			this.ilButtonPics.Images.SetKeyName(2, "");
			this.ilButtonPics.Images.SetKeyName(3, "");
			this.ilButtonPics.Images.SetKeyName(4, "");
			this.ilButtonPics.Images.SetKeyName(5, "");
			this.ilButtonPics.Images.SetKeyName(6, "");
			this.ilButtonPics.Images.SetKeyName(7, "");
			this.ilButtonPics.Images.SetKeyName(8, "");
			// 
			// bu_Del
			// 
			this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bu_Del.ImageIndex = 2;
			this.bu_Del.ImageList = this.ilButtonPics;
			this.bu_Del.Location = new System.Drawing.Point(101, 276);
			this.bu_Del.Name = "bu_Del";
			this.bu_Del.Size = new System.Drawing.Size(88, 25);
			this.bu_Del.TabIndex = 40;
			this.bu_Del.Text = "Delete";
			this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
			// 
			// gridMask
			// 
			this.gridMask.AllowSorting = false;
			this.gridMask.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridMask.CaptionText = "Bitmask";
			this.gridMask.ColumnHeadersVisible = false;
			this.gridMask.DataMember = "";
			this.gridMask.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridMask.Location = new System.Drawing.Point(7, 3);
			this.gridMask.Name = "gridMask";
			this.gridMask.ReadOnly = true;
			this.gridMask.Size = new System.Drawing.Size(240, 69);
			this.gridMask.TabIndex = 41;
			this.gridMask.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridMask_MouseUp);
			// 
			// ctrlEVPChangeBitstring
			// 
			this.Controls.Add(this.gridMask);
			this.Controls.Add(this.bu_Del);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.bu_Add);
			this.Name = "ctrlEVPChangeBitstring";
			this.Size = new System.Drawing.Size(480, 311);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMask)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		protected void BuildGrid()
		{
			if(clearData)
			{
				// Set Width of Grid
				Size newSize = dataGrid.Size;
				// One 40-pixel column per bit plus one more, so 8 bits gives 360. The width is
				// then capped at the control's width minus 5 and raised to at least 160. Only the
				// value grid is resized.
				newSize.Width = (int)((nBitCount + 1) * 40);
				if (newSize.Width > this.Size.Width)
				{
					newSize.Width = this.Size.Width - 5;
				}
				else if(newSize.Width < 160)
				{
					newSize.Width = 160;
				}
				dataGrid.Size = newSize;

				// Create DataGrid lists
				dataGridBits = new DataGridTextBoxColumn[nBitCount];
				maskGridBits = new DataGridTextBoxColumn[nBitCount];
				dataGridStyle.GridColumnStyles.Clear();
				maskGridStyle.GridColumnStyles.Clear();
				for(uint i=0; i < nBitCount; i++)
				{
					dataGridBits[i] = new System.Windows.Forms.DataGridTextBoxColumn();
					dataGridBits[i].HeaderText = "Bit " + Convert.ToString(i);
					// The mapping name matches the DataColumn names made below, which is what ties
					// each style column to its data column.
					dataGridBits[i].MappingName = "Bit_" + Convert.ToString(i);
					dataGridBits[i].Width = 40;
					dataGridStyle.GridColumnStyles.Add(dataGridBits[i]);

					maskGridBits[i] = new System.Windows.Forms.DataGridTextBoxColumn();
					maskGridBits[i].HeaderText = "Bit " + Convert.ToString(i);
					maskGridBits[i].MappingName = "Bit_" + Convert.ToString(i);
					maskGridBits[i].Width = 40;
					maskGridStyle.GridColumnStyles.Add(maskGridBits[i]);
				}

				// Create Data Tables
				dsData.Tables.Clear();
				dtData.Rows.Clear();
				dtData.Columns.Clear();
				// Add data table to dataset
				dsData.Tables.Add(dtData);

				// Add columns to dt
				for(uint i=0; i<nBitCount; i++)
				{
					DataColumn newCol = new DataColumn("Bit_" +
						Convert.ToString(i), System.Type.GetType("System.Byte"));
					dtData.Columns.Add(newCol);
				}
				// The grid reaches the table through the dataset by name, which must match "myDT"
				// as used by the style.
				dataGrid.DataMember = "myDT";
				dataGrid.DataSource = dsData;

				// Create Mask Tables
				dsMask.Tables.Clear();
				dtMask.Rows.Clear();
				dtMask.Columns.Clear();
				// Add data table to dataset
				dsMask.Tables.Add(dtMask);

				// Add columns to dt
				for(uint i=0; i<nBitCount; i++)
				{
					DataColumn newCol = new DataColumn("Bit_" +
						Convert.ToString(i), System.Type.GetType("System.Byte"));
					dtMask.Columns.Add(newCol);
				}
				gridMask.DataMember = "maskDT";
				gridMask.DataSource = dsMask;
			}

		}

		private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			hitTestGrid = dataGrid.HitTest(e.X, e.Y);
			if(hitTestGrid != null)
			{
				// Clicks on headers, the caption or empty space give -1 for the row or column and
				// are ignored.
				if(hitTestGrid.Column == -1 || hitTestGrid.Row == -1)
					return;

				dataGridBits[hitTestGrid.Column].TextBox.Controls.Clear();
				dataGridBits[hitTestGrid.Column].TextBox.Controls.Add(cbControl);
				// The checkbox starts checked only when the current cell's text is exactly "1". If
				// this changes its state, cbControlChanged fires and writes that value into the
				// cell.
				cbControl.Checked = string.Compare(dataGrid[dataGrid.CurrentCell.RowNumber,
					dataGrid.CurrentCell.ColumnNumber].ToString(),"1") == 0;
			}
		}

		private void gridMask_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			hitTestGrid = gridMask.HitTest(e.X, e.Y);
			if(hitTestGrid != null)
			{
				if(hitTestGrid.Column == -1 || hitTestGrid.Row == -1)
					return;

				maskGridBits[hitTestGrid.Column].TextBox.Controls.Clear();
				maskGridBits[hitTestGrid.Column].TextBox.Controls.Add(cbControlMask);
				cbControlMask.Checked = string.Compare(gridMask[gridMask.CurrentCell.RowNumber,
					gridMask.CurrentCell.ColumnNumber].ToString(),"1") == 0;
			}
		}

		private void cbControlChanged(object sender, EventArgs e)
		{
			// Add missing row
			if(dsData.Tables["myDT"].Rows.Count == dataGrid.CurrentCell.RowNumber)
				AddRow();
			// The current cell's row and column index straight into the table, so grid columns
			// must stay in table order, as BuildGrid sets them.
			dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] =
				cbControl.Checked ? 1 : 0;
		}

		private void cbControlMaskChanged(object sender, EventArgs e)
		{
			// Add missing row
			if(dsMask.Tables["maskDT"].Rows.Count == gridMask.CurrentCell.RowNumber)
				AddRow(true);
			dsMask.Tables["maskDT"].Rows[gridMask.CurrentCell.RowNumber][gridMask.CurrentCell.ColumnNumber] =
				cbControlMask.Checked ? 1 : 0;
		}

		protected override bool ScanPropertyString()
		{
			if(string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" ||
				this.ParentForm == null)
			{
				sPropertyString = "";
				// With nothing to scan, the mask gets a row of all ones from BuildEmptyMask.
				ScanRow(BuildEmptyMask(),true);
				return true;
			}
			sPropertyString = DeleteOuterBrackets(sPropertyString);
			if(string.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" ||
				this.ParentForm == null)
			{
				sPropertyString = "";
				ScanRow(BuildEmptyMask(), true);
				return true;
			}
			string[] elems = ScanSequence(sPropertyString);
			// Expects two parts: the mask, then a bracketed list of value rows. Any other count
			// adds no rows.
			if(elems!=null && elems.Length == 2)
			{
				ScanRow(elems[0], true);
				string[] lines= ScanSequence(DeleteOuterBrackets(elems[1]));
				if(lines != null)
				{
					// Now each line for the datagrid
					foreach(string line in lines)
					{
						// Each scanned row is appended; existing value rows are not removed first.
						ScanRow(line, false);
					}
				}
			}
			return true;
		}

		private string BuildEmptyMask()
		{
			string sLine="";
			sLine += "(";
			// For example, BitCount 3 gives "(1,1,1)," and BitCount 0 gives "(),".
			for(int i=0; i<BitCount; i++)
			{
				sLine += "1";
				if(i != BitCount-1)
				{
					sLine += ",";
				}
			}
			sLine += "),";
			return sLine;
		}

		private void ScanRow(string sRow, bool bMask)
		{
			// A lone "t" or "T" counts as a set bit. Any value other than "1" after this
			// replacement counts as clear.
			string check = sRow.Replace("t","1").Replace("T","1");
			string[] boolValues = ScanSequence(DeleteUnusedBrackets(check));
			// Bits read from the text are capped at BitCount: extra values are dropped and missing
			// ones are padded below. For example, with 4 bits and "(1,0)", bits 0 and 1 come from
			// the text, and bits 2 and 3 become 1 for the mask or 0 for a value row.
			int maxCount = boolValues == null ? 0 : (int)nBitCount;
			if(boolValues != null && boolValues.Length <= nBitCount)
			{
				maxCount = boolValues.Length;
			}
			// A new row is always appended, even for the mask, so repeated scans add mask rows
			// while BuildPropertyString reads only row 0.
			DataRow row = AddRow(bMask);
			for(int i=0; i < maxCount; i++)
			{
				row[i] = (string.Compare(boolValues[i],"1")==0) ? 1 : 0;
			}
			for(int i=maxCount; i<nBitCount; i++)
			{
				if(bMask)
				{
					row[i] = 1;
				}
				else
				{
					row[i] = 0;
				}
			}
		}

		protected override bool BuildPropertyString()
		{
			// Traced with 3 bits, mask 1,1,0 and one value row 0,1,1, the result is
			// "(1,1,0),((0,1,1))". With no value rows, the list part is "()".
			sPropertyString = "(";
			// First the mask
			if(dtMask.Rows.Count > 0)
			{
				DataRow row = dtMask.Rows[0];
				for(int i=0; i<nBitCount; i++)
				{
					string sBit = Convert.ToString(row[i]);
					string format = "{0},";
					if(i==nBitCount-1)
					{
						format = "{0}";
					}
					sPropertyString += string.Format(format, sBit);
				}
			}
			sPropertyString += "),";
			// Now the datagrid values
			sPropertyString += "(";
			foreach(DataRow row in dtData.Rows)
			{
				sPropertyString += "(";
				for(int i=0; i<nBitCount; i++)
				{
					string sBit = Convert.ToString(row[i]);
					sPropertyString += sBit + ",";
				}
				// Drops the comma after the last bit of the row.
				if(sPropertyString != "" && sPropertyString[sPropertyString.Length-1] == ',')
					sPropertyString = sPropertyString.Remove(sPropertyString.Length-1,1);
				sPropertyString += "),";
			}
			// Drops the comma after the last row. With no rows the last character is "(", so
			// nothing is removed.
			if(sPropertyString != "" && sPropertyString[sPropertyString.Length-1] == ',')
				sPropertyString = sPropertyString.Remove(sPropertyString.Length-1,1);
			sPropertyString += ")";

			return true;
		}

		private DataRow AddRow()
		{
			return AddRow(false);
		}
		private DataRow AddRow(bool bMask)
		{
			DataSet ds = dsData;
			DataTable dt = dtData;
			if(bMask)
			{
				ds = dsMask;
				dt = dtMask;
			}
			// Before the first BuildGrid with a changed count, the datasets hold no table and null
			// is returned.
			if(ds == null || ds.Tables.Count < 1)
				return null;
			Cursor old = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			// Disable Tablechanges until all rows are added
			dt.BeginLoadData();
			DataRow dRow;
			dRow = dt.NewRow();
			// New rows start with every bit at 0; ScanRow and the checkbox handlers overwrite
			// them.
			for(int i=0; i<nBitCount; i++)
			{
				dRow[i] = 0;
			}
			dt.Rows.Add(dRow);
			// Add Rows in bigger Blocks. Enable DataChanges
			dt.EndLoadData();
			this.Cursor = old;
			return dRow;
		}

		private void buAdd_Click(object sender, System.EventArgs e)
		{
			AddRow();
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			// Acts only on the value table, deleting the row at the grid's current row index.
			if(dsData != null && dsData.Tables.Count > 0 && dataGrid.CurrentRowIndex >= 0)
				dsData.Tables["myDT"].Rows[dataGrid.CurrentRowIndex].Delete();
		}

		/// <summary>
		/// Logger named after this class.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
