/*
 * Edits a recipient that is either a device, given by its instance number, or an address, given by
 * a network number and a MAC address from a nested ctrlMACAddress. The cbbType selection decides
 * which widgets are visible; the device widgets and the address widgets share the same screen
 * position. BuildPropertyString writes "([choice] (...))", where choice is the combo index, and
 * ScanPropertyString reads the choice digit back and then fills the widgets of that branch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SBACnet_Datatype.Strings;
using ExtendedComponents;
using System.ComponentModel;
using System.Drawing;

namespace SBACnet_Datatype
{
    public class ctrlBACnetRecipient : DataTypeBaseCtrl
    {
        /// <summary>
        /// logger
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private System.Windows.Forms.Label txtType;
        private ExtendedComponents.ExtNumericUpDown nudRecAddress;
        private System.Windows.Forms.Label txtNetNo;
        private System.Windows.Forms.Label txtMac;
        private ExtendedComponents.ExtNumericUpDown nudDevInst;
        private System.Windows.Forms.ComboBox cbbType;
        private System.Windows.Forms.Label txtInst;
        private ctrlMACAddress ctrlMAC;
        private System.ComponentModel.IContainer components = null;

        #region constructor load

        public ctrlBACnetRecipient()
        {
            InitializeComponent();

            // Going to index 1 and back to 0 runs cbbType_SelectedIndexChanged, so the control
            // starts with only the device widgets visible.
            cbbType.SelectedIndex = 1;
            cbbType.SelectedIndex = 0;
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

        private void InitializeComponent()
        {
            this.txtType = new System.Windows.Forms.Label();
            this.cbbType = new System.Windows.Forms.ComboBox();
            this.txtInst = new System.Windows.Forms.Label();
            this.nudRecAddress = new ExtendedComponents.ExtNumericUpDown();
            this.txtNetNo = new System.Windows.Forms.Label();
            this.txtMac = new System.Windows.Forms.Label();
            this.nudDevInst = new ExtendedComponents.ExtNumericUpDown();
            this.ctrlMAC = new SBACnet_Datatype.ctrlMACAddress();
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).BeginInit();
            this.SuspendLayout();
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(8, 16);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(100, 23);
            this.txtType.TabIndex = 0;
            this.txtType.Text = "Recipient Type:";
            this.txtType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbbType
            // 
            this.cbbType.Items.AddRange(new object[] {
            "device",
            "address"});
            this.cbbType.Location = new System.Drawing.Point(93, 18);
            this.cbbType.Name = "cbbType";
            this.cbbType.Size = new System.Drawing.Size(241, 21);
            this.cbbType.TabIndex = 1;
            this.cbbType.Text = "device";
            this.cbbType.SelectedIndexChanged += new System.EventHandler(this.cbbType_SelectedIndexChanged);
            // 
            // txtInst
            // 
            this.txtInst.Location = new System.Drawing.Point(8, 48);
            this.txtInst.Name = "txtInst";
            this.txtInst.Size = new System.Drawing.Size(100, 23);
            this.txtInst.TabIndex = 2;
            this.txtInst.Text = "Instance No.:";
            this.txtInst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudRecAddress
            // 
            this.nudRecAddress.Location = new System.Drawing.Point(94, 48);
            this.nudRecAddress.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudRecAddress.Name = "nudRecAddress";
            this.nudRecAddress.Size = new System.Drawing.Size(241, 20);
            this.nudRecAddress.TabIndex = 38;
            // 
            // txtNetNo
            // 
            this.txtNetNo.Location = new System.Drawing.Point(8, 48);
            this.txtNetNo.Name = "txtNetNo";
            this.txtNetNo.Size = new System.Drawing.Size(80, 23);
            this.txtNetNo.TabIndex = 2;
            this.txtNetNo.Text = "Network No.:";
            this.txtNetNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMac
            // 
            this.txtMac.Location = new System.Drawing.Point(8, 72);
            this.txtMac.Name = "txtMac";
            this.txtMac.Size = new System.Drawing.Size(100, 23);
            this.txtMac.TabIndex = 4;
            this.txtMac.Text = "MAC-Address:";
            this.txtMac.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDevInst
            // 
            this.nudDevInst.Location = new System.Drawing.Point(94, 48);
            this.nudDevInst.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nudDevInst.Name = "nudDevInst";
            this.nudDevInst.Size = new System.Drawing.Size(241, 20);
            this.nudDevInst.TabIndex = 3;
            // 
            // ctrlMAC
            // 
            this.ctrlMAC.Location = new System.Drawing.Point(94, 72);
            this.ctrlMAC.Name = "ctrlMAC";
            this.ctrlMAC.PropertyString = "";
            this.ctrlMAC.Size = new System.Drawing.Size(241, 53);
            this.ctrlMAC.TabIndex = 39;
            // 
            // ctrlBACnetRecipient
            // 
            this.Controls.Add(this.ctrlMAC);
            this.Controls.Add(this.nudDevInst);
            this.Controls.Add(this.txtMac);
            this.Controls.Add(this.txtNetNo);
            this.Controls.Add(this.nudRecAddress);
            this.Controls.Add(this.txtInst);
            this.Controls.Add(this.cbbType);
            this.Controls.Add(this.txtType);
            this.Name = "ctrlBACnetRecipient";
            this.Size = new System.Drawing.Size(343, 137);
            this.Load += new System.EventHandler(this.ctrlBACnetRecipient_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudRecAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDevInst)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region interpret property string

        /// <summary>
        /// reads in a property string and interprets it. if succesful,
        /// get[Property] should return the same value as in the propertystring
        /// must set the value appropriately.
        /// it also must chance the sPropertyString if a value was changed.
        /// </summary>
        /// <returns>field was set with the right values</returns>
        protected override bool ScanPropertyString()
        {
            if (String.IsNullOrEmpty(sPropertyString) ||
                sPropertyString == "---" ||
                ParentForm == null)
            {
                sPropertyString = "";
                return true;
            }

            // Brackets are stripped only when the string begins with "(". A bare "[1] (...)" is
            // therefore read as it is.
            if (sPropertyString.IndexOf("(") == 0)
            {
                sPropertyString = DeleteUnusedBrackets(sPropertyString);

                if (String.IsNullOrEmpty(sPropertyString) || sPropertyString == "---")
                {
                    sPropertyString = "";
                    return true;
                }
            }

            //choose
            string s = sPropertyString.Substring(sPropertyString.IndexOf("[", 0, 1) + 1, 1);
            // The choice character was taken after a leading "[". IndexOf looks at the first
            // character only, so without "[" the first character itself is used. sValues is the
            // text after the first "]", or the whole string if there is none. For example, "[1]
            // (5,m)" gives the choice "1" and the values "(5,m)".
            string sValues = sPropertyString.Substring(sPropertyString.IndexOf("]", 0) + 1);
            sValues = sValues.Trim();

            // A non-numeric choice defaults to device. The combo has only two items, so the choice
            // must be 0 or 1, or the assignment below throws.
            int result = 0;
            if (IsNumeric(s))
                result = int.Parse(s);

            cbbType.SelectedIndex = result;

            sValues = DeleteUnusedBrackets(sValues);
            // The values are split on every comma, so a MAC string that contains commas produces
            // more than two parts and is not applied.
            string[] values = sValues.Split(new char[] { ',' });

            if (values != null)
            {
                switch (result)
                {

                    // An address needs exactly two parts. The network number is applied only if
                    // numeric, and the MAC text is passed to ctrlMAC for parsing; any other part
                    // count leaves the widgets unchanged and still returns true.
                    case 1:   // Address (NetworkNo., MAC-Address)
                        if (values.Length == 2)
                        {
                            if (IsNumeric(values[0]))
                            {
                                nudRecAddress.Value = int.Parse(values[0]);
                            }
                            ctrlMAC.PropertyString = values[1];
                        }
                        break;

                    // The device form is "(device,instance)", so the instance is the second part.
                    // For example, "([0] (device,17))" sets the instance to 17.
                    default:   // Device (InstanceNo.)
                        if (values.Length == 2)
                        {
                            if (IsNumeric(values[1]))
                            {
                                nudDevInst.Value = int.Parse(values[1]);
                            }
                        }
                        break;
                }
            }
            return true;
        }

        #endregion

        #region build property string

        /// <summary>
        /// builds from values of components the propertystring
        /// the values must placed in the same order and same separators
        /// as the interpretation
        /// </summary>
        /// <returns>sPropertyString was built in the right order as can be parsed later</returns>
        protected override bool BuildPropertyString()
        {
            // The output mirrors the scanner: the choice index in brackets, then the branch
            // values. For example, address 5 with MAC text m gives "([1] (5,m))", and device 17
            // gives "([0] (device,17))".
            sPropertyString = "(";

            sPropertyString += "[" + Convert.ToString(cbbType.SelectedIndex) + "] ";

            switch (cbbType.SelectedIndex)
            {	
                case 1:  //Address
                    sPropertyString += "(" + Convert.ToString(nudRecAddress.Value) + ",";
                    sPropertyString += ctrlMAC.PropertyString + ")";
                    break;

                default:	//Device
                    sPropertyString += "(device," + Convert.ToString(nudDevInst.Value) + ")";
                    break;
            }
            sPropertyString += ")";
            return true;
        }

        #endregion

        #region events

        private void tbRecAddress_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// All the branch widgets are hidden first, then only the set for the current choice is
        /// shown. They share the same positions, so showing both sets would overlap them.
        /// </summary>
        private void cbbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtInst.Hide();
            nudDevInst.Hide();
            txtMac.Hide();
            txtNetNo.Hide();
            nudRecAddress.Hide();
            ctrlMAC.Hide();
            switch (cbbType.SelectedIndex)
            {
                case 1:
                    txtMac.Show();
                    txtNetNo.Show();
                    nudRecAddress.Show();
                    ctrlMAC.Show();
                    break;
                default:
                    txtInst.Show();
                    nudDevInst.Show();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Laden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlBACnetRecipient_Load(object sender, EventArgs e)
        {

        }
    }
}
