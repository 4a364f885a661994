/*
 * Edits one PCD3Property in place: the user chooses whether its value is a literal, an address
 * reference or a symbol reference, and sets its read-only/read-write, persistence and scale flags.
 * The Load handler first picks and ranges the literal value control by the property's format,
 * hides the flag controls the property excludes, then checks the radio buttons that match the
 * stored value and flags, applying extra rules for client properties and for device standards from
 * 2014 on. Every change of the value-kind radios runs ShowCtrls, which enables the matching inputs
 * and re-evaluates persistence and scale visibility. OK writes the flags and then the value back
 * into the same property object and sets DialogResult.OK, while Delete stores "---". ValueCtrl,
 * chosen during Load, is the control OK reads the literal from.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using ExtendedComponents;
using SBACnet_Datatype;
using GalraRo.Components;

namespace GalraRo
{
    using log4net;
    using System.Reflection;

    public partial class frmEditProperty : CallHelpForm
    {
        /// <summary>
        /// Used by the Load handler to record flag values that fail to parse.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Armed when the literal value radio is chosen or a REAL/UREAL value is loaded; the next
        /// switch to an address or symbol reference then loads pcd3Conf.ScaleDefault into nudScale
        /// once and disarms it.
        /// </summary>
        private bool bInitScaleFirstTime = false;

        PCD3Property pcd3Prop = null;
        PCD3Config pcd3Conf = null;
        string sDeObjShortcut = "";
        bool bClientProp = false;
        private Container components = null;
        /// <summary>
        /// One of ud_Value, cb_Value or tb_Value, set by SetValueCtrl during Load; null before
        /// that, in which case OK writes no literal value.
        /// </summary>
        private Control ValueCtrl = null;

        /// <summary>
        /// Replaced in Load by the server device's Standard; values of 2014 or more let
        /// nSymbolFilter gate which value kinds can be edited.
        /// </summary>
        uint Standard = 2014;


        public frmEditProperty(PCD3Config conf, PCD3Property prop, string sShortcut, bool isClientProp)
        {

            // The constructor only stores its arguments; no property data reaches the controls
            // until Load, after the window handle exists.
            bInitScaleFirstTime = false;

            pcd3Prop = prop;

            sDeObjShortcut = sShortcut;
            pcd3Conf = conf;

            sHelpKey = Strings.PcdStrings.HELPKEY_EDIT_PROP;

            bClientProp = isClientProp;
            InitializeComponent();

            // One arrow step changes the scale by 0.1, shown with the two decimal places set for
            // nudScale.
            nudScale.Increment = Convert.ToDecimal(0.1);

            // Cleared so that a click on Read/Write only acts on persistence after a
            // CheckedChanged has really been seen.
            b_rb_RW_CheckedChanged = false;//outstanding clic;

            GalraRo.SystemTools.ToFlatStyle(this.Controls);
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

        //###################################################################################
        #region pcd3Settings


        private void ShowCtrls()
        {
            // Every value input is disabled first and only the group of the checked radio is
            // enabled again; all three literal controls are enabled together, but SetValueCtrl has
            // made only one of them visible.
            ud_Value.Enabled = false;
            cb_Value.Enabled = false;
            tb_Value.Enabled = false;
            tb_Addr.Enabled = false;
            tb_Symbol.Enabled = false;
            bu_SymbList.Enabled = false;
            bu_addressRef.Enabled = false;
            bu_Value.Enabled = false;

            if (true == rb_Addr.Checked)
            {
                tb_Addr.Enabled = true;
                // The address picker is only usable for properties carrying the TupelSymbol flag,
                // matching the visibility set in HideFlagCtrls.
                bu_addressRef.Enabled = this.pcd3Prop.CheckFlag(EnumFlag.TupelSymbol);
            }

            if (true == rb_Symbol.Checked)
            {
                tb_Symbol.Enabled = true;
                bu_SymbList.Enabled = true;
            }

            if (true == rb_Value.Checked)
            {
                ud_Value.Enabled = true;
                cb_Value.Enabled = true;
                tb_Value.Enabled = true;

                // The extra value dialog button is enabled only when the property names a dialog
                // type.
                if (pcd3Prop.DialogType != DataType.None)
                {
                    bu_Value.Enabled = true;
                }
            }

            // Persistence and scale both depend on which value kind is now checked, so they are
            // recomputed after each radio change.
            SetPersistance();
            SetScale();

        }


        private void SetValueCtrl()
        {
            // Shows one literal control for the format and sets its range from minval/maxval,
            // where NaN means no bound and a per-format default is used instead; bounds are
            // converted with ToString and decimal.Parse in the current culture.
            decimal lv_int;

            switch (pcd3Prop.ValueType())
            {
                case EnumFormat.BACOIDR:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 0;
                    // With no stored bounds a BACOIDR value ranges 0 to 4194303, one above the
                    // BACOID default below; these replace the designer range.
                    ud_Value.Minimum = (double.IsNaN(pcd3Prop.minval) == true) ? 0 : decimal.Parse(pcd3Prop.minval.ToString());
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? 4194303 : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.BACOID:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 0;
                    ud_Value.Minimum = (double.IsNaN(pcd3Prop.minval) == true) ? 0 : decimal.Parse(pcd3Prop.minval.ToString());
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? 4194302 : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.INT:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 0;
                    ud_Value.Minimum = (double.IsNaN(pcd3Prop.minval) == true) ? int.MinValue : decimal.Parse(pcd3Prop.minval.ToString());
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? int.MaxValue : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.UINT:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 0;
                    // Unsigned formats clamp a negative stored minimum to 0, so minval -5 gives
                    // Minimum 0.
                    if (double.IsNaN(pcd3Prop.minval))
                    {
                        ud_Value.Minimum = 0;
                    }
                    else
                    {
                        lv_int = decimal.Parse(pcd3Prop.minval.ToString());
                        ud_Value.Minimum = (lv_int < 0) ? 0 : lv_int;
                    }
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? uint.MaxValue : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.UINTNN:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 0;
                    if (double.IsNaN(pcd3Prop.minval))
                    {
                        ud_Value.Minimum = 1;
                    }
                    else
                    {
                        lv_int = decimal.Parse(pcd3Prop.minval.ToString());
                        // UINTNN never allows 0: no minimum or a minval of 0 both give Minimum 1.
                        ud_Value.Minimum = (lv_int < 1) ? 1 : lv_int;
                    }
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? uint.MaxValue : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.REAL:
                {
                    ud_Value.Show();
                    // Real values get four decimal places but default to the int range when no
                    // bounds are stored.
                    ud_Value.DecimalPlaces = 4;
                    ud_Value.Minimum = (double.IsNaN(pcd3Prop.minval) == true) ? int.MinValue : decimal.Parse(pcd3Prop.minval.ToString());
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? int.MaxValue : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.UREAL:
                {
                    ud_Value.Show();
                    ud_Value.DecimalPlaces = 4;
                    if (double.IsNaN(pcd3Prop.minval))
                    {
                        ud_Value.Minimum = 0;
                    }
                    else
                    {
                        lv_int = decimal.Parse(pcd3Prop.minval.ToString());
                        ud_Value.Minimum = (lv_int < 0) ? 0 : lv_int;
                    }
                    // Unsigned reals default to 0 through 4294967294.
                    ud_Value.Maximum = (double.IsNaN(pcd3Prop.maxval) == true) ? 4294967294 : decimal.Parse(pcd3Prop.maxval.ToString());
                    ValueCtrl = ud_Value;
                    break;
                }
                case EnumFormat.BOOL:
                {
                    cb_Value.Show();
                    // TRUE is index 0 and FALSE index 1; the Load handler selects by these
                    // indexes.
                    cb_Value.Items.Add("TRUE");
                    cb_Value.Items.Add("FALSE");
                    ValueCtrl = cb_Value;
                    break;
                }
                case EnumFormat.CHOICE_XML:
                {
                    cb_Value.Show();
                    //  only useful information will be added
                    string xmlpropname = pcd3Prop.sXmlList;
                    if (xmlpropname.Equals(""))
                        xmlpropname = pcd3Prop.sName;

                    // Items are ChoiceValueType objects, not strings; OK relies on this to map a
                    // displayed text to a write value.
                    foreach (PCD3Config.ChoiceValueType str in this.pcd3Conf.ReadValueListXML(this.pcd3Conf.sXmlConfigFile, this.sDeObjShortcut, xmlpropname))
                    {
                        cb_Value.Items.Add(str);
                    }
                    ValueCtrl = cb_Value;
                    break;
                }
                case EnumFormat.DIALOG:
                {
                    // Dialog-edited values are held as plain text; bu_Value fills the text box
                    // from the data type editor.
                    tb_Value.Show();
                    ValueCtrl = tb_Value;
                    break;
                }
                default:
                {
                    tb_Value.Show();
                    ValueCtrl = tb_Value;
                    break;
                }
            }
        }

        private void HideFlagCtrls()
        {
            // Each excluded flag control is disabled as well as hidden, because Load and OK test
            // Enabled, not Visible, to decide whether a flag applies.
            if (pcd3Prop.HideFlag(HideFlags.Read))
            {
                rb_RO.Enabled = false;
                rb_RO.Hide();
            }

            if (pcd3Prop.HideFlag(HideFlags.Write))
            {
                rb_RW.Enabled = false;
                rb_RW.Hide();
            }

            if (pcd3Prop.HideFlag(HideFlags.Persistent))
            {
                cb_Persistent.Enabled = false;
                cb_Persistent.Hide();
                nudPersBytes.Hide();
            }

            if (pcd3Prop.HideFlag(HideFlags.Scale))
            {
                la_Static_001.Hide();
                nudScale.Enabled = false;
                nudScale.Hide();
            }

            // The address picker exists only for TupelSymbol properties; for the rest it stays
            // hidden.
            bu_addressRef.Visible = this.pcd3Prop.CheckFlag(EnumFlag.TupelSymbol);
        }



        private void frmEditProperty_Load(object sender, EventArgs e)
        {
            // Enter presses OK and Escape presses Cancel.
            this.AcceptButton = this.bu_OK;
            this.CancelButton = this.bu_Cancel;
            // Starting unchecked makes the later assignment of true raise CheckedChanged, which
            // runs ShowCtrls.
            this.rb_Value.Checked = false;
            // uint.Parse throws if the device standard is not a plain number.
            this.Standard = uint.Parse(this.pcd3Conf.GetServerDevice().Standard);


            // Run before the value control is chosen and before any radio is checked.
            SystemTools.ResizeDialogToDPI(this);

            // The value control and flag visibility must be settled before the radios below are
            // checked, since their CheckedChanged handlers read ValueCtrl-related and
            // hidden/enabled state.
            SetValueCtrl();
            HideFlagCtrls();

            // This call's result includes ADDRESS and SYMBOL, so it decides which of the three
            // value kinds is checked, unlike the call in SetValueCtrl.
            switch (pcd3Prop.ValueType(true))
            {
                case EnumFormat.ADDRESS:
                {
                    rb_Addr.Checked = true;
                    tb_Addr.Text = this.pcd3Prop.FilterString();
                    break;
                }
                case EnumFormat.SYMBOL:
                {
                    rb_Symbol.Checked = true;
                    tb_Symbol.Text = this.pcd3Prop.FilterString();
                    break;
                }
                case EnumFormat.INT:
                case EnumFormat.UINT:
                case EnumFormat.UINTNN:
                case EnumFormat.BACOID:
                case EnumFormat.BACOIDR:
                {
                    rb_Value.Checked = true;
                    ud_Value.Text = pcd3Prop.oValue.ToString();
                    break;
                }
                case EnumFormat.REAL:
                case EnumFormat.UREAL:
                {
                    bInitScaleFirstTime = true;

                    rb_Value.Checked = true;
                    // Stored reals use a dot; it is swapped for the local separator, so "12.5"
                    // shows as "12,5" where the separator is a comma.
                    ud_Value.Text = pcd3Prop.oValue.ToString().Replace(".", SystemTools.decimalSep);
                    break;
                }
                case EnumFormat.BOOL:
                {
                    rb_Value.Checked = true;
                    // Any stored text starting with t or T selects TRUE; everything else selects
                    // FALSE.
                    cb_Value.SelectedIndex = (pcd3Prop.oValue.ToString().ToLower().StartsWith("t")) ? 0 : 1;
                    break;
                }
                case EnumFormat.CHOICE_XML:
                {
                    rb_Value.Checked = true;
                    cb_Value.Text = pcd3Prop.oValue.ToString();
                    break;
                }
                case EnumFormat.DATE:
                case EnumFormat.TIME:
                case EnumFormat.DIALOG:
                {
                    rb_Value.Checked = true;
                    tb_Value.Text = pcd3Prop.oValue.ToString();
                    if (pcd3Prop.DialogType != DataType.None) bu_Value.Enabled = true;
                    break;
                }
                default:
                {
                    rb_Value.Checked = true;
                    tb_Value.Text = pcd3Prop.oValue.ToString();
                    break;
                }
            }

            // Read-only wins when both flags are set; with neither set, read-only is chosen if
            // that control is available.
            if ((true == rb_RO.Enabled) && (true == pcd3Prop.CheckFlag(EnumFlag.ReadOnly)))
            {
                rb_RO.Checked = true;
            }
            else
                if ((true == rb_RW.Enabled) && (true == pcd3Prop.CheckFlag(EnumFlag.ReadWrite)))
            {
                rb_RW.Checked = true;
            }
            else
            {
                if (rb_RO.Enabled) rb_RO.Checked = true;
            }

            // The persistence and reference-gating rules below apply only to non-client
            // properties.
            if (bClientProp == false)
            {
                if ((cb_Persistent.Enabled == true) && (pcd3Prop.CheckFlag(EnumFlag.Persistent)))
                {
                    cb_Persistent.Checked = true;

                    if (pcd3Prop.CheckFlag(EnumFlag.ArrayLength))
                    {
                        decimal lv_value = 1;
                        try
                        {
                            // The stored flag value uses a dot; if it cannot be parsed, 512 is
                            // shown instead and the error is logged.
                            lv_value = decimal.Parse(this.pcd3Prop.GetFlagValue(EnumFlag.Persistent).ToString().Replace(".", SystemTools.decimalSep));
                        }
                        catch (Exception ex)
                        {
                            log.Error("frmEditProperty_Load", ex);
                            lv_value = 512;
                        }
                        // Assigning a value outside nudPersBytes' range throws, which this code
                        // does not catch.
                        nudPersBytes.Value = lv_value;
                    }
                }
                else
                    if (cb_Persistent.Enabled && !pcd3Prop.CheckFlag(EnumFlag.Persistent))
                {
                    cb_Persistent.Checked = false;
                }
                // The low 31 bits of nSymbolFilter enable address and symbol references, and the
                // top bit locks out literal values; for example 0x80000001 enables both reference
                // kinds and disables every literal control.
                if (this.Standard >= 2014)
                {
                    bool enabled = ((this.pcd3Prop.nSymbolFilter & 2147483647) != 0);
                    bool isTupelEditable = ((this.pcd3Prop.nSymbolFilter & 2147483648) == 2147483648);  //check if flag is set
                    
                    this.rb_Addr.Enabled = this.rb_Symbol.Enabled = this.bu_addressRef.Enabled = this.bu_SymbList.Enabled = this.tb_Addr.Enabled = this.tb_Symbol.Enabled = enabled;
                    this.rb_Value.Enabled = this.ud_Value.Enabled = this.tb_Value.Enabled = this.bu_Value.Enabled = (!isTupelEditable);

                    // When literals are locked out but the loaded value was literal, the symbol
                    // reference is selected instead.
                    if (isTupelEditable && this.rb_Value.Checked)
                    {
                        this.rb_Symbol.Checked = true;
                    }
                }
                else
                {
                    // Before standard 2014 every value kind stays editable whatever the filter
                    // says.
                    this.rb_Symbol.Enabled = this.rb_Addr.Enabled = this.rb_Value.Enabled = true;
                    this.bu_addressRef.Enabled = this.bu_SymbList.Enabled = true;
                    this.tb_Symbol.Enabled = this.tb_Addr.Enabled = this.tb_Value.Enabled = this.ud_Value.Enabled = true;



                }
            }
            else
            {
                // Client properties never offer persistence, and offer scale only for the AI, AO,
                // AV and SC-A object shortcuts.
                cb_Persistent.Enabled = false;
                cb_Persistent.Hide();

                if ((true == nudScale.Enabled) &&
                    ((sDeObjShortcut != "AI") && (sDeObjShortcut != "AO") && (sDeObjShortcut != "AV")&& (sDeObjShortcut != "SC-A")))
                {
                    la_Static_001.Hide();
                    nudScale.Enabled = false;
                    nudScale.Hide();
                }
            }

            // A stored scale other than 1 is kept only for address or symbol values; a literal
            // with scale 2.5 shows 1 instead, and an unparsable scale also falls back to 1.
            if (pcd3Prop.CheckFlag(EnumFlag.Scale))
            {
                decimal lv_value = 1;
                try
                {
                    lv_value = decimal.Parse(this.pcd3Prop.GetFlagValue(EnumFlag.Scale).ToString().Replace(".", SystemTools.decimalSep));
                }
                catch (Exception ex)
                {
                    log.Error("frmEditProperty_Load", ex);
                    lv_value = 1;
                }
                decimal defaultvalue = 1;
                nudScale.Value = (this.pcd3Prop.IsAddress == true || this.pcd3Prop.IsSymbol == true || lv_value == defaultvalue) ? lv_value : defaultvalue;
            }

            // The title shows the property name so several open property dialogs can be told
            // apart.
            this.Text = "Properties: " + pcd3Prop.sName;
        }


        #endregion pcd3Settings
        //###################################################################################


        private void bu_OK_Click(object sender, EventArgs e)
        {
            // Persistence is kept only when its checkbox is enabled and checked; the byte count is
            // written when its field is enabled, otherwise "0".
            if (cb_Persistent.Enabled == true)
            {
                if (cb_Persistent.Checked == true)
                {
                    if (nudPersBytes.Enabled == true)
                    {
                        pcd3Prop.AddFlag(EnumFlag.Persistent, nudPersBytes.Text);
                    }
                    else
                    {
                        String lv_num = "0";
                        pcd3Prop.AddFlag((EnumFlag.Persistent).ToString(), lv_num);
                    }
                }
                else
                {
                    pcd3Prop.DelFlag(EnumFlag.Persistent);
                }
            }
            else
            {
                pcd3Prop.DelFlag(EnumFlag.Persistent);
            }
            // For a REAL property with a visible scale the scale flag is always rewritten, even
            // when it is 1, with the local separator turned back into a dot; other formats store
            // scale only when it differs from 1.
            if (!pcd3Prop.HideFlag(HideFlags.Scale) && Enum.IsDefined(typeof(EnumFormat), pcd3Prop.sFormat) &&
                pcd3Prop.sFormat == EnumFormat.REAL.ToString())
            {
                pcd3Prop.DelFlag(EnumFlag.Scale);
                pcd3Prop.AddFlag((EnumFlag.Scale).ToString(), this.nudScale.Text.Replace(SystemTools.decimalSep, "."));

            }
            else
            {
                if (nudScale.Enabled == true)
                {
                    if (nudScale.Value != 1)
                        pcd3Prop.AddFlag((EnumFlag.Scale).ToString(), this.nudScale.Text.Replace(SystemTools.decimalSep, "."));
                    else
                        pcd3Prop.DelFlag(EnumFlag.Scale);
                }
                else
                {
                    pcd3Prop.DelFlag(EnumFlag.Scale);
                }
            }
            // Read-only and read-write are kept mutually exclusive; when neither enabled radio is
            // checked both flags are removed.
            if (rb_RO.Enabled || rb_RW.Enabled)
            {
                if ((rb_RO.Enabled == true) && (rb_RO.Checked == true))
                {
                    pcd3Prop.AddFlag(EnumFlag.ReadOnly);
                    pcd3Prop.DelFlag(EnumFlag.ReadWrite);

                }
                else
                    if ((rb_RW.Enabled == true) && (rb_RW.Checked == true))
                {
                    pcd3Prop.AddFlag(EnumFlag.ReadWrite);
                    pcd3Prop.DelFlag(EnumFlag.ReadOnly);
                }
                else
                {
                    pcd3Prop.DelFlag(EnumFlag.ReadWrite);
                    pcd3Prop.DelFlag(EnumFlag.ReadOnly);
                }
            }

            // Flags have already been written at this point; the empty-reference checks below
            // return without setting DialogResult, so the dialog stays open with those flag
            // changes applied.
            if (rb_Value.Checked)
            {
                if (ValueCtrl != null)
                {
                    if (ValueCtrl is ComboBox)
                    {
                        // An empty combo text leaves the stored value untouched.
                        if (ValueCtrl.Text != "")
                        {
                            String textInTextBox = ValueCtrl.Text;
                            ComboBox cmbBx = (ComboBox)ValueCtrl;
                            if (cmbBx.SelectedItem is PCD3Config.ChoiceValueType)
                            {
                                // Exclude the User changes the text in the TextBox of the ComboBox
                                PCD3Config.ChoiceValueType item = (PCD3Config.ChoiceValueType)cmbBx.SelectedItem;
                                // If the user typed over the selected item's display text, the
                                // typed text is stored; otherwise the item's write value is stored
                                // when it has one, else its display value.
                                if (String.Compare(textInTextBox, item.sDispVal) != 0) // Is different than original value
                                    pcd3Prop.oValue = textInTextBox;
                                else
                                {
                                    pcd3Prop.oValue = (item.useWriteVal) ? item.sWriteVal : item.sDispVal;
                                }
                            }
                            else
                                pcd3Prop.oValue = textInTextBox;
                        }
                    }
                    else
                    {
                        if (pcd3Prop.ValueType() == EnumFormat.REAL || pcd3Prop.ValueType() == EnumFormat.UREAL)
                        {
                            // Real values are stored with a dot; an empty field stores "---", the
                            // same marker Delete uses.
                            pcd3Prop.oValue = ValueCtrl.Text != "" ? ValueCtrl.Text.Replace(SystemTools.decimalSep, ".") : "---";
                        }
                        else
                        {
                            pcd3Prop.oValue = ValueCtrl.Text != "" ? ValueCtrl.Text : "---";
                        }
                    }
                }
            }
            else
                if (rb_Addr.Checked)
            {
                // An empty address shows a message and keeps the dialog open for correction.
                if (tb_Addr.Text == "")
                {
                    MessageBox.Show(this, Strings.PcdStrings.ED_PROP_CORR_ADDRESS,
                                    Strings.PcdStrings.ATTENTION_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // ExpandString builds the stored reference from the short text shown, the reverse
                // of the FilterString call in Load.
                pcd3Prop.oValue = pcd3Prop.ExpandString(tb_Addr.Text, EnumFormat.ADDRESS);
            }
            else
                if (rb_Symbol.Checked)
            {
                if (tb_Symbol.Text == "")
                {
                    MessageBox.Show(this, Strings.PcdStrings.ED_PROP_CORR_SYMBOL,
                                    Strings.PcdStrings.ATTENTION_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                pcd3Prop.oValue = pcd3Prop.ExpandString(tb_Symbol.Text, EnumFormat.SYMBOL);
            }
            else
            {
                // With no value kind checked the property is stored as empty.
                pcd3Prop.oValue = "---";
            }

            // Any message left on the property is cleared once it has been edited.
            pcd3Prop.sMessage = "";


            // Setting DialogResult closes the modal dialog and tells the caller to take the
            // changed property.
            DialogResult = DialogResult.OK;
        }


        private void bu_SymbList_Click(object sender, EventArgs e)
        {
            // TupelSymbol properties use the tuple symbol dialog; an empty result or Cancel leaves
            // the current symbol unchanged.
            if (pcd3Prop.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelSymbolDlg dlg = new TupelSymbolDlg(tb_Symbol.Text, pcd3Prop.nSymbolFilter, this.pcd3Conf);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (dlg.SymbolString != "")
                    {
                        rb_Symbol.Checked = true;
                        tb_Symbol.Text = dlg.SymbolString;
                    }
                }
            }
            else
            {
                OpenSymbolDlg m_SelectSymbol = new OpenSymbolDlg();
                m_SelectSymbol.ShowDlg(pcd3Conf.sCPUPath, pcd3Prop.nSymbolFilter, tb_Symbol.Text);
                if (m_SelectSymbol.SelectedSymbol != "")
                {
                    // Sizes of 1 or less all count as a single element, so a property of size 0
                    // accepts a symbol of size 1, while a property of size 4 rejects a single
                    // symbol with a message and keeps the old text.
                    int g = (m_SelectSymbol.SelectSymbolArraySize > 1) ? m_SelectSymbol.SelectSymbolArraySize : 1;
                    int p = (pcd3Prop.arraySize > 1) ? pcd3Prop.arraySize : 1;
                    if (g != p)
                    {
                        StringBuilder str = new StringBuilder("Property is expected to be ");
                        if (pcd3Prop.arraySize > 1)
                            str.AppendFormat("an array of {0} elements\n", pcd3Prop.arraySize);
                        else
                            str.Append("a single element\n");

                        str.AppendFormat("{0} is ", m_SelectSymbol.SelectedSymbol);
                        if (m_SelectSymbol.SelectSymbolArraySize > 1)
                            str.AppendFormat("an array of {0} elements\n", m_SelectSymbol.SelectSymbolArraySize);
                        else
                            str.Append("a single element\n");

                        str.Append("Please choose a symbol with the correct size");
                        MessageBox.Show(str.ToString(), "Error, inconsistant symbol selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        rb_Symbol.Checked = true;
                        tb_Symbol.Text = m_SelectSymbol.SelectedSymbol;
                    }

                }

            }
        }


        private void rb_Value_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all three value-kind radios; it runs for the radio being unchecked as well
            // as the one being checked, but only the checked one changes the scale.
            RadioButton radBtn = sender as RadioButton;
            if (radBtn.Checked)
            {
                if (radBtn.Name == "rb_Value")
                {
                    // Choosing a literal value resets scale to 1 and arms the one-time default for
                    // a later switch to a reference.
                    bInitScaleFirstTime = true;
                    nudScale.Value = 1;
                }
                else
                {
                    if (bInitScaleFirstTime)
                    {
                        bInitScaleFirstTime = false;
                        nudScale.Value = pcd3Conf.ScaleDefault;
                    }
                }
            }
            // Runs on every event, including the unchecking one, so the controls always follow the
            // current radio state.
            ShowCtrls();
        }



        private void bu_Value_Click(object sender, EventArgs e)
        {
            // The current text is handed to the data type editor, and the text box is updated only
            // when the editor reports a change.
            DatatypeInterface datatypeInterface = new DatatypeInterface(pcd3Conf.HelpFile);

            datatypeInterface.SetPropertyValue(this.tb_Value.Text);
            if (datatypeInterface.Edit(this.pcd3Prop.DialogType, this, this.pcd3Conf.SimpleMode, pcd3Conf.ReadSimpleValueListXML, this.pcd3Prop.sExtraDialogParam))
            {
                this.tb_Value.Text = datatypeInterface.GetPropertyValue();
            }
        }

        private void bu_Empty_Click(object sender, EventArgs e)
        {
            // Confirmation is asked only in SimpleMode; otherwise Delete empties the value and
            // closes immediately, leaving the flags as they were.
            string text = string.Format(GalraRo.Strings.PcdStrings.DELETE_ELEMENT, this.pcd3Prop.sName);
            DialogResult yes = DialogResult.Yes;

            if (this.pcd3Conf.SimpleMode)
            {
                yes = System.Windows.Forms.MessageBox.Show(this, text, GalraRo.Strings.PcdStrings.WARNING_HEAD, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }

            if (yes == DialogResult.Yes)
            {
                this.pcd3Prop.oValue = "---";
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Set by CheckedChanged on either access radio; because CheckedChanged is raised before
        /// Click when the user clicks, rb_RW_Click can tell a click that changed the selection from
        /// one that did not.
        /// </summary>
        bool b_rb_RW_CheckedChanged = false;
        private void rb_RW_CheckedChanged(object sender, EventArgs e)
        {
            b_rb_RW_CheckedChanged = true;

            // Persistence is available only for read-write literal values, so every access change
            // re-evaluates it.
            SetPersistance();
        }

        private void SetScale()
        {
            // When scale is excluded for the property it stays hidden; otherwise it is shown only
            // for address and symbol references, not for literal values.
            if (!pcd3Prop.HideFlag(HideFlags.Scale))
            {
                if (rb_Value.Checked)
                {
                    nudScale.Enabled = false;
                    nudScale.Visible = false;
                    la_Static_001.Visible = false;
                }
                else
                {
                    nudScale.Enabled = true;
                    nudScale.Visible = true;
                    la_Static_001.Visible = true;
                }
            }
        }

        private void SetPersistance()
        {
            // Persistence applies to literal values only; for references the controls are reset
            // and hidden.
            if (rb_Value.Checked)
            {
                if (!pcd3Prop.HideFlag(HideFlags.Persistent))
                {
                    cb_Persistent.Show();
                    nudPersBytes.Show();
                }

                if (rb_RW.Checked)
                {
                    if (!pcd3Prop.HideFlag(HideFlags.Persistent))
                    {
                        cb_Persistent.Enabled = true;
                        EnableArrayLength(true);
                        // With PersistentReadWrite, switching to read-write restores the checkbox
                        // from the Persistent flag and sets the byte count to 512 when it is
                        // editable.
                        if (pcd3Prop.CheckFlag(EnumFlag.PersistentReadWrite))
                        {
                            cb_Persistent.Checked = pcd3Prop.CheckFlag(EnumFlag.Persistent);
                            if (nudPersBytes.Enabled) nudPersBytes.Value = 512;
                        }
                    }
                }
                else
                {
                    DisablePersistance();
                }
            }
            else
            {
                DisablePersistance();
                cb_Persistent.Hide();
                nudPersBytes.Hide();
            }
        }

        /// <summary>
        /// Leaves persistence off with a byte count of 0; since the checkbox is then disabled, OK
        /// removes the Persistent flag.
        /// </summary>
        private void DisablePersistance()
        {
            EnableArrayLength(false);
            cb_Persistent.Enabled = false;
            cb_Persistent.Checked = false;
            nudPersBytes.Enabled = false;
            nudPersBytes.Value = 0;
        }

        private void EnableArrayLength(bool enable)
        {

            // The byte count is editable only for properties with the ArrayLength flag; for the
            // rest it is forced to 0 and its enabled state is left unchanged.
            if (pcd3Prop.CheckFlag(EnumFlag.ArrayLength))
            {
                nudPersBytes.Enabled = enable;
            }
            else
            {
                nudPersBytes.Value = 0;
            }
        }

        private void nudScale_Validating(object sender, CancelEventArgs e)
        {
            // A scale of 0 is never kept: leaving the field or stepping to 0 both turn it into 1.
            if (nudScale.Value == 0) nudScale.Value = 1;
        }

        private void nudScale_ValueChanged(object sender, EventArgs e)
        {
            if (nudScale.Value == 0) nudScale.Value = 1;
        }

        private void rb_RW_Click(object sender, EventArgs e)
        {

            // Only a click that actually changed the access selection turns persistence on by
            // default, and only when the persistence checkbox is visible.
            if (b_rb_RW_CheckedChanged)
            {
                b_rb_RW_CheckedChanged = false;
                SetPersistance();
                if (cb_Persistent.Visible)
                {
                    cb_Persistent.Checked = true;
                }

            }
        }

        private void bu_addressRef_Click(object sender, EventArgs e)
        {
            // Only TupelSymbol properties have an address picker; the result replaces the address
            // text and selects the address reference unless it is empty.
            if (pcd3Prop.CheckFlag(EnumFlag.TupelSymbol))
            {
                TupelMediaAddressDlg dlg = new TupelMediaAddressDlg(tb_Addr.Text, pcd3Prop.nSymbolFilter, this.pcd3Conf);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (dlg.ResultString != string.Empty)
                    {
                        rb_Addr.Checked = true;
                        tb_Addr.Text = dlg.ResultString;
                    }
                }
            }
        }
    }
}
