/*
 * Edits a list of extended parameters as a grid of type/value pairs and converts it to and from a
 * bracketed property string. On load, ScanPropertyString parses sProperty into rows of a DataTable
 * that is bound to a read-only DataGrid. Clicking a cell hosts an editor control inside that
 * column's TextBox, picked from the row's type code, and each editor's change event writes
 * straight back into the table row at the grid's current cell. OK runs BuildPropertyString, which
 * serialises the rows back into sProperty in table order.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using ExtendedComponents;

namespace SBACnet_Datatype
{
	public class frmEVPExtendedParamList : DatatypeBaseForm
	{
      private static readonly log4net.ILog log = log4net.LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Result of the last hit test from dataGrid_MouseUp; its Row and Column pick which table
		/// cell gets an editor.
		/// </summary>
		private DataGrid.HitTestInfo hitTestGrid;

		/// <summary>
		/// Type choices as display name plus numeric code; the code is what goes between brackets
		/// in the property string. The single entry with code -1 marks a reference, which is
		/// written without a bracket prefix.
		/// </summary>
		private static ObjectPropertyType[] extTypes = new ObjectPropertyType[]
		                                               {
		                                               	new ObjectPropertyType("null", 0), new ObjectPropertyType("real", 4),
		                                               	new ObjectPropertyType("integer", 2), new ObjectPropertyType("boolean", 1),
		                                               	new ObjectPropertyType("double", 5), new ObjectPropertyType("octet", 6),
		                                               	new ObjectPropertyType("bitstring", 8), new ObjectPropertyType("enum", 9),
		                                               	new ObjectPropertyType("reference", -1)
		                                               };

		/// <summary>
		/// The names "myDs" and "myDT" must stay in step with the table style's MappingName, the
		/// grid's DataMember and every Tables["myDT"] lookup below.
		/// </summary>
		private DataSet dsData = new DataSet("myDs");
		private DataTable dtData = new DataTable("myDT");
		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridStyle;
		private System.Windows.Forms.DataGridTextBoxColumn dataType;
		private System.Windows.Forms.DataGridTextBoxColumn dataValue;
		private System.Windows.Forms.ComboBox cbbType;
		private System.Windows.Forms.ComboBox cbbValue;
		private ExtendedComponents.ExtNumericUpDown nudUnsValue;
		private ExtendedComponents.ExtNumericUpDown nudFloatValue;
		private System.Windows.Forms.TextBox tbTextValue;
		private System.Windows.Forms.Button buValue;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Del;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.ImageList ilButtonPics;
		private System.ComponentModel.IContainer components;

		public frmEVPExtendedParamList()
		{
			InitializeComponent();

			ToFlatStyle(Controls);

			// The cell editors are built here rather than by the designer. Each one is hosted
			// inside a grid column's TextBox on demand and reports its edits through the handlers
			// wired up here.
			dataGridStyle = new DataGridTableStyle();
			dataType = new DataGridTextBoxColumn();
			dataValue = new DataGridTextBoxColumn();
			cbbType = new ComboBox();
			cbbType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbbType.SelectedIndexChanged += new System.EventHandler(cbbSelectedIndexChanged);
			cbbValue = new ComboBox();
			cbbValue.DropDownStyle = ComboBoxStyle.DropDownList;
			cbbValue.SelectedIndexChanged += new System.EventHandler(cbbSelectedIndexChanged);
			nudUnsValue = new ExtNumericUpDown();
			// The four-int decimal constructor takes low, mid, high and flags, so this maximum is
			// int.MaxValue.
			nudUnsValue.Maximum = new decimal(new int[] {int.MaxValue, 0, 0, 0});
			nudUnsValue.TextChanged += new System.EventHandler(nudValueChanged);
			nudFloatValue = new ExtNumericUpDown();
			nudFloatValue.DecimalPlaces = 4;
			nudFloatValue.Maximum = new decimal(new int[] {4194302, 0, 0, 0});
			// The real editor's range is symmetric, so negative values can be shown.
			nudFloatValue.Minimum = new decimal(new int[] {4194302, 0, 0, System.Int32.MinValue});
			// Setting Value programmatically also fires TextChanged, so loading a cell into this
			// editor writes the value back into the current cell.
			nudFloatValue.TextChanged += new System.EventHandler(nudValueChanged);
			tbTextValue = new TextBox();
			tbTextValue.TextChanged += new System.EventHandler(tbTextChanged);
			buValue = new Button();
			buValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
			                                       System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			buValue.Name = "buValue";
			buValue.Size = new System.Drawing.Size(24, 20);
			buValue.Text = "...";
			buValue.BackColor = System.Drawing.SystemColors.Control;
			buValue.Click += new System.EventHandler(bu_Value_Click);
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(typeof (frmEVPExtendedParamList));
			this.bu_Cancel = new System.Windows.Forms.Button();
			this.bu_OK = new System.Windows.Forms.Button();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.bu_Del = new System.Windows.Forms.Button();
			this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
			this.bu_Add = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize) (this.dataGrid)).BeginInit();
			this.SuspendLayout();
			//
			// bu_Cancel
			//
			this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_Cancel.Location = new System.Drawing.Point(376, 264);
			this.bu_Cancel.Name = "bu_Cancel";
			this.bu_Cancel.TabIndex = 1;
			this.bu_Cancel.Text = "Cancel";
			//
			// bu_OK
			//
			this.bu_OK.Location = new System.Drawing.Point(296, 264);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.TabIndex = 0;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			//
			// pa_Seperator_001
			//
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(8, 248);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(448, 4);
			this.pa_Seperator_001.TabIndex = 24;
			//
			// dataGrid
			//
			this.dataGrid.AllowSorting = false;
			this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGrid.CaptionText = "Parameters";
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.Size = new System.Drawing.Size(466, 192);
			this.dataGrid.TabIndex = 2;
			this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
			//
			// bu_Del
			//
			this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bu_Del.ImageIndex = 2;
			this.bu_Del.ImageList = this.ilButtonPics;
			this.bu_Del.Location = new System.Drawing.Point(112, 208);
			this.bu_Del.Name = "bu_Del";
			this.bu_Del.Size = new System.Drawing.Size(88, 25);
			this.bu_Del.TabIndex = 42;
			this.bu_Del.Text = "Delete";
			this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
			//
			// ilButtonPics
			//
			this.ilButtonPics.ImageSize = new System.Drawing.Size(15, 15);
			this.ilButtonPics.ImageStream =
				((System.Windows.Forms.ImageListStreamer) (resources.GetObject("ilButtonPics.ImageStream")));
			this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
			//
			// bu_Add
			//
			this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bu_Add.ImageIndex = 0;
			this.bu_Add.ImageList = this.ilButtonPics;
			this.bu_Add.Location = new System.Drawing.Point(8, 208);
			this.bu_Add.Name = "bu_Add";
			this.bu_Add.Size = new System.Drawing.Size(89, 25);
			this.bu_Add.TabIndex = 41;
			this.bu_Add.Text = "Add";
			this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
			//
			// frmEVPExtendedParamList
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bu_Cancel;
			this.ClientSize = new System.Drawing.Size(466, 303);
			this.Controls.Add(this.bu_Add);
			this.Controls.Add(this.bu_Cancel);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.pa_Seperator_001);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.bu_Del);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEVPExtendedParamList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List of Extended Parameters";
			this.Load += new System.EventHandler(this.frmEVPExtendedParamList_Load);
			((System.ComponentModel.ISupportInitialize) (this.dataGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private void frmEVPExtendedParamList_Load(object sender, System.EventArgs e)
		{
			// The combo items must exist before any cell is clicked, and BuildGrid must run before
			// ScanPropertyString: AddRow returns null while dsData holds no table, so parsed rows
			// would be lost.
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;
			foreach (ObjectPropertyType type in extTypes)
			{
				cbbType.Items.Add(type);
			}
			cbbValue.Items.Add("F");
			cbbValue.Items.Add("T");
			BuildGrid();
			try
			{
				ScanPropertyString();
			}
			catch (Exception ex)
			{
				log.Error("frmEVPExtendedParamList_Load", ex);
			}
		}

		protected override bool ScanPropertyString()
		{
			// Null, empty and "---" all mean an empty list; sProperty is normalised to "" and the
			// grid stays empty. The check is repeated after the outer brackets are stripped.
			if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
			{
				sProperty = "";
				return true;
			}
			sProperty = DeleteOuterBrackets(sProperty);
			if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
			{
				sProperty = "";
				return true;
			}
			string[] sSeq = ScanSequence(sProperty);
			if (sSeq != null)
			{
				foreach (string sParam in sSeq)
				{
					// handle references
					if (sParam.IndexOf("[") == -1)
					{
						for (int i = 0; i < extTypes.Length; i++)
						{
							if (extTypes[i].type == -1) // reference
							{
								AddRow(extTypes[i], sParam);
							}
						}
						//handle types
					}
					else
					{
						string sB = DeleteUnusedBrackets(sParam);
						if (sB != null)
						{
							// The '[' is only looked for at position 0, and two characters after
							// it are taken as the type, so a one-digit code keeps its ']'.
							// Example: "[4] 1.5" gives "4]", trimmed to "4", and the value " 1.5",
							// trimmed to "1.5".
							string sType = sB.Substring(sB.IndexOf("[", 0, 1) + 1, 2);
							string sValue = sB.Substring(sB.IndexOf("]", 0) + 1);
							sType = sType.TrimEnd(']');
							sValue = sValue.Trim();

							int iType = 0;
							// Falls back to the "null" entry when the code or name matches no
							// type.
							ObjectPropertyType opType = extTypes[0];
							if (IsNumeric(sType))
							{
								iType = int.Parse(sType);
								for (int i = 0; i < extTypes.Length; i++)
								{
									if (extTypes[i].type == iType)
									{
										opType = extTypes[i];
										break;
									}
								}
							}
							else
							{
								for (int i = 0; i < cbbType.Items.Count; i++)
								{
									if (extTypes[i].name == sType)
									{
										opType = extTypes[i];
										break;
									}
								}
							}
							// Real and double values are stored in the grid with decimalSep in
							// place of '.', and BuildPropertyString swaps it back.
							if (opType.type == 4 || opType.type == 5)
								sValue = sValue.Replace(".", decimalSep);
							AddRow(opType, sValue);
						}
					}
				}
			}
			return true;
		}

		protected override bool BuildPropertyString()
		{
			// With a null sProperty nothing is built and false is returned; bu_OK_Click still
			// closes with OK.
			if (sProperty == null)
				return false;
			sProperty = "(";
			foreach (DataRow row in dtData.Rows)
			{
				int vType = 0;
				ObjectPropertyType opType = (ObjectPropertyType) row[0];
				if (opType != null)
					vType = opType.type;
				// Reference rows contribute their text unwrapped, or "()" when the value is not a
				// string.
				if (vType == -1)
				{
					object vValue = row[1];
					if (vValue != null && vValue is string)
						sProperty += (string) vValue;
					else
						sProperty += "()";
					sProperty += ",";
					continue;
				}
				// Other rows become "([code] value)". Example: a real row "1,5", when decimalSep
				// is ",", gives "([4] 1.5)". A non-string value is written as 0.
				sProperty += "([";
				sProperty += Convert.ToString(vType);
				sProperty += "] ";
				object oValue = row[1];
				if (oValue != null && oValue is string)
				{
					string value = (string) oValue;
					if (vType == 4 || vType == 5)
						value = value.Replace(decimalSep, ".");
					sProperty += value;
				}
				else
				{
					sProperty += "0";
				}
				sProperty += "),";
			}
			// Drops the trailing comma before closing the list. So real 1.5 plus reference "(x)"
			// gives "(([4] 1.5),(x))", and an empty table gives "()".
			if (sProperty != "" && sProperty[sProperty.Length - 1] == ',')
				sProperty = sProperty.Remove(sProperty.Length - 1, 1);
			sProperty += ")";
			return true;
		}

		protected void BuildGrid()
		{
			// Use programmatic styles, not the designer's datagrid designer as the datagrid behavior is different.
			dataGridStyle.PreferredRowHeight = 24;
			dataGridStyle.MappingName = "myDT";
			dataGrid.TableStyles.Add(dataGridStyle);

			dataType.HeaderText = "Type";
			dataType.MappingName = "type";
			dataType.Width = 140;
			dataGridStyle.GridColumnStyles.Add(dataType);

			dataValue.HeaderText = "Value";
			dataValue.MappingName = "value";
			dataValue.Width = 280;
			dataGridStyle.GridColumnStyles.Add(dataValue);

			dsData.Tables.Add(dtData);
			// The "type" column holds ObjectPropertyType objects, not strings. The grid shows
			// their ToString text, and the code casts row[0] back to ObjectPropertyType.
			DataColumn newColumn = new DataColumn("type", Type.GetType("System.Object"));
			dtData.Columns.Add(newColumn);
			newColumn = new DataColumn("value", Type.GetType("System.String"));
			dtData.Columns.Add(newColumn);

			dataGrid.DataMember = "myDT";
			dataGrid.DataSource = dsData;
		}

		private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			hitTestGrid = dataGrid.HitTest(e.X, e.Y);
			if (hitTestGrid != null)
			{
				// Clicks on headers, captions or empty space report -1 and are ignored.
				if (hitTestGrid.Column == -1 || hitTestGrid.Row == -1)
					return;
				switch (hitTestGrid.Column)
				{
					case 0:
						// Clearing first removes the editor hosted by an earlier click, so only
						// one editor sits in the column's TextBox.
						dataType.TextBox.Controls.Clear();
						dataType.TextBox.Controls.Add(cbbType);
						for (int i = 0; i < cbbType.Items.Count; i++)
						{
							// Selects the combo item whose text matches the cell. The selection
							// handler then writes the type back and normalises the value, but only
							// if the index actually changes.
							if (cbbType.Items[i].ToString() == dataGrid[hitTestGrid.Row, hitTestGrid.Column].ToString())
							{
								cbbType.SelectedIndex = i;
								break;
							}
						}
						break;
					case 1:
						dataValue.TextBox.Controls.Clear();
						// The editor is chosen from the row's type object in column 0 of the
						// table. Type 0 ("null") gets no editor.
						ObjectPropertyType opType = (ObjectPropertyType) dsData.Tables["myDT"].Rows[
							hitTestGrid.Row][hitTestGrid.Column - 1];
						string sVal = dataGrid[hitTestGrid.Row, hitTestGrid.Column].ToString();
						switch (opType.type)
						{
							case 0:
								break;
							case 4: //real
							case 5: //double
								try
								{
									// A value that does not parse, or lies outside ±4194302, makes
									// the editor show 0 instead.
									decimal nV = Convert.ToDecimal(sVal);
									nudFloatValue.Value = nV;
								}
								catch (FormatException fex)
								{
									nudFloatValue.Value = 0;
									log.Error("dataGrid_MouseUp", fex);
								}
								catch (ArgumentOutOfRangeException aex)
								{
									nudFloatValue.Value = 0;
									log.Error("dataGrid_MouseUp", aex);
								}
								dataValue.TextBox.Controls.Add(nudFloatValue);
								break;
							case 2: // unsigned
							case 9: // enumerated
								int nU;
								// Negative, non-numeric or out-of-range text loads as 0 into the
								// editor.
								nudUnsValue.Value = (IsNumeric(sVal) && int.TryParse(sVal, out nU) && nU >= 0 ? nU : 0);
								dataValue.TextBox.Controls.Add(nudUnsValue);
								break;
							case 1: // boolean
								// Anything other than "T" is shown as "F".
								cbbValue.SelectedIndex = sVal == "T" ? 1 : 0;
								dataValue.TextBox.Controls.Add(cbbValue);
								break;
							case 8: //bit
							case 6: //octet
								tbTextValue.Text = sVal;
								dataValue.TextBox.Controls.Add(tbTextValue);
								break;
							case -1: //reference
								dataValue.TextBox.Controls.Add(buValue);
								break;
						}
						break;
				}
			}
		}

		private DataRow AddRow()
		{
			// Returns null without adding anything until BuildGrid has added the table to dsData.
			if (dsData == null || dsData.Tables.Count < 1)
				return null;
			Cursor curCursor = Cursor;
			Cursor = Cursors.WaitCursor;
			dtData.BeginLoadData();
			DataRow row = dtData.NewRow();
			// A new row defaults to the "null" type with the value "0".
			row["type"] = extTypes[0];
			row["value"] = "0";
			dtData.Rows.Add(row);
			dtData.EndLoadData();
			Cursor = curCursor;
			return row;
		}

		private DataRow AddRow(ObjectPropertyType type, string val)
		{
			if (dsData == null || dsData.Tables.Count < 1)
				return null;
			Cursor curCursor = Cursor;
			Cursor = Cursors.WaitCursor;
			dtData.BeginLoadData();
			DataRow row = dtData.NewRow();
			row["type"] = type;
			row["value"] = val;
			dtData.Rows.Add(row);
			dtData.EndLoadData();
			Cursor = curCursor;
			return row;
		}

		private void cbbSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Shared by the type and boolean combos. The type combo stores its ObjectPropertyType
			// object in the current cell, and the boolean combo stores "F" or "T".
			ComboBox cbb = null;
			if (sender.GetType() == typeof (ComboBox))
				cbb = (ComboBox) sender;
			if (cbb != null)
			{
				dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] =
					cbb.SelectedItem;
			}
			// After a type change, the value in the next column is coerced to fit the new type.
			// For example, "1" becomes "T" for boolean, any text without '(' becomes "()" for a
			// reference, and type null resets the value to "0".
			if (cbb == cbbType)
			{
				ObjectPropertyType opType = (ObjectPropertyType) cbbType.SelectedItem;
				string sVal = (string) dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][
					dataGrid.CurrentCell.ColumnNumber + 1];
				switch (opType.type)
				{
					case 0:	// null
						sVal = "0";
						break;
					case 4: //real
					case 5: //double
						try
						{
							// The parse only tests whether the text is numeric; on failure the
							// value becomes zero with four decimals.
							decimal nVal = Convert.ToDecimal(sVal);
						}
						catch (FormatException fex)
						{
							sVal = "0" + decimalSep + "0000";
							log.Error("cbbSelectedIndexChanged", fex);
						}
						break;
					case 2: // unsigned
					case 9: // enumerated
						if (!IsNumeric(sVal))
						{
							sVal = "0";
						}
						break;
					case 1: // boolean
						if (sVal == "1" || sVal == "T")
						{
							sVal = "T";
						}
						else
						{
							sVal = "F";
						}
						break;
					case 8: //bit
					case 6: //octet
						break;
					case -1: //reference
						if (sVal.IndexOf("(") == -1)
							sVal = "()";
						break;
				}
				dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber + 1] = sVal;
			}
		}

		private void nudValueChanged(object sender, System.EventArgs e)
		{
			if (sender is NumericUpDown)
			{
				NumericUpDown nud = (NumericUpDown) sender;
				// Stores the decimal as text, so the value column keeps holding strings, as
				// BuildPropertyString expects.
				dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] = nud.Value.ToString();
			}
		}

		private void tbTextChanged(object sender, System.EventArgs e)
		{
			if (sender is TextBox)
			{
				TextBox tb = (TextBox) sender;
				dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] = tb.Text;
			}
		}

		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			AddRow();
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			// CurrentRowIndex is -1 when the grid has no current row, so nothing is deleted.
			if (dsData != null && dsData.Tables.Count > 0 && dataGrid.CurrentRowIndex >= 0)
				dsData.Tables["myDT"].Rows[dataGrid.CurrentRowIndex].Delete();
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// Serialises the rows into sProperty before the dialog result closes the form.
			BuildPropertyString();
			DialogResult = DialogResult.OK;
		}

		private void bu_Value_Click(object sender, System.EventArgs e)
		{
			frmBACnetDevObjPropReference refValue = new frmBACnetDevObjPropReference();
			// The reference dialog starts from the current cell's text, or from an empty string
			// when the cell is not a string. Its result replaces the cell only when the dialog
			// returns OK.
			object val = dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber];
			if (val is string)
			{
				refValue.SetPropertyString((string) val);
			}
			else
			{
				refValue.SetPropertyString("");
			}
			if (refValue.ShowDialog(this) == DialogResult.OK)
			{
				dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] =
					refValue.GetPropertyString();
			}
		}
	}
}
