/*
 * Edits an object-property reference as an object type, an instance number, a property of that
 * object and, for array properties only, an array index. Loading the control fills the object
 * list, then forces the object handler, which rebuilds the property list; selecting a property
 * then shows or hides the index widgets and raises PropertyChanged. ScanPropertyString reads the
 * inherited sPropertyString into the widgets, and BuildPropertyString writes them back in the form
 * ((object,instance),property[,index]). Selecting an object rebuilds the property list, and
 * selecting a property resets the index to -1, so parsing must set the object first, then the
 * property, then the index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ExtendedComponents;
using SBACnet_Datatype.Strings;

namespace SBACnet_Datatype 
{
    public class ctrlBACnetObjPropReference : DataTypeBaseCtrl
    {
        /// <summary>
        /// logger
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #region variables

        private System.Windows.Forms.ComboBox cbbObject;
        private System.Windows.Forms.ComboBox cbbProperty;
        private System.Windows.Forms.Label txtObject;
        private System.Windows.Forms.Label txtProperty;
        private ExtendedComponents.ExtNumericUpDown nudInstance;
        private System.Windows.Forms.Label txtInstance;
        private System.Windows.Forms.Label txtArrayIdx;
        private ExtendedComponents.ExtNumericUpDown nudArrayIdx;
        private System.Windows.Forms.Label txtWhole;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Event for notifying other controls that property changed
        /// </summary>
        public event PropertyEvent PropertyChanged;

        /// <summary>
        /// Placeholder entry "---" with number -1. It is created in Load, so it is null before the
        /// control loads. It is the first object entry and the only property entry when no real
        /// object is chosen, and BuildPropertyString writes nothing while it is selected.
        /// </summary>
        private ObjectPropertyType objEmpty;

        #endregion

        #region constructor, load
        public ctrlBACnetObjPropReference()
        {
            InitializeComponent();
        }

        /// <summary>
        /// loads lists with objects and their properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlBACnetObjPropReference_Load(object sender, EventArgs e)
        {
            // The placeholder must exist before LoadObjectList runs, because that method adds it
            // as the first item.
            objEmpty = new ObjectPropertyType("---", -1);

            // The jump to index 1 and back to 0 makes cbbObject_SelectedIndexChanged run, leaving
            // the placeholder selected with a matching property list. Index 1 only exists if the
            // filter below kept at least one object, otherwise the assignment throws
            // ArgumentOutOfRangeException.
            LoadObjectList();
            //to update property list
            cbbObject.SelectedIndex = 1;
            cbbObject.SelectedIndex = 0;
        }

        private void LoadObjectList()
        {
            cbbObject.Items.Add(objEmpty);
            // TypeAny limits which object types can be chosen: Real allows analog inputs and
            // outputs, BinaryPV binary ones, Unsigned multi-state inputs and outputs plus integer
            // values, and Std the six analog, binary and multi-state types. Any other value allows
            // every entry in BACnetObjects.objects.
            switch (TypeAny)
            {
                case AnyType.Real:
                    foreach (ObjectPropertyType obj in BACnetObjects.objects)
                    {
                        if (obj.type == BACnetObjectTypes.ANALOG_INPUT ||
                            obj.type == BACnetObjectTypes.ANALOG_OUTPUT)
                            cbbObject.Items.Add(obj);
                    } break;

                case AnyType.BinaryPV:
                    foreach (ObjectPropertyType obj in BACnetObjects.objects)
                    {
                        if (obj.type == BACnetObjectTypes.BINARY_INPUT ||
                            obj.type == BACnetObjectTypes.BINARY_OUTPUT)
                            cbbObject.Items.Add(obj);
                    } break;

                case AnyType.Unsigned:
                    foreach (ObjectPropertyType obj in BACnetObjects.objects)
                    {
                        if (obj.type == BACnetObjectTypes.MULTI_STATE_INPUT ||
                            obj.type == BACnetObjectTypes.MULTI_STATE_OUTPUT ||
                            obj.type == BACnetObjectTypes.INTEGER_VALUE)
                            cbbObject.Items.Add(obj);
                    } break;

                case AnyType.Std:
                    foreach (ObjectPropertyType obj in BACnetObjects.objects)
                    {
                        if (obj.type == BACnetObjectTypes.ANALOG_INPUT ||
                            obj.type == BACnetObjectTypes.ANALOG_OUTPUT ||
                            obj.type == BACnetObjectTypes.BINARY_INPUT ||
                            obj.type == BACnetObjectTypes.BINARY_OUTPUT ||
                            obj.type == BACnetObjectTypes.MULTI_STATE_INPUT ||
                            obj.type == BACnetObjectTypes.MULTI_STATE_OUTPUT)
                            cbbObject.Items.Add(obj);
                    } break;

                default:
                    foreach (ObjectPropertyType obj in BACnetObjects.objects)
                    {
                        cbbObject.Items.Add(obj);
                    }
                    break;
            }
        }

        #endregion

        #region dipose

        /// <param name="disposing"></param>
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

        #endregion

        #region InitializeComponent

        /// <summary>
        /// In the decimal int[] form, {1,0,0,-2147483648} sets only the sign bit with a magnitude
        /// of 1, so it is -1. The array index therefore ranges from -1 to 4194304 and starts at -1,
        /// which the label shows as the whole array. The instance number ranges from 0 to 4194303.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbbObject = new System.Windows.Forms.ComboBox();
            this.cbbProperty = new System.Windows.Forms.ComboBox();
            this.txtObject = new System.Windows.Forms.Label();
            this.txtProperty = new System.Windows.Forms.Label();
            this.nudInstance = new ExtendedComponents.ExtNumericUpDown();
            this.txtInstance = new System.Windows.Forms.Label();
            this.txtArrayIdx = new System.Windows.Forms.Label();
            this.nudArrayIdx = new ExtendedComponents.ExtNumericUpDown();
            this.txtWhole = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudInstance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayIdx)).BeginInit();
            this.SuspendLayout();
            // 
            // cbbObject
            // 
            this.cbbObject.Location = new System.Drawing.Point(8, 48);
            this.cbbObject.Name = "cbbObject";
            this.cbbObject.Size = new System.Drawing.Size(152, 21);
            this.cbbObject.TabIndex = 1;
            this.cbbObject.SelectedIndexChanged += new System.EventHandler(this.cbbObject_SelectedIndexChanged);
            // 
            // cbbProperty
            // 
            this.cbbProperty.Location = new System.Drawing.Point(8, 112);
            this.cbbProperty.Name = "cbbProperty";
            this.cbbProperty.Size = new System.Drawing.Size(152, 21);
            this.cbbProperty.TabIndex = 5;
            this.cbbProperty.SelectedIndexChanged += new System.EventHandler(this.cbbProperty_SelectedIndexChanged);
            // 
            // txtObject
            // 
            this.txtObject.Location = new System.Drawing.Point(8, 24);
            this.txtObject.Name = "txtObject";
            this.txtObject.Size = new System.Drawing.Size(100, 16);
            this.txtObject.TabIndex = 0;
            this.txtObject.Text = "Object:";
            // 
            // txtProperty
            // 
            this.txtProperty.Location = new System.Drawing.Point(8, 88);
            this.txtProperty.Name = "txtProperty";
            this.txtProperty.Size = new System.Drawing.Size(100, 16);
            this.txtProperty.TabIndex = 4;
            this.txtProperty.Text = "Property:";
            // 
            // nudInstance
            // 
            this.nudInstance.Location = new System.Drawing.Point(184, 48);
            this.nudInstance.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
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
            // txtArrayIdx
            // 
            this.txtArrayIdx.Location = new System.Drawing.Point(184, 88);
            this.txtArrayIdx.Name = "txtArrayIdx";
            this.txtArrayIdx.Size = new System.Drawing.Size(96, 16);
            this.txtArrayIdx.TabIndex = 6;
            this.txtArrayIdx.Text = "Array Index :";
            // 
            // nudArrayIdx
            // 
            this.nudArrayIdx.Location = new System.Drawing.Point(184, 112);
            this.nudArrayIdx.Maximum = new decimal(new int[] {
            4194304,
            0,
            0,
            0});
            this.nudArrayIdx.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudArrayIdx.Name = "nudArrayIdx";
            this.nudArrayIdx.Size = new System.Drawing.Size(88, 20);
            this.nudArrayIdx.TabIndex = 7;
            this.nudArrayIdx.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // txtWhole
            // 
            this.txtWhole.Location = new System.Drawing.Point(184, 136);
            this.txtWhole.Name = "txtWhole";
            this.txtWhole.Size = new System.Drawing.Size(96, 16);
            this.txtWhole.TabIndex = 8;
            this.txtWhole.Text = "(-1 = whole array)";
            // 
            // ctrlBACnetObjPropReference
            // 
            this.Controls.Add(this.txtWhole);
            this.Controls.Add(this.nudArrayIdx);
            this.Controls.Add(this.txtArrayIdx);
            this.Controls.Add(this.txtInstance);
            this.Controls.Add(this.nudInstance);
            this.Controls.Add(this.txtProperty);
            this.Controls.Add(this.txtObject);
            this.Controls.Add(this.cbbProperty);
            this.Controls.Add(this.cbbObject);
            this.Name = "ctrlBACnetObjPropReference";
            this.Size = new System.Drawing.Size(296, 168);
            this.Load += new System.EventHandler(this.ctrlBACnetObjPropReference_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudInstance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayIdx)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region interpret property string

        /// <returns>field was set with the right values</returns>
        protected override bool ScanPropertyString()
        {
            // An empty string, the placeholder text, or a control not yet placed on a form counts
            // as a valid empty reference. No message box is needed, and the string is normalised
            // to "".
            if (String.IsNullOrEmpty(sPropertyString) ||
                sPropertyString == "---" ||
                ParentForm == null)
            {
                sPropertyString = "";
                return true;
            }

            // Removing the outer brackets can itself leave an empty or placeholder value, so the
            // same empty check is repeated.
            sPropertyString = DeleteUnusedBrackets(sPropertyString);
            if (String.IsNullOrEmpty(sPropertyString) || 
                sPropertyString == "---")
            {
                sPropertyString = "";
                return true;
            }

            // The expected parts are the (type,instance) pair, then the property, then an optional
            // array index. For example, "((X,5),P,2)" gives the three parts "(X,5)", "P" and "2".
            string[] values = ScanSequence(sPropertyString);
            if (values == null ||
                values.Length < 2 || values.Length > 3)
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_OBJPROPREF, 
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // eval (type, inst)
            string[] valObj = ScanSequence(DeleteUnusedBrackets(values[0]));
            if (valObj == null || valObj.Length != 2)
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_OBJPROPREF,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            ObjectPropertyType found;
            ObjectPropertyType alreadyLoaded = null;

            // The object type may be given either as its number or as its name.
            if (IsNumeric(valObj[0]))
                found = BACnetObjects.GetObject(int.Parse(valObj[0]));
            else
                found = BACnetObjects.GetObject(valObj[0].Trim());
            // An unknown object type fails without a message box, unlike the other parse errors.
            if (found == null)
                return false;
            
            // Assigning SelectedItem rebuilds the property list through
            // cbbObject_SelectedIndexChanged, but only if found is among the filtered items.
            // Otherwise the selection stays as it was, and the comparison further down detects
            // this.
            cbbObject.SelectedItem = found;
            alreadyLoaded = found;

            // A non-numeric instance becomes 0. A value outside nudInstance's range is reported as
            // a parse error.
            int inst = 0;
            if (IsNumeric(valObj[1]) &&
                (!int.TryParse(valObj[1], out inst) || inst < nudInstance.Minimum || inst > nudInstance.Maximum))
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_OBJPROPREF,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // If the instance text is not numeric, inst is still 0 here, so the instance becomes
            // 0.
            this.nudInstance.Value = (decimal) inst;

            // eval property
            if (IsNumeric(values[1]))
                found = BACnetProperties.GetProperty(int.Parse(values[1].Trim()));
            else
                found = BACnetProperties.GetProperty(values[1].Trim());
            if (found == null)
            {
                MessageBox.Show(ParentForm, DtStrings.ERR_PROP_NOT_SUPP,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The selection equals found only when the object type passed the TypeAny filter. Only
            // then is the property list built for it and the property must be one of its entries.
            if (alreadyLoaded == cbbObject.SelectedItem)
            {
                bool found1 = false;
                ObjectsProperty selected = null;
                // The search matches the ObjectsProperty wrappers by their prop field, because the
                // list holds wrappers and not the property found. For Real, BinaryPV and Unsigned
                // the list holds a single entry, so only that property is accepted.
                for (int i = 0; i < cbbProperty.Items.Count; i++)
                {
                    if (cbbProperty.Items[i] is ObjectsProperty &&
                        ((ObjectsProperty) cbbProperty.Items[i]).prop == found)
                    {
                        selected = cbbProperty.Items[i] as ObjectsProperty;
                        found1 = true;
                        break;
                    }
                }
                if (!found1)
                {
                    MessageBox.Show(ParentForm, DtStrings.ERR_PROP_NOT_SUPP_OBJ,
                    DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Selecting the property resets the array index to -1 through
                // cbbProperty_SelectedIndexChanged, which is why the index is applied after this
                // step.
                cbbProperty.SelectedItem = selected;
            }
            else
            {
                // If the object is outside the filtered list, the placeholder is selected and the
                // parsed names are shown as plain combo text. BuildPropertyString then writes
                // nothing, because the placeholder is still the selected item.
                cbbObject.SelectedIndex = 0;
                cbbObject.Text = alreadyLoaded.name;

                cbbProperty.SelectedIndex = 0;
                cbbProperty.Text = values[1].Trim();
            }

            // An index is read only for array properties that have a third part. A missing or
            // non-numeric index leaves the -1 set by the property handler, meaning the whole
            // array.
            if (found.isArray && values.Length == 3)
            {
                if (IsNumeric(values[2]))
                {
                    int idx;
                    if (!int.TryParse(values[2], out idx) ||
                        idx < nudArrayIdx.Minimum || idx > nudArrayIdx.Maximum)
                    {
                        MessageBox.Show(ParentForm, DtStrings.ERR_PARSE_OBJPROPREF,
                            DtStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    this.nudArrayIdx.Value = idx;
                }
            }
            return true;
                    
        }

        #endregion

        #region build property string

        /// <returns>sPropertyString was built in the right order as can be parsed later</returns>
        protected override bool BuildPropertyString()
        {
            // Any object or property choice left on the placeholder yields an empty string, yet
            // the method still returns true.
            this.sPropertyString = "";
            if (this.cbbObject.SelectedItem != this.objEmpty &&
                this.cbbProperty.SelectedItem != this.objEmpty)
            {
                sPropertyString = "(";
                // The instance is taken from the control's text, not its Value. For example,
                // object X with instance 5 gives "((X,5),".
                string obj = "(" + ((ObjectPropertyType)this.cbbObject.SelectedItem).name + "," + nudInstance.Text + "),";
                sPropertyString += obj;

                sPropertyString +=  ((ObjectsProperty)cbbProperty.SelectedItem).prop.name;

                // For array properties the index is appended when its text is numeric. For
                // example, property P with index 2 completes the string as "((X,5),P,2)".
                if (((ObjectsProperty)cbbProperty.SelectedItem).prop.isArray)
                    if (IsNumeric(this.nudArrayIdx.Text))
                        sPropertyString += "," + this.nudArrayIdx.Text;

                sPropertyString += ")";
            }
            return true;
        }

        #endregion

        #region events

        /// <summary>
        /// Update components
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbbObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast assumes that every object item is an ObjectPropertyType, which holds
            // because LoadObjectList adds only those.
            ObjectPropertyType selected = (ObjectPropertyType)cbbObject.SelectedItem;
            cbbProperty.Items.Clear();
            if (selected.type > BACnetObjectTypes.NO_SELECT)
            {
                switch (TypeAny)
                {
                    case AnyType.Real:
                    case AnyType.BinaryPV:
                    case AnyType.Unsigned:
                        // For the single-value types Real, BinaryPV and Unsigned, only entry 3 of
                        // row 0 in ObjectProps.props is offered. Std takes entry 3 of the row
                        // indexed by the selected object type, and any other TypeAny offers the
                        // placeholder followed by that object's whole row.
                        cbbProperty.Items.Add(ObjectProps.props[0][3]);
                        break;
                    case AnyType.Std:
                        cbbProperty.Items.Add(ObjectProps.props[selected.type][3]);
                        break;
                    default:
                        cbbProperty.Items.Add(objEmpty);
                        foreach (ObjectsProperty prop in ObjectProps.props[selected.type])
                        {
                            cbbProperty.Items.Add(prop);
                        }
                        break;
                }
                
            }
            else // NO_SELECT :-(
            {
                // The placeholder is added so that SelectedIndex 0 below always refers to an
                // existing item.
                cbbProperty.Items.Add(objEmpty);
            }
            // Selecting index 0 fires cbbProperty_SelectedIndexChanged, so the index widgets and
            // PropertyChanged follow every object change. For the single-value types this picks
            // the one real property rather than a placeholder.
            cbbProperty.SelectedIndex = 0;
        }

        /// <summary>
        /// show array selection if applicable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbbProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every property change first hides the index widgets and resets the index to -1, so a
            // stale index never carries over to another property.
            txtArrayIdx.Hide();
            txtWhole.Hide();
            nudArrayIdx.Hide();
            nudArrayIdx.Value = -1;
            if (cbbProperty.SelectedItem is ObjectsProperty)
            {
                if ((cbbProperty.SelectedItem as ObjectsProperty).prop.isArray)
                {
                    txtArrayIdx.Show();
                    nudArrayIdx.Show();
                    txtWhole.Show();
                }
                // Listeners receive the chosen property, or null when the placeholder is selected.
                if (PropertyChanged != null)
                    PropertyChanged(cbbProperty.SelectedItem as ObjectsProperty);
            }
            else
            {
                if (PropertyChanged != null)
                    PropertyChanged(null);
            }   
        }

        #endregion

        #region other

        /// <summary>
        /// Returns the chosen property wrapper, or null while the placeholder is selected.
        /// </summary>
        public ObjectsProperty GetSelectedProp()
        {
            if (cbbProperty.SelectedItem is ObjectsProperty)
                return cbbProperty.SelectedItem as ObjectsProperty;
            return null;
        }

        #endregion

        private void nudInstance_ValueChanged(object sender, EventArgs e)
        {

        }

      
    }
}
