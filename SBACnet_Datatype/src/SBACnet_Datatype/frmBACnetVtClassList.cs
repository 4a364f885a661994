/*
 * Edits a list of BACnetVTClass entries through a one-column DataGrid bound to the table dtData
 * inside dsData. The constructor creates the column style and the drop-down combo box. Load fills
 * the combo from BACnetVTClass.vtclass and builds the grid binding, and only then parses sProperty
 * into rows, because AddRow returns null while dsData has no table. Clicking a cell hosts the
 * combo in that cell, and picking an item writes the ObjectPropertyType object into the row. OK
 * turns the rows back into a bracketed, comma-separated list of names in sProperty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// this class for the object property definition of 
    /// an List of BACnetVTClass
    /// </summary>
    public class frmBACnetVtClassList : DatatypeBaseForm
    {
        #region Class-Memeber...
        /// <summary>
        /// Result of the latest mouse-up hit test; it is kept in a field but read only within
        /// dataGrid_MouseUp.
        /// </summary>
        private System.Windows.Forms.DataGrid.HitTestInfo hitTestGrid = null;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.DataGridTableStyle dataGridStyle;
        private System.Windows.Forms.DataGridTextBoxColumn dataType;
        private System.Data.DataSet dsData = new System.Data.DataSet("myDs");
        /// <summary>
        /// The table name "myDT" must match the grid style's MappingName, the grid's DataMember and
        /// the Tables["myDT"] lookups below.
        /// </summary>
        private System.Data.DataTable dtData = new System.Data.DataTable("myDT");
        private System.Windows.Forms.ComboBox cbbType;

        private Button bu_Cancel;
        private Button bu_OK;
        private Panel pa_Seperator_001;
        private Button bu_Del;
        private Button bu_Add;
        private System.Windows.Forms.ImageList ilButtonPics;
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// interpretes the property string. this is important 
        /// if the following objects or properies need 
        /// other informations
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool ScanPropertyString()
        {
            // A missing value or "---" becomes an empty string, and no rows are added.
            if ((string.IsNullOrEmpty(sProperty)) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }
            // delete the bracket around the list
            sProperty = DeleteOuterBrackets(sProperty);
            // Checked again because removing the outer brackets may leave an empty or placeholder
            // value.
            if ((string.IsNullOrEmpty(sProperty)) || (sProperty == "---"))
            {
                sProperty = "";
                return true;
            }

            // scan the sequence
            string[] strList = ScanSequence(sProperty);
            if (strList != null)
            {
                foreach (string s in strList)
                {
                    ObjectPropertyType op = null;
                    // Each element may be a class number or a class name: numeric ones are looked
                    // up with GetClass(int) and the others with GetClass(string).
                    if (IsNumeric(s))
                        op = BACnetVTClass.GetClass(int.Parse(s));
                    else
                        op = BACnetVTClass.GetClass(s);

                    // Elements that match no class are dropped without notice, so they disappear
                    // from the string rebuilt on OK.
                    if (op != null)
                    {
                        AddRow(op);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the string for the property of the current datatype
        /// </summary>
        /// <returns>true, built the string succesful</returns>
        protected override bool BuildPropertyString()
        {
            if (sProperty == null) return false;

            // Each row stores the ObjectPropertyType itself, so the output uses its name even when
            // the input gave a number.
            sProperty = "(";
            foreach (System.Data.DataRow dr in dtData.Rows)
            {
                ObjectPropertyType op = (ObjectPropertyType)dr[0];
                if (op != null)
                {
                    sProperty += op.name + ",";
                }
            }
            // Removes the trailing comma. Rows for classes named A and B give "(A,B," and then
            // "(A,B)". An empty table gives "()".
            if ((sProperty != "") && (sProperty[sProperty.Length - 1] == ',')) sProperty = sProperty.Remove(sProperty.Length - 1, 1);
            sProperty += ")";
            return true;
        }

        #region Constructor/Destructor...

        #endregion

        public frmBACnetVtClassList()
        {
            InitializeComponent();
            ToFlatStyle(this.Controls);
            // These are created here rather than in InitializeComponent, and BuildGrid wires them
            // into the grid during Load.
            dataGridStyle = new System.Windows.Forms.DataGridTableStyle();
            this.dataType = new System.Windows.Forms.DataGridTextBoxColumn();

            this.cbbType = new System.Windows.Forms.ComboBox();
            // DropDownList limits the choice to the items added in Load. The combo is never added
            // to the form's controls; it is hosted inside the grid cell when a cell is clicked.
            cbbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbbType.SelectedIndexChanged += new System.EventHandler(this.cbbSelectedIndexChanged);
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBACnetVtClassList));
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.bu_Del = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.ilButtonPics = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(168, 216);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.TabIndex = 1;
            this.bu_Cancel.Text = "Cancel";
            // 
            // bu_OK
            // 
            this.bu_OK.Location = new System.Drawing.Point(88, 216);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.TabIndex = 0;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 200);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(240, 4);
            this.pa_Seperator_001.TabIndex = 24;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowSorting = false;
            this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGrid.CaptionText = "VT-Class";
            this.dataGrid.DataMember = "";
            this.dataGrid.Dock = DockStyle.Top;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size(250, 152);
            this.dataGrid.TabIndex = 2;
            this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
            // 
            // bu_Del
            // 
            this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Del.ImageIndex = 2;
            this.bu_Del.ImageList = this.ilButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(112, 160);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 42;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // bu_Add
            // 
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.ilButtonPics;
            this.bu_Add.Location = new System.Drawing.Point(8, 160);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Size = new System.Drawing.Size(89, 25);
            this.bu_Add.TabIndex = 41;
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            // 
            // ilButtonPics
            // 
            this.ilButtonPics.ImageSize = new System.Drawing.Size(15, 15);
            this.ilButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtonPics.ImageStream")));
            this.ilButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            // 
            // frmBACnetVtClassList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(250, 247);
            this.Controls.Add(this.bu_Add);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.bu_Del);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACnetVtClassList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of BACnetVTClass";
            this.Load += new System.EventHandler(this.frmBACnetVtClassList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event-Handling...
        private void frmBACnetVtClassList_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = bu_OK;
            this.CancelButton = bu_Cancel;

            // The combo must be filled before a cell is clicked, because dataGrid_MouseUp matches
            // the cell text against these items.
            foreach (ObjectPropertyType op in BACnetVTClass.vtclass)
            {
                cbbType.Items.Add(op);
            }

            // BuildGrid must come before ScanPropertyString: until it adds dtData to dsData,
            // AddRow returns null and the parsed entries would not be added.
            BuildGrid();

            // Interpretes the property string
            try
            {
                ScanPropertyString();
            }
            catch (Exception ex)
            {
                log.Error("frmBACnetVtClassList_Load", ex);
            }
        }

        /// <summary>
        /// Binds the grid to dtData: a table style mapped to "myDT" with one 160-pixel text column
        /// mapped to the "type" column, which is typed as Object so that ObjectPropertyType
        /// instances can be stored in it. It runs once per form, since adding dtData to dsData a
        /// second time throws.
        /// </summary>
        protected void BuildGrid()
        {
            dataGridStyle.PreferredRowHeight = 24;
            dataGridStyle.MappingName = "myDT";
            dataGrid.TableStyles.Add(dataGridStyle);

            dataType.HeaderText = "Type";
            dataType.MappingName = "type";
            dataType.Width = 160;
            dataGridStyle.GridColumnStyles.Add(dataType);

            dsData.Tables.Add(dtData);
            System.Data.DataColumn dcCol = new System.Data.DataColumn("type", System.Type.GetType("System.Object"));
            dtData.Columns.Add(dcCol);

            dataGrid.DataMember = "myDT";
            dataGrid.DataSource = this.dsData;
        }

        private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            hitTestGrid = dataGrid.HitTest(e.X, e.Y);
            if (hitTestGrid != null)
            {
                // Clicks on headers or outside the cells report -1 and are ignored.
                if ((hitTestGrid.Column == -1) || (hitTestGrid.Row == -1)) return;
                switch (hitTestGrid.Column)
                {
                    case 0:
                        {
                            // The combo is moved into the clicked column's text box, replacing
                            // anything hosted there before.
                            dataType.TextBox.Controls.Clear();
                            dataType.TextBox.Controls.Add(cbbType);
                            int i = 0;
                            for (; i < cbbType.Items.Count; i++)
                            {
                                // Items are matched by their ToString against the cell text.
                                // Setting SelectedIndex raises cbbSelectedIndexChanged, which
                                // writes the same item back. If nothing matches, the combo keeps
                                // its previous selection.
                                if (cbbType.Items[i].ToString() == dataGrid[hitTestGrid.Row, hitTestGrid.Column].ToString())
                                {
                                    cbbType.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private System.Data.DataRow AddRow()
        {
            // Returns null until BuildGrid has added the table to dsData.
            if (dsData == null || dsData.Tables.Count < 1) return null;
            System.Windows.Forms.Cursor cr = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // BeginLoadData and EndLoadData suspend notifications, index maintenance and
            // constraints around the insert, and the cursor is restored afterwards.
            dtData.BeginLoadData();

            System.Data.DataRow drwNew = dtData.NewRow();
            // A new row starts with the class returned by GetClass(0), which the user then changes
            // through the combo.
            drwNew["type"] = BACnetVTClass.GetClass(0);
            dtData.Rows.Add(drwNew);

            dtData.EndLoadData();
            this.Cursor = cr;

            return drwNew;
        }

        /// <summary>
        /// Same as AddRow() but stores the given class; ScanPropertyString calls it for each parsed
        /// entry.
        /// </summary>
        private System.Data.DataRow AddRow(ObjectPropertyType type)
        {
            if (dsData == null || dsData.Tables.Count < 1) return null;
            System.Windows.Forms.Cursor cr = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            dtData.BeginLoadData();

            System.Data.DataRow drwNew = dtData.NewRow();
            drwNew["type"] = type;
            dtData.Rows.Add(drwNew);

            dtData.EndLoadData();
            this.Cursor = cr;

            return drwNew;
        }

        private void cbbSelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ComboBox cbbSender = null;
            // Only a sender of exact type ComboBox is accepted; for any other sender nothing is
            // written.
            if (sender.GetType() == typeof(System.Windows.Forms.ComboBox))
                cbbSender = (System.Windows.Forms.ComboBox)sender;
            if (cbbSender != null)
            {
                // The row and column come from the grid's current cell, which is taken as the cell
                // being edited, and the selected object replaces that cell's value in the table.
                dsData.Tables["myDT"].Rows[dataGrid.CurrentCell.RowNumber][dataGrid.CurrentCell.ColumnNumber] = cbbSender.SelectedItem;
            }
        }

        #endregion

        private void bu_Add_Click(object sender, System.EventArgs e)
        {
            AddRow();
        }

        private void bu_Del_Click(object sender, System.EventArgs e)
        {
            // Nothing is deleted when no row is current. Rows here are never accepted, so Delete
            // removes them from the table outright rather than marking them deleted.
            if (dsData != null && dsData.Tables.Count > 0 && dataGrid.CurrentRowIndex >= 0)
                dsData.Tables["myDT"].Rows[dataGrid.CurrentRowIndex].Delete();
        }

        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            // The result is not checked, and DialogResult is set to OK regardless.
            BuildPropertyString();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
