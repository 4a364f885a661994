/*
 * Lets the user pick an object type and an instance number, and converts that pair to and from its
 * text form. LoadObjectList fills the type list from BACnetObjects.objects, limited by Filter and
 * always headed by the "---" placeholder. ScanPropertyString accepts only types the list currently
 * holds, so Filter has to be set before the text is scanned. BuildPropertyString writes the
 * current selection back.
 */
using System;
using System.Windows.Forms;
using ExtendedComponents;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype
{
    /// <summary>
    /// Editor for an object identifier reference. The text form is "((objectName,instance))";
    /// nothing chosen ("---") gives "".
    /// </summary>
    public class ctrlBACnetObjReference : DataTypeBaseCtrl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ctrlBACnetObjReference));

        #region variables

        private System.Windows.Forms.ComboBox cbbObject;
        private System.Windows.Forms.Label txtObject;
        private ExtendedComponents.ExtNumericUpDown nudInstance;
        private System.Windows.Forms.Label txtInstance;

        /// <summary>
        /// Placeholder "---" with code -1, index 0 of the object list.
        /// </summary>
        private readonly ObjectPropertyType objEmpty = new ObjectPropertyType("---", -1);
        /// <summary>
        /// the object types offered, separated by ',' or ';' (names or numbers); "" offers all
        /// </summary>
        private string sFilter = "";

        #endregion

        #region constructor

        public ctrlBACnetObjReference()
        {
            InitializeComponent();
            LoadObjectList();
        }

        /// <summary>
        /// Fills cbbObject with the placeholder followed by the object types the filter allows.
        /// </summary>
        private void LoadObjectList()
        {
            // The current selection is kept across a reload if the new list still holds it;
            // otherwise the placeholder is selected.
            object selected = cbbObject.SelectedItem;
            string[] allowed = sFilter.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            cbbObject.Items.Clear();
            cbbObject.Items.Add(objEmpty);
            foreach (ObjectPropertyType obj in BACnetObjects.objects)
            {
                // An empty filter, or one made only of separators, allows every type. Otherwise an
                // entry matches a type by its name or by its numeric code, so "0;3" offers the
                // types with codes 0 and 3.
                bool bAllowed = allowed.Length == 0;
                foreach (string s in allowed)
                {
                    if (s.Trim() == obj.name || s.Trim() == obj.type.ToString())
                        bAllowed = true;
                }
                if (bAllowed)
                    cbbObject.Items.Add(obj);
            }
            cbbObject.SelectedItem = selected != null && cbbObject.Items.Contains(selected) ? selected : objEmpty;
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.cbbObject = new System.Windows.Forms.ComboBox();
            this.txtObject = new System.Windows.Forms.Label();
            this.nudInstance = new ExtendedComponents.ExtNumericUpDown();
            this.txtInstance = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudInstance)).BeginInit();
            this.SuspendLayout();
            // 
            // cbbObject
            // 
            this.cbbObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbObject.Location = new System.Drawing.Point(8, 48);
            this.cbbObject.Name = "cbbObject";
            this.cbbObject.Size = new System.Drawing.Size(152, 21);
            this.cbbObject.TabIndex = 1;
            // 
            // txtObject
            // 
            this.txtObject.Location = new System.Drawing.Point(8, 24);
            this.txtObject.Name = "txtObject";
            this.txtObject.Size = new System.Drawing.Size(100, 16);
            this.txtObject.TabIndex = 0;
            this.txtObject.Text = "Object:";
            // 
            // nudInstance
            // 
            this.nudInstance.Location = new System.Drawing.Point(184, 48);
            this.nudInstance.Maximum = new decimal(new int[] { 4194303, 0, 0, 0 });
            this.nudInstance.Name = "nudInstance";
            this.nudInstance.Size = new System.Drawing.Size(88, 20);
            this.nudInstance.TabIndex = 3;
            // 
            // txtInstance
            // 
            this.txtInstance.Location = new System.Drawing.Point(184, 24);
            this.txtInstance.Name = "txtInstance";
            this.txtInstance.Size = new System.Drawing.Size(100, 16);
            this.txtInstance.TabIndex = 2;
            this.txtInstance.Text = "Instance No.:";
            // 
            // ctrlBACnetObjReference
            // 
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.nudInstance);
            this.Controls.Add(this.txtObject);
            this.Controls.Add(this.cbbObject);
            this.Name = "ctrlBACnetObjReference";
            this.Size = new System.Drawing.Size(288, 105);
            ((System.ComponentModel.ISupportInitialize)(this.nudInstance)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region properties

        /// <summary>
        /// the object types offered (from the dialog's extra parameter)
        /// </summary>
        public string Filter
        {
            get { return sFilter; }
            set
            {
                // A null filter is treated as "", meaning no filter, and the list is rebuilt at
                // once.
                sFilter = value ?? "";
                LoadObjectList();
            }
        }

        #endregion

        #region interpret / build property string

        protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sPropertyString) || sPropertyString == "---" || ParentForm == null)
                return true;

            // "((analog-input,3))" or "(analog-input,3)"
            string[] valObj = ScanSequence(DeleteUnusedBrackets(sPropertyString));
            // After all enclosing brackets are removed, exactly two parts must remain: the type
            // and the instance.
            if (valObj == null || valObj.Length != 2)
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_OBJ_ID,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The type may be given by number or by name. "---" maps to the placeholder, and a
            // type unknown to BACnetObjects or excluded by the current filter is reported as not
            // supported.
            ObjectPropertyType found = IsNumeric(valObj[0]) ? BACnetObjects.GetObject(int.Parse(valObj[0])) : BACnetObjects.GetObject(valObj[0].Trim());
            if (valObj[0].Trim() == "---")
                found = objEmpty;
            if (found == null || !cbbObject.Items.Contains(found))
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_OBJTYPE_NOT_SUPPORTED,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            cbbObject.SelectedItem = found;
            // A non-numeric instance such as "?" falls back to 0.
            nudInstance.Value = IsNumeric(valObj[1]) ? int.Parse(valObj[1]) : 0;
            return true;
        }

        protected override bool BuildPropertyString()
        {
            sPropertyString = "";
            // With the placeholder selected, the text stays empty. Otherwise a type and instance 7
            // give "((name,7))", with the instance taken from the box's displayed text.
            if (cbbObject.SelectedItem is ObjectPropertyType && cbbObject.SelectedItem != objEmpty)
                sPropertyString = "((" + ((ObjectPropertyType)cbbObject.SelectedItem).name + "," + nudInstance.Text + "))";
            return true;
        }

        #endregion
    }
}
