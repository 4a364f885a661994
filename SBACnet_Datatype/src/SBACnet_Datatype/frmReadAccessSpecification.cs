/*
 * Runs a modal dialog that edits a read access specification: one object identifier (type and
 * instance number) plus a list of property references, each with an optional array index. On load,
 * BuildGrid binds a two-column DataTable to the grid, and ScanPropertyString then parses the
 * inherited sProperty string into the object combo, the instance box and the grid rows. A property
 * combo or an index spinner is placed over a grid cell on mouse-up, and their change handlers
 * write the chosen value back into the current cell. OK rebuilds sProperty from these controls,
 * for example "((X,5),((P),(Q,2)))".
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
	/// <summary>
	/// ReadAccessSpecification Form
	/// </summary>
	public class frmReadAccessSpecification : DatatypeBaseForm
	{
        /// <summary>
        /// The new modifier hides the logger inherited from the base form, so errors are logged
        /// under this type.
        /// </summary>
        new static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The data set holds dtData only after BuildGrid adds it, and both AddRow overloads check
        /// for that.
        /// </summary>
        DataSet dsData = new DataSet("myDs");
        DataTable dtData = new DataTable("myDT");
        private System.Windows.Forms.DataGrid.HitTestInfo hitTestGrid;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.DataGridTableStyle dataGridStyle;
        private System.Windows.Forms.DataGridTextBoxColumn dataType;
        private System.Windows.Forms.DataGridTextBoxColumn dataValue;
        /// <summary>
        /// Becomes true at the end of BuildGrid, so both selection handlers can tell
        /// constructor-time changes apart from later ones.
        /// </summary>
        private bool isGridDone;
        /// <summary>
        /// Hosted inside the property column's text box while that column is clicked; its items are
        /// refilled whenever the object type changes.
        /// </summary>
        private System.Windows.Forms.ComboBox cbbType;
        /// <summary>
        /// Hosted inside the index column's text box for array properties only; the value -1 stands
        /// for no index.
        /// </summary>
        private ExtendedComponents.ExtNumericUpDown nudUnsValue;
        /// <summary>
        /// Placeholder with type -1, kept at index 0 of cbbObject and used as the property of every
        /// newly added row.
        /// </summary>
        private ObjectPropertyType objEmpty;
        /// <summary>
        /// Last accepted object selection, used to restore the combo on Cancel and to decide
        /// whether to ask before changing type.
        /// </summary>
        private ObjectPropertyType objOld;
        private System.Windows.Forms.Panel pa_Seperator_001;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_OK;
        private ExtendedComponents.ExtNumericUpDown nudObjInst;
        private System.Windows.Forms.Label txtObject;
        private System.Windows.Forms.Label txtInstance;
        private System.Windows.Forms.ComboBox cbbObject;
        private System.Windows.Forms.Button bu_Add;
        private System.Windows.Forms.ImageList ilButtonPics;
        private System.Windows.Forms.Button bu_Del;
        private System.Windows.Forms.Panel panel1; 
        private System.ComponentModel.IContainer components;

        public frmReadAccessSpecification()
        {
            // Required for designer support.
            InitializeComponent();
            ToFlatStyle(Controls);

            isGridDone = false;

            // The grid editors are created here rather than in the designer, so they belong to no
            // form container until a click parents them to a grid text box.
            dataGridStyle = new System.Windows.Forms.DataGridTableStyle();
            dataType = new System.Windows.Forms.DataGridTextBoxColumn();
            dataValue = new System.Windows.Forms.DataGridTextBoxColumn();
            cbbType = new System.Windows.Forms.ComboBox();
            cbbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbbType.SelectedIndexChanged += new System.EventHandler(cbbSelectedIndexChanged);
            nudUnsValue = new ExtendedComponents.ExtNumericUpDown();
            nudUnsValue.Maximum = int.MaxValue;
            // A minimum of -1 lets the spinner express "no index", which BuildPropertyString
            // leaves out of the output.
            nudUnsValue.Minimum = -1;
            nudUnsValue.Value = -1;
            nudUnsValue.TextChanged += new System.EventHandler(nudValueChanged);

            objEmpty = new ObjectPropertyType("---", -1);
            cbbObject.Items.Add(objEmpty);
            foreach (ObjectPropertyType obj in BACnetObjects.objects)
			{
                cbbObject.Items.Add(obj);
			}
            // This fires cbbObject_SelectedIndexChanged while isGridDone is still false, which
            // only disables Add and leaves cbbType empty.
            cbbObject.SelectedIndex = 0;
            nudObjInst.Enabled = false;

            objOld = objEmpty;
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
            base.Dispose( disposing );
        }

		#region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReadAccessSpecification));
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.cbbObject = new System.Windows.Forms.ComboBox();
            this.nudObjInst = new ExtendedComponents.ExtNumericUpDown();
            this.txtObject = new System.Windows.Forms.Label();
            this.txtInstance = new System.Windows.Forms.Label();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.bu_Add = new System.Windows.Forms.Button();
            this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.bu_Del = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjInst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 328);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(368, 4);
            this.pa_Seperator_001.TabIndex = 19;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(296, 344);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 23;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(216, 344);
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
            this.nudObjInst.Maximum = 4194302;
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
            // dataGrid
            // 
            this.dataGrid.AllowSorting = false;
            this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGrid.CaptionText = "List of Property References";
            this.dataGrid.DataMember = "";
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size(360, 216);
            this.dataGrid.TabIndex = 2;
            this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.ilButtonPics;
            this.bu_Add.Location = new System.Drawing.Point(8, 296);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Size = new System.Drawing.Size(89, 25);
            this.bu_Add.TabIndex = 43;
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            // 
            // ilButtonPics
            // 
            this.ilButtonPics.ImageSize = new System.Drawing.Size(15, 15);
            this.ilButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPics.ImageStream")));
            this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // bu_Del
            // 
            this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Del.ImageIndex = 2;
            this.bu_Del.ImageList = this.ilButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(112, 296);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 44;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGrid);
            this.panel1.Location = new System.Drawing.Point(16, 72);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 216);
            this.panel1.TabIndex = 45;
            // 
            // frmReadAccessSpecification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(386, 375);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bu_Del);
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.txtObject);
            this.Controls.Add(this.nudObjInst);
            this.Controls.Add(this.cbbObject);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Add);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReadAccessSpecification";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ReadAccessSpecification";
            this.Load += new System.EventHandler(this.frmReadAccessSpecification_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudObjInst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Own code
        protected override bool ScanPropertyString()
        {
            // Expects "(objectId,(ref,ref,...))" with any number of extra enclosing brackets; an
            // empty string or "---" counts as valid and is normalised to "".
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {// "" | "---"
                sProperty = "";
                return true;
            }

            // Remove unused brackets ----------
            // (x,..)
            // ((x,..))
            // (((x,..)))
            sProperty = DeleteUnusedBrackets(sProperty);
            if (string.IsNullOrEmpty(sProperty) || sProperty == "---")
            {
                sProperty = "";
                return true;
            }

            string[] seqSep = ScanSequence(sProperty);
            // Anything other than exactly the object part and the list part is rejected with a
            // warning, leaving the controls unchanged.
            if (seqSep.Length != 2)
            {// separator "," between ObjectIdentifier and Sequence Of PropertyReference no found
                MessageBox.Show(this, DtStrings.ERR_PARSE_READ_ACC_SPEC, DtStrings.WARNING_HEAD,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Remove unused brackets
            string objId = DeleteUnusedBrackets(seqSep[0]);

            string[] objIdSep = ScanSequence(objId);
            // If the object part does not split into exactly two items, the object combo and
            // instance keep their current values and parsing goes on with the list.
            if (objIdSep != null)
            {
                if (objIdSep.Length == 2)
                {// Object ID
                    ObjectPropertyType op;
                    // The type may be given as a numeric code or as a name, and both are looked up
                    // in the object table.
                    if (IsNumeric(objIdSep[0])) op = BACnetObjects.GetObject(int.Parse(objIdSep[0]));
                    else op = BACnetObjects.GetObject(objIdSep[0]);

                    // Setting SelectedItem runs cbbObject_SelectedIndexChanged; because objOld is
                    // still objEmpty and the grid is empty, it refills cbbType without asking
                    // anything.
                    if(op != null) cbbObject.SelectedItem = op;
                    else
                    {
                        MessageBox.Show(this, DtStrings.ERR_OBJTYPE_NOT_SUPPORTED, DtStrings.WARNING_HEAD,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                    // Instance Number
                    nudObjInst.Value = IsNumeric(objIdSep[1]) ? int.Parse(objIdSep[1]) : 0;
                }
            }

            // Remove Brackets : "X" from "(X)"
            string prList = DeleteOuterBrackets(seqSep[1]);

            string[] prArr = ScanSequence(prList);
            if (prArr != null)
            {
                // Each element is one reference such as "(7)" or "(1,0)", holding a property and
                // an optional index.
                foreach (string s in prArr)
                {
                    string pr = DeleteUnusedBrackets(s);
                    if (pr != null)
                    {// (1,0) (7)
                        string[] prSep = ScanSequence(pr);
                        if (prSep != null && prSep.Length > 0)
                        {
                            // Property ID
                            ObjectPropertyType propType;
                            // As with the object type, a number is looked up by code and anything
                            // else by name.
                            if (IsNumeric(prSep[0])) propType = BACnetProperties.GetProperty(int.Parse(prSep[0]));
                            else propType = BACnetProperties.GetProperty(prSep[0]);

                            // Unknown properties are dropped without a message, and the index text
                            // is stored as given, or "" if absent.
                            if(propType != null)
                                AddRow(propType, prSep.Length > 1 ? prSep[1] : "");
                        }
                    }
                }
            }

            return true;
        }

        protected override bool BuildPropertyString()
		{
			// A null string is left untouched and reported as failure; with no object selected the
			// result is "".
			if(sProperty == null) return false;

			sProperty = "";
			if(cbbObject.SelectedIndex > 0)
			{
				sProperty += "(";
                // The object's display text and the instance text form the first element, for
                // example "((X,5),".
                sProperty += "(" + cbbObject.SelectedItem.ToString() + "," + nudObjInst.Text + ")" + ",";

				sProperty += "(";
                foreach (DataRow row in dtData.Rows)
                {
                    ObjectPropertyType pr = (ObjectPropertyType)row[0];
                    // Rows still holding the placeholder, that is added but never given a
                    // property, are skipped.
                    if (pr != null && pr != objEmpty)
                    {
                        sProperty += "(";
                        sProperty += pr.name;

                        if (pr.isArray)
                        {
                            string index = (string)row[1];
                            // The index is written only for array properties and only when set, so
                            // "" and the spinner's -1 both mean none.
                            if(index != "" && index != "-1")
                                sProperty += "," + index;
                        }

                        sProperty += ")" + ",";
                    }
                }
				// Drops the comma after the last reference; with no references the last character
				// is "(", so the result is "((X,5),())".
				if(sProperty != "" && sProperty[sProperty.Length - 1] == ',') sProperty = sProperty.Remove(sProperty.Length - 1, 1);
                sProperty += ")";

                sProperty += ")";
			}
			
			return true;
		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// The boolean result is ignored, and setting DialogResult closes the modal dialog.
			BuildPropertyString();
			// Close Dialog Box
			DialogResult = DialogResult.OK;
		}
		#endregion

        private void frmReadAccessSpecification_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;
            // BuildGrid must come before parsing so that AddRow finds the table and isGridDone is
            // already true.
            BuildGrid();
            try
            {
                // A parse exception is logged, and the dialog still opens with whatever was filled
                // in before the failure.
                ScanPropertyString();
            }
            catch(Exception ex)
            {
                log.Error("frmReadAccessSpecification_Load", ex);
            }
        }

        // Add empty row
        private DataRow AddRow()
        {
            // Returns null before BuildGrid has added the table.
            if (dsData == null || dsData.Tables.Count < 1) return null;

            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // Suspends notifications and constraint checks while the single row is added.
            dtData.BeginLoadData();

            DataRow newRow = dtData.NewRow();
            // The placeholder makes the row invisible to BuildPropertyString until a property is
            // chosen in the grid.
            newRow["type"] = objEmpty;
            newRow["value"] = "";
            dtData.Rows.Add(newRow);

            dtData.EndLoadData();

            Cursor = oldCursor;

            return newRow;
        }
        // Add row containing values from string
        private DataRow AddRow(ObjectPropertyType type, string val)
        {
            // Used while parsing; type is an already resolved property and val is the raw index
            // text.
            if (dsData == null || dsData.Tables.Count < 1) return null;

            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            dtData.BeginLoadData();

            DataRow newRow = dtData.NewRow();
            newRow["type"] = type;
            newRow["value"] = val;
            dtData.Rows.Add(newRow);

            dtData.EndLoadData();

            Cursor = oldCursor;

            return newRow;
        }

        // CONSTRUCTION - METHODS

        /// <summary>
		/// Method for creating DataGrid
		/// </summary>
        protected void BuildGrid()
        {
            //Create the DataGridTableStyle
            dataGridStyle.PreferredRowHeight = 24;
            // Must equal the DataTable name "myDT", or the grid ignores this style and shows
            // default columns.
            dataGridStyle.MappingName = "myDT";

            // Custom
            dataGrid.TableStyles.Add(dataGridStyle);
            dataType.HeaderText = "Property";
            // Column mapping names must match the DataColumn names created below.
            dataType.MappingName = "type";
            dataType.Width = 140;
            dataGridStyle.GridColumnStyles.Add(dataType);
            dataValue.HeaderText = "Array Index";
            dataValue.MappingName = "value";
            dataValue.Width = 140;
            dataGridStyle.GridColumnStyles.Add(dataValue);

            dsData.Tables.Add(dtData);

            // Type
            DataColumn dc = new DataColumn("type", System.Type.GetType("System.Object"));
            dtData.Columns.Add(dc);

            // Value
            dc = new DataColumn("value", System.Type.GetType("System.String"));
            dtData.Columns.Add(dc);

            dataGrid.DataMember = "myDT";
            dataGrid.DataSource = dsData;

            isGridDone = true;
        }

        // EVENTS
        private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Row or Column is -1 when the click misses a cell, for example on a header, and such
            // clicks are ignored.
            hitTestGrid = dataGrid.HitTest(e.X, e.Y);
            if (hitTestGrid != null)
            {
                if (hitTestGrid.Column == -1 || hitTestGrid.Row == -1) return;
                switch (hitTestGrid.Column)
                {
                    case 0:
                        // Removes whichever editor a previous click placed there before adding
                        // this column's editor.
                        dataType.TextBox.Controls.Clear();
                        dataType.TextBox.Controls.Add(cbbType);
                        // Preselects the entry whose text equals the cell text; if none matches,
                        // cbbType keeps its current selection.
                        for (int i = 0; i < cbbType.Items.Count; i++)
                        {
                            if (cbbType.Items[i].ToString() == dataGrid[hitTestGrid.Row, hitTestGrid.Column].ToString())
                            {
                                cbbType.SelectedIndex = i;
                                break;
                            }
                        }
                        break;
                    case 1:
                        dataValue.TextBox.Controls.Clear();

                        // Reads the property from column 0 of the same row to decide whether an
                        // index editor applies.
                        ObjectPropertyType type = (ObjectPropertyType)dsData.Tables["myDT"].Rows[hitTestGrid.Row][hitTestGrid.Column - 1];
                        String val = dataGrid[hitTestGrid.Row, hitTestGrid.Column].ToString();

                        // For non-array properties no editor is attached, and the read-only grid
                        // leaves the cell unchanged.
                        if (type != null && type.isArray)
                        {
                            // A missing or non-numeric index shows as -1.
                            nudUnsValue.Value = IsNumeric(val) ? int.Parse(val) : -1;
                            dataValue.TextBox.Controls.Add(nudUnsValue);
                        }
                        break;
                }

            }
        }

        private void cbbObject_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An instance number only makes sense once a real object type is chosen.
            if (cbbObject.SelectedIndex == 0) nudObjInst.Enabled = false;
            else nudObjInst.Enabled = true;

            ObjectPropertyType op = (ObjectPropertyType)cbbObject.SelectedItem;
            cbbType.Items.Clear();
            if (op != null && op.type > -1)
            {
                // The property list of the chosen type is read from ObjectProps by type code and
                // turned into property entries.
                foreach (int prop in ObjectProps.prop[op.type])
                {
                    cbbType.Items.Add(BACnetProperties.GetProperty(prop));
                }
                // Setting this fires cbbSelectedIndexChanged, which does nothing here because
                // cbbType is not focused.
                cbbType.SelectedIndex = 0;
            }

            // For not first load
            if (isGridDone)
            {
                // A prompt appears only when switching from one real object to a different one
                // while rows exist.
                if (objOld != objEmpty && objOld != op)
                {
                    // Ask only if there are rows
                    if (dsData.Tables["myDT"].Rows.Count != 0)
                    {
                        DialogResult result = MessageBox.Show(this, DtStrings.ASK_OBJ_CHANGE_DEL_LIST, DtStrings.OBJ_CHANGED_HEAD,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                        switch (result)
                        {
                            case DialogResult.Yes:
                                // The list is emptied and this object becomes the accepted one.
                                dsData.Tables["myDT"].Rows.Clear();
                                objOld = op;
                                break;
                            // No keeps the existing rows even though they were chosen for the
                            // previous type.
                            case DialogResult.No:
                                objOld = op;
                                break;
                            case DialogResult.Cancel:
                                // Reverting re-enters this handler with op equal to objOld, which
                                // takes the else branch and refills cbbType for the old type.
                                cbbObject.SelectedItem = objOld;
                                break;
                        }
                    }
                }
                else 
                {// objOld <-> objEmpty || objOld == op
                    // Moving away from "---", or reselecting the same object, is accepted without
                    // a prompt.
                    objOld = op;
                }
            }

            // Add button
            bu_Add.Enabled = cbbObject.SelectedItem != objEmpty;
        }

        private void cbbSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Not first load
            if (!isGridDone) return;

            // No rows
            if (dsData.Tables["myDT"].Rows.Count == 0) return;

            System.Windows.Forms.ComboBox s = null;
            if (sender.GetType() == typeof(System.Windows.Forms.ComboBox))
                s = (System.Windows.Forms.ComboBox)sender;

            if (s != null)
            {// Show this method for ComboBox only

                // The focus check lets only user selections through, so programmatic changes from
                // MouseUp or from refilling the list write nothing.
                if (!cbbType.Focused) return;

                // While cbbType is hosted, the current cell is in the property column, so the
                // chosen property replaces that row's type.
                dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] = s.SelectedItem;
            }
        }

        /// <summary>
        /// Wired to TextChanged, so each edit is written as text; for example 3 is stored as "3",
        /// while -1 later means no index.
        /// </summary>
        private void nudValueChanged(object sender, System.EventArgs e)
        {
            if (sender is NumericUpDown)
            {// Determine sender

                // As with cbbType, only edits made while the spinner has focus are written back.
                NumericUpDown s = (NumericUpDown)sender;
                // focus filter
                if (!s.Focused) return;

                dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] = s.Value.ToString();
            }
        }

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            // Adds a placeholder row, which the user then fills in through the grid editors.
            AddRow();
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            // CurrentRowIndex is -1 when no row is current, so nothing is deleted then.
            if (dsData != null && dsData.Tables.Count > 0 && dataGrid.CurrentRowIndex >= 0)
                dsData.Tables["myDT"].Rows[dataGrid.CurrentRowIndex].Delete();
        }
    }
}
