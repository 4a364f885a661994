/*
 * Edits the BACnet data link settings held in a PCD3Datalink object. The IP part has a network
 * number, UDP port, operating mode, autoconnect text, foreign device address and port, and a BBMD
 * address table. The PTP part has a serial port, timeouts, autoconnect text, incoming passwords
 * and outgoing remote numbers. The Load handler copies the object into the controls, and list
 * views hold the table rows while the dialog is open. Small sub-dialogs add or edit one row at a
 * time, and only the OK handler writes back, rebuilding each stored list from its list view. The
 * server device's Standard, read through the PCD3Config given to the constructor, decides whether
 * saving is possible at all.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using log4net;
using SBACnet.Datatype;
using GalraRo.Strings;

namespace GalraRo
{
	/// <summary>
	/// Dialog that copies pcd3Datalink into controls on load and writes every control back on OK.
	/// Cancel leaves the model untouched, because nothing is written before OK.
	/// </summary>
	public class frmBACNetDataLink : CallHelpForm
	{
		private System.Windows.Forms.Panel pa_Seperator_001;
		private System.Windows.Forms.Button bu_Cancel;
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.ImageList il_ButtonPics;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gb_DLChoice;
		private System.Windows.Forms.CheckBox cb_IP;
		private System.Windows.Forms.CheckBox cb_PTP;
		private System.Windows.Forms.TabPage tp_DataLink_IP;
		private System.Windows.Forms.GroupBox gb_FD;
		private System.Windows.Forms.Label la_Static_014;
		private GalraRo.Components.ExtNumericUpDown ud_FD_Port;
		private System.Windows.Forms.Label la_Static_009;
		private System.Windows.Forms.Label la_Static_013;
		private System.Windows.Forms.GroupBox gb_BBMD;
		private System.Windows.Forms.ListView lv_BDT;
		private System.Windows.Forms.ColumnHeader ch_Addr;
		private System.Windows.Forms.ColumnHeader ch_Port;
		private System.Windows.Forms.ColumnHeader ch_Subnet;
		private System.Windows.Forms.Button bu_Del;
		private System.Windows.Forms.Button bu_Edit;
		private System.Windows.Forms.Button bu_Add;
		private System.Windows.Forms.CheckBox cb_OneHop;
		private System.Windows.Forms.ComboBox cb_IP_Modus;
		private GalraRo.Components.ExtNumericUpDown ud_IP_UDPPort;
		private System.Windows.Forms.Label la_Static_002;
		private GalraRo.Components.ExtNumericUpDown ud_IP_NetNo;
		private System.Windows.Forms.Label la_Static_001;
		private System.Windows.Forms.TabPage tp_DataLink_PTP;
		private System.Windows.Forms.Button bu_AddAutoCon;
		private System.Windows.Forms.ListView lv_Remote;
		private System.Windows.Forms.ColumnHeader ch_NetNo;
		private System.Windows.Forms.ColumnHeader ch_RemoteNo;
		private System.Windows.Forms.ColumnHeader ch_RemotePwd;
		private System.Windows.Forms.ListView lv_Pwd;
		private System.Windows.Forms.ColumnHeader ch_Pwd;
		private System.Windows.Forms.TextBox tb_AutoCon;
		private System.Windows.Forms.Label la_Static_017;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label la_Static_016;
		private GalraRo.Components.ExtNumericUpDown ud_ConTO;
		private GalraRo.Components.ExtNumericUpDown ud_IdleTO;
		private System.Windows.Forms.Button bu_DelNo;
		private System.Windows.Forms.Button bu_EditNo;
		private System.Windows.Forms.Button bu_AddNo;
		private System.Windows.Forms.Label la_Static_004;
		private System.Windows.Forms.Button bu_DelPW;
		private System.Windows.Forms.Button bu_EditPW;
		private System.Windows.Forms.Button bu_AddPW;
		private System.Windows.Forms.Label la_Static_005;
		private System.Windows.Forms.TabControl tc_DataLink;
		/// <summary>
		/// The item index is what gets stored as ptp.port.nSaiaPort, and the designer adds only "0"
		/// and "1". Load maps a stored 1 to index 1 and falls back to index 0 for anything outside
		/// 0..1, such as 2 or -1.
		/// </summary>
		public System.Windows.Forms.ComboBox cb_SerialPort;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btIPAutocon;
		private System.Windows.Forms.TextBox tbIPAutoCon;
		private System.Windows.Forms.Label txtIPAutoCon;
		private GalraRo.Components.IpBox ab_FD_Address;
		private System.Windows.Forms.RichTextBox txtENABLE_DATALINK;

		/// <summary>
		/// Read only in the Load handler, to get the server device's Standard string.
		/// </summary>
		private PCD3Config		pcd3Config;

		/// <summary>
		/// bu_OK_Click writes into this same object rather than replacing it, so the caller sees
		/// the edits through its own reference.
		/// </summary>
		public PCD3Datalink		pcd3Datalink = null;
        /// <summary>
        /// Holds 2014 until the Load handler replaces it with the parsed Standard of the server
        /// device; cb_Type_Click also reads it.
        /// </summary>
        private uint Standard = 2014;

 

		/// <summary>
		/// Only the configuration is stored here. The controls are filled in the Load handler,
		/// after the caller has set pcd3Datalink.
		/// </summary>
		public frmBACNetDataLink ( PCD3Config cfg)
		{
			InitializeComponent();
			// Passed this.Controls, which InitializeComponent has just filled, so the call must
			// stay after it.
			SystemTools.ToFlatStyle(this.Controls);
			sHelpKey = PcdStrings.HELPKEY_DATALINK;
			this.pcd3Config = cfg;
		}

		/// <summary>
		/// Builds the control tree: the IP and PTP tab pages inside tc_DataLink, with the FD and
		/// BBMD group boxes placed at the same spot on the IP page and both hidden. It wires the
		/// buttons, the list double-clicks and the IP and PTP check boxes to the handlers below.
		/// The port fields start at 47808, but Load overwrites both of them from the model.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBACNetDataLink));
            this.pa_Seperator_001 = new System.Windows.Forms.Panel();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_OK = new System.Windows.Forms.Button();
            this.il_ButtonPics = new System.Windows.Forms.ImageList(this.components);
            this.gb_DLChoice = new System.Windows.Forms.GroupBox();
            this.txtENABLE_DATALINK = new System.Windows.Forms.RichTextBox();
            this.cb_PTP = new System.Windows.Forms.CheckBox();
            this.cb_IP = new System.Windows.Forms.CheckBox();
            this.tp_DataLink_IP = new System.Windows.Forms.TabPage();
            this.btIPAutocon = new System.Windows.Forms.Button();
            this.tbIPAutoCon = new System.Windows.Forms.TextBox();
            this.txtIPAutoCon = new System.Windows.Forms.Label();
            this.gb_FD = new System.Windows.Forms.GroupBox();
            this.ab_FD_Address = new GalraRo.Components.IpBox();
            this.la_Static_014 = new System.Windows.Forms.Label();
            this.ud_FD_Port = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_009 = new System.Windows.Forms.Label();
            this.la_Static_013 = new System.Windows.Forms.Label();
            this.gb_BBMD = new System.Windows.Forms.GroupBox();
            this.lv_BDT = new System.Windows.Forms.ListView();
            this.ch_Addr = new System.Windows.Forms.ColumnHeader();
            this.ch_Port = new System.Windows.Forms.ColumnHeader();
            this.ch_Subnet = new System.Windows.Forms.ColumnHeader();
            this.bu_Del = new System.Windows.Forms.Button();
            this.bu_Edit = new System.Windows.Forms.Button();
            this.bu_Add = new System.Windows.Forms.Button();
            this.cb_OneHop = new System.Windows.Forms.CheckBox();
            this.cb_IP_Modus = new System.Windows.Forms.ComboBox();
            this.ud_IP_UDPPort = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_002 = new System.Windows.Forms.Label();
            this.ud_IP_NetNo = new GalraRo.Components.ExtNumericUpDown();
            this.la_Static_001 = new System.Windows.Forms.Label();
            this.tp_DataLink_PTP = new System.Windows.Forms.TabPage();
            this.cb_SerialPort = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bu_AddAutoCon = new System.Windows.Forms.Button();
            this.lv_Remote = new System.Windows.Forms.ListView();
            this.ch_NetNo = new System.Windows.Forms.ColumnHeader();
            this.ch_RemoteNo = new System.Windows.Forms.ColumnHeader();
            this.ch_RemotePwd = new System.Windows.Forms.ColumnHeader();
            this.lv_Pwd = new System.Windows.Forms.ListView();
            this.ch_Pwd = new System.Windows.Forms.ColumnHeader();
            this.tb_AutoCon = new System.Windows.Forms.TextBox();
            this.la_Static_017 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.la_Static_016 = new System.Windows.Forms.Label();
            this.ud_ConTO = new GalraRo.Components.ExtNumericUpDown();
            this.ud_IdleTO = new GalraRo.Components.ExtNumericUpDown();
            this.bu_DelNo = new System.Windows.Forms.Button();
            this.bu_EditNo = new System.Windows.Forms.Button();
            this.bu_AddNo = new System.Windows.Forms.Button();
            this.la_Static_004 = new System.Windows.Forms.Label();
            this.bu_DelPW = new System.Windows.Forms.Button();
            this.bu_EditPW = new System.Windows.Forms.Button();
            this.bu_AddPW = new System.Windows.Forms.Button();
            this.la_Static_005 = new System.Windows.Forms.Label();
            this.tc_DataLink = new System.Windows.Forms.TabControl();
            this.gb_DLChoice.SuspendLayout();
            this.tp_DataLink_IP.SuspendLayout();
            this.gb_FD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_FD_Port)).BeginInit();
            this.gb_BBMD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_IP_UDPPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ud_IP_NetNo)).BeginInit();
            this.tp_DataLink_PTP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_ConTO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ud_IdleTO)).BeginInit();
            this.tc_DataLink.SuspendLayout();
            this.SuspendLayout();
            // 
            // pa_Seperator_001
            // 
            this.pa_Seperator_001.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pa_Seperator_001.Location = new System.Drawing.Point(8, 535);
            this.pa_Seperator_001.Margin = new System.Windows.Forms.Padding(0);
            this.pa_Seperator_001.Name = "pa_Seperator_001";
            this.pa_Seperator_001.Size = new System.Drawing.Size(364, 5);
            this.pa_Seperator_001.TabIndex = 10;
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bu_Cancel.Location = new System.Drawing.Point(299, 553);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(70, 25);
            this.bu_Cancel.TabIndex = 1;
            this.bu_Cancel.Text = "Cancel";
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // bu_OK
            // 
            this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_OK.Location = new System.Drawing.Point(219, 553);
            this.bu_OK.Name = "bu_OK";
            this.bu_OK.Size = new System.Drawing.Size(70, 25);
            this.bu_OK.TabIndex = 0;
            this.bu_OK.Text = "OK";
            this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
            // 
            // il_ButtonPics
            // 
            this.il_ButtonPics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_ButtonPics.ImageStream")));
            this.il_ButtonPics.TransparentColor = System.Drawing.Color.Aqua;
            this.il_ButtonPics.Images.SetKeyName(0, "");
            this.il_ButtonPics.Images.SetKeyName(1, "");
            this.il_ButtonPics.Images.SetKeyName(2, "");
            this.il_ButtonPics.Images.SetKeyName(3, "");
            this.il_ButtonPics.Images.SetKeyName(4, "");
            this.il_ButtonPics.Images.SetKeyName(5, "");
            this.il_ButtonPics.Images.SetKeyName(6, "");
            this.il_ButtonPics.Images.SetKeyName(7, "");
            this.il_ButtonPics.Images.SetKeyName(8, "");
            // 
            // gb_DLChoice
            // 
            this.gb_DLChoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_DLChoice.Controls.Add(this.txtENABLE_DATALINK);
            this.gb_DLChoice.Controls.Add(this.cb_PTP);
            this.gb_DLChoice.Controls.Add(this.cb_IP);
            this.gb_DLChoice.Location = new System.Drawing.Point(8, 8);
            this.gb_DLChoice.Name = "gb_DLChoice";
            this.gb_DLChoice.Size = new System.Drawing.Size(364, 59);
            this.gb_DLChoice.TabIndex = 12;
            this.gb_DLChoice.TabStop = false;
            this.gb_DLChoice.Text = "Datalink";
            // 
            // txtENABLE_DATALINK
            // 
            this.txtENABLE_DATALINK.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtENABLE_DATALINK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtENABLE_DATALINK.Location = new System.Drawing.Point(123, 20);
            this.txtENABLE_DATALINK.Margin = new System.Windows.Forms.Padding(0);
            this.txtENABLE_DATALINK.Name = "txtENABLE_DATALINK";
            this.txtENABLE_DATALINK.ReadOnly = true;
            this.txtENABLE_DATALINK.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.txtENABLE_DATALINK.Size = new System.Drawing.Size(235, 36);
            this.txtENABLE_DATALINK.TabIndex = 2;
            this.txtENABLE_DATALINK.Text = "DataLink must be defined with the Device Configurator or the compilation will fai"+
                "l!";

            // 
            // cb_PTP
            // 
            this.cb_PTP.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cb_PTP.Location = new System.Drawing.Point(57, 26);
            this.cb_PTP.Name = "cb_PTP";
            this.cb_PTP.Size = new System.Drawing.Size(51, 24);
            this.cb_PTP.TabIndex = 1;
            this.cb_PTP.Text = "PTP";
            this.cb_PTP.Click += new System.EventHandler(this.cb_Type_Click);
            // 
            // cb_IP
            // 
            this.cb_IP.Checked = true;
            this.cb_IP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_IP.Location = new System.Drawing.Point(10, 26);
            this.cb_IP.Name = "cb_IP";
            this.cb_IP.Size = new System.Drawing.Size(41, 24);
            this.cb_IP.TabIndex = 0;
            this.cb_IP.Text = "IP";
            this.cb_IP.Click += new System.EventHandler(this.cb_Type_Click);
            // 
            // tp_DataLink_IP
            // 
            this.tp_DataLink_IP.Controls.Add(this.btIPAutocon);
            this.tp_DataLink_IP.Controls.Add(this.tbIPAutoCon);
            this.tp_DataLink_IP.Controls.Add(this.txtIPAutoCon);
            this.tp_DataLink_IP.Controls.Add(this.gb_FD);
            this.tp_DataLink_IP.Controls.Add(this.la_Static_013);
            this.tp_DataLink_IP.Controls.Add(this.gb_BBMD);
            this.tp_DataLink_IP.Controls.Add(this.cb_IP_Modus);
            this.tp_DataLink_IP.Controls.Add(this.ud_IP_UDPPort);
            this.tp_DataLink_IP.Controls.Add(this.la_Static_002);
            this.tp_DataLink_IP.Controls.Add(this.ud_IP_NetNo);
            this.tp_DataLink_IP.Controls.Add(this.la_Static_001);
            this.tp_DataLink_IP.ImageIndex = 3;
            this.tp_DataLink_IP.Location = new System.Drawing.Point(4, 22);
            this.tp_DataLink_IP.Name = "tp_DataLink_IP";
            this.tp_DataLink_IP.Size = new System.Drawing.Size(356, 423);
            this.tp_DataLink_IP.TabIndex = 0;
            this.tp_DataLink_IP.Text = "IP";
            // 
            // btIPAutocon
            // 
            this.btIPAutocon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btIPAutocon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btIPAutocon.ImageIndex = 1;
            this.btIPAutocon.ImageList = this.il_ButtonPics;
            this.btIPAutocon.Location = new System.Drawing.Point(327, 76);
            this.btIPAutocon.Name = "btIPAutocon";
            this.btIPAutocon.Size = new System.Drawing.Size(20, 20);
            this.btIPAutocon.TabIndex = 4;
            this.btIPAutocon.Text = "...";
            this.btIPAutocon.Click += new System.EventHandler(this.bu_AddIPCon_Click);
            // 
            // tbIPAutoCon
            // 
            this.tbIPAutoCon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbIPAutoCon.Location = new System.Drawing.Point(128, 76);
            this.tbIPAutoCon.Name = "tbIPAutoCon";
            this.tbIPAutoCon.Size = new System.Drawing.Size(199, 20);
            this.tbIPAutoCon.TabIndex = 3;
            // 
            // txtIPAutoCon
            // 
            this.txtIPAutoCon.Location = new System.Drawing.Point(8, 76);
            this.txtIPAutoCon.Name = "txtIPAutoCon";
            this.txtIPAutoCon.Size = new System.Drawing.Size(112, 23);
            this.txtIPAutoCon.TabIndex = 55;
            this.txtIPAutoCon.Text = "Autoconnect:";
            this.txtIPAutoCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_FD
            // 
            this.gb_FD.Controls.Add(this.ab_FD_Address);
            this.gb_FD.Controls.Add(this.la_Static_014);
            this.gb_FD.Controls.Add(this.ud_FD_Port);
            this.gb_FD.Controls.Add(this.la_Static_009);
            this.gb_FD.Location = new System.Drawing.Point(8, 144);
            this.gb_FD.Name = "gb_FD";
            this.gb_FD.Size = new System.Drawing.Size(336, 56);
            this.gb_FD.TabIndex = 26;
            this.gb_FD.TabStop = false;
            this.gb_FD.Text = "Foreign Device (FD)";
            this.gb_FD.Visible = false;
            // 
            // ab_FD_Address
            // 
            this.ab_FD_Address.GetIPAddress = ((System.Net.IPAddress)(resources.GetObject("ab_FD_Address.GetIPAddress")));
            this.ab_FD_Address.IP = "0.0.0.0";
            this.ab_FD_Address.Location = new System.Drawing.Point(138, 22);
            this.ab_FD_Address.Name = "ab_FD_Address";
            this.ab_FD_Address.Size = new System.Drawing.Size(112, 26);
            this.ab_FD_Address.TabIndex = 0;
            // 
            // la_Static_014
            // 
            this.la_Static_014.Location = new System.Drawing.Point(17, 24);
            this.la_Static_014.Name = "la_Static_014";
            this.la_Static_014.Size = new System.Drawing.Size(127, 23);
            this.la_Static_014.TabIndex = 5;
            this.la_Static_014.Text = "IP-Address of BBMD:";
            this.la_Static_014.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ud_FD_Port
            // 
            this.ud_FD_Port.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ud_FD_Port.Location = new System.Drawing.Point(271, 28);
            this.ud_FD_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ud_FD_Port.Name = "ud_FD_Port";
            this.ud_FD_Port.Size = new System.Drawing.Size(56, 20);
            this.ud_FD_Port.TabIndex = 1;
            this.ud_FD_Port.Value = new decimal(new int[] {
            47808,
            0,
            0,
            0});
            // 
            // la_Static_009
            // 
            this.la_Static_009.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.la_Static_009.Location = new System.Drawing.Point(256, 24);
            this.la_Static_009.Name = "la_Static_009";
            this.la_Static_009.Size = new System.Drawing.Size(15, 20);
            this.la_Static_009.TabIndex = 1;
            this.la_Static_009.Text = ":";
            this.la_Static_009.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // la_Static_013
            // 
            this.la_Static_013.Location = new System.Drawing.Point(8, 112);
            this.la_Static_013.Name = "la_Static_013";
            this.la_Static_013.Size = new System.Drawing.Size(96, 24);
            this.la_Static_013.TabIndex = 27;
            this.la_Static_013.Text = "Operating Mode:";
            this.la_Static_013.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_BBMD
            // 
            this.gb_BBMD.Controls.Add(this.lv_BDT);
            this.gb_BBMD.Controls.Add(this.bu_Del);
            this.gb_BBMD.Controls.Add(this.bu_Edit);
            this.gb_BBMD.Controls.Add(this.bu_Add);
            this.gb_BBMD.Controls.Add(this.cb_OneHop);
            this.gb_BBMD.Location = new System.Drawing.Point(8, 144);
            this.gb_BBMD.Name = "gb_BBMD";
            this.gb_BBMD.Size = new System.Drawing.Size(336, 272);
            this.gb_BBMD.TabIndex = 26;
            this.gb_BBMD.TabStop = false;
            this.gb_BBMD.Text = "Broadcast Management Device (BBMD)";
            this.gb_BBMD.Visible = false;
            // 
            // lv_BDT
            // 
            this.lv_BDT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_BDT.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Addr,
            this.ch_Port,
            this.ch_Subnet});
            this.lv_BDT.FullRowSelect = true;
            this.lv_BDT.GridLines = true;
            this.lv_BDT.Location = new System.Drawing.Point(8, 18);
            this.lv_BDT.Name = "lv_BDT";
            this.lv_BDT.Size = new System.Drawing.Size(321, 174);
            this.lv_BDT.TabIndex = 0;
            this.lv_BDT.UseCompatibleStateImageBehavior = false;
            this.lv_BDT.View = System.Windows.Forms.View.Details;
            this.lv_BDT.DoubleClick += new System.EventHandler(this.bu_Edit_Click);
            // 
            // ch_Addr
            // 
            this.ch_Addr.Text = "Address";
            this.ch_Addr.Width = 97;
            // 
            // ch_Port
            // 
            this.ch_Port.Text = "Port";
            this.ch_Port.Width = 46;
            // 
            // ch_Subnet
            // 
            this.ch_Subnet.Text = "Subnet Mask";
            this.ch_Subnet.Width = 100;
            // 
            // bu_Del
            // 
            this.bu_Del.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.bu_Del.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Del.ImageIndex = 2;
            this.bu_Del.ImageList = this.il_ButtonPics;
            this.bu_Del.Location = new System.Drawing.Point(239, 200);
            this.bu_Del.Name = "bu_Del";
            this.bu_Del.Size = new System.Drawing.Size(88, 25);
            this.bu_Del.TabIndex = 3;
            this.bu_Del.Text = "Delete";
            this.bu_Del.Click += new System.EventHandler(this.bu_Del_Click);
            // 
            // bu_Edit
            // 
            this.bu_Edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.bu_Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Edit.ImageIndex = 1;
            this.bu_Edit.ImageList = this.il_ButtonPics;
            this.bu_Edit.Location = new System.Drawing.Point(123, 200);
            this.bu_Edit.Name = "bu_Edit";
            this.bu_Edit.Size = new System.Drawing.Size(88, 25);
            this.bu_Edit.TabIndex = 2;
            this.bu_Edit.Text = "Edit";
            this.bu_Edit.Click += new System.EventHandler(this.bu_Edit_Click);
            // 
            // bu_Add
            // 
            this.bu_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.bu_Add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_Add.ImageIndex = 0;
            this.bu_Add.ImageList = this.il_ButtonPics;
            this.bu_Add.Location = new System.Drawing.Point(8, 200);
            this.bu_Add.Name = "bu_Add";
            this.bu_Add.Size = new System.Drawing.Size(89, 25);
            this.bu_Add.TabIndex = 1;
            this.bu_Add.Text = "Add";
            this.bu_Add.Click += new System.EventHandler(this.bu_Add_Click);
            // 
            // cb_OneHop
            // 
            this.cb_OneHop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.cb_OneHop.Location = new System.Drawing.Point(8, 232);
            this.cb_OneHop.Name = "cb_OneHop";
            this.cb_OneHop.Size = new System.Drawing.Size(304, 32);
            this.cb_OneHop.TabIndex = 4;
            this.cb_OneHop.Text = "Apply direct broadcast in own IP subnet (one hop)";
            // 
            // cb_IP_Modus
            // 
            this.cb_IP_Modus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_IP_Modus.ItemHeight = 13;
            this.cb_IP_Modus.Items.AddRange(new object[] {
            "Simple Device (Default)",
            "Foreign Device (FD)",
            "Broadcast Management Device (BBMD)"});
            this.cb_IP_Modus.Location = new System.Drawing.Point(128, 112);
            this.cb_IP_Modus.Name = "cb_IP_Modus";
            this.cb_IP_Modus.Size = new System.Drawing.Size(216, 21);
            this.cb_IP_Modus.TabIndex = 5;
            this.cb_IP_Modus.SelectedIndexChanged += new System.EventHandler(this.cb_Modus_SelectedIndexChanged);
            // 
            // ud_IP_UDPPort
            // 
            this.ud_IP_UDPPort.Location = new System.Drawing.Point(256, 40);
            this.ud_IP_UDPPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ud_IP_UDPPort.Name = "ud_IP_UDPPort";
            this.ud_IP_UDPPort.Size = new System.Drawing.Size(91, 20);
            this.ud_IP_UDPPort.TabIndex = 2;
            this.ud_IP_UDPPort.Value = new decimal(new int[] {
            47808,
            0,
            0,
            0});
            // 
            // la_Static_002
            // 
            this.la_Static_002.Location = new System.Drawing.Point(8, 40);
            this.la_Static_002.Name = "la_Static_002";
            this.la_Static_002.Size = new System.Drawing.Size(216, 23);
            this.la_Static_002.TabIndex = 2;
            this.la_Static_002.Text = "UDP Port:";
            this.la_Static_002.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ud_IP_NetNo
            // 
            this.ud_IP_NetNo.Location = new System.Drawing.Point(256, 8);
            this.ud_IP_NetNo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ud_IP_NetNo.Name = "ud_IP_NetNo";
            this.ud_IP_NetNo.Size = new System.Drawing.Size(91, 20);
            this.ud_IP_NetNo.TabIndex = 1;
            // 
            // la_Static_001
            // 
            this.la_Static_001.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.la_Static_001.Location = new System.Drawing.Point(8, 8);
            this.la_Static_001.Name = "la_Static_001";
            this.la_Static_001.Size = new System.Drawing.Size(216, 24);
            this.la_Static_001.TabIndex = 0;
            this.la_Static_001.Text = "Network No:";
            this.la_Static_001.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tp_DataLink_PTP
            // 
            this.tp_DataLink_PTP.Controls.Add(this.cb_SerialPort);
            this.tp_DataLink_PTP.Controls.Add(this.label2);
            this.tp_DataLink_PTP.Controls.Add(this.bu_AddAutoCon);
            this.tp_DataLink_PTP.Controls.Add(this.lv_Remote);
            this.tp_DataLink_PTP.Controls.Add(this.lv_Pwd);
            this.tp_DataLink_PTP.Controls.Add(this.tb_AutoCon);
            this.tp_DataLink_PTP.Controls.Add(this.la_Static_017);
            this.tp_DataLink_PTP.Controls.Add(this.label1);
            this.tp_DataLink_PTP.Controls.Add(this.la_Static_016);
            this.tp_DataLink_PTP.Controls.Add(this.ud_ConTO);
            this.tp_DataLink_PTP.Controls.Add(this.ud_IdleTO);
            this.tp_DataLink_PTP.Controls.Add(this.bu_DelNo);
            this.tp_DataLink_PTP.Controls.Add(this.bu_EditNo);
            this.tp_DataLink_PTP.Controls.Add(this.bu_AddNo);
            this.tp_DataLink_PTP.Controls.Add(this.la_Static_004);
            this.tp_DataLink_PTP.Controls.Add(this.bu_DelPW);
            this.tp_DataLink_PTP.Controls.Add(this.bu_EditPW);
            this.tp_DataLink_PTP.Controls.Add(this.bu_AddPW);
            this.tp_DataLink_PTP.Controls.Add(this.la_Static_005);
            this.tp_DataLink_PTP.ImageIndex = 5;
            this.tp_DataLink_PTP.Location = new System.Drawing.Point(4, 22);
            this.tp_DataLink_PTP.Name = "tp_DataLink_PTP";
            this.tp_DataLink_PTP.Size = new System.Drawing.Size(354, 428);
            this.tp_DataLink_PTP.TabIndex = 1;
            this.tp_DataLink_PTP.Text = "PTP";
            // 
            // cb_SerialPort
            // 
            this.cb_SerialPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_SerialPort.Items.AddRange(new object[] {
            "0",
            "1"});
            this.cb_SerialPort.Location = new System.Drawing.Point(232, 24);
            this.cb_SerialPort.Name = "cb_SerialPort";
            this.cb_SerialPort.Size = new System.Drawing.Size(112, 21);
            this.cb_SerialPort.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 23);
            this.label2.TabIndex = 54;
            this.label2.Text = "SerialPort:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bu_AddAutoCon
            // 
            this.bu_AddAutoCon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bu_AddAutoCon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bu_AddAutoCon.ImageIndex = 1;
            this.bu_AddAutoCon.ImageList = this.il_ButtonPics;
            this.bu_AddAutoCon.Location = new System.Drawing.Point(325, 88);
            this.bu_AddAutoCon.Name = "bu_AddAutoCon";
            this.bu_AddAutoCon.Size = new System.Drawing.Size(20, 20);
            this.bu_AddAutoCon.TabIndex = 53;
            this.bu_AddAutoCon.Text = "...";
            this.bu_AddAutoCon.Click += new System.EventHandler(this.bu_AddAutoCon_Click);
            // 
            // lv_Remote
            // 
            this.lv_Remote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_Remote.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_NetNo,
            this.ch_RemoteNo,
            this.ch_RemotePwd});
            this.lv_Remote.FullRowSelect = true;
            this.lv_Remote.GridLines = true;
            this.lv_Remote.Location = new System.Drawing.Point(128, 272);
            this.lv_Remote.Name = "lv_Remote";
            this.lv_Remote.Size = new System.Drawing.Size(217, 120);
            this.lv_Remote.TabIndex = 12;
            this.lv_Remote.UseCompatibleStateImageBehavior = false;
            this.lv_Remote.View = System.Windows.Forms.View.Details;
            this.lv_Remote.DoubleClick += new System.EventHandler(this.bu_EditNo_Click);
            // 
            // ch_NetNo
            // 
            this.ch_NetNo.Text = "Network No";
            this.ch_NetNo.Width = 33;
            // 
            // ch_RemoteNo
            // 
            this.ch_RemoteNo.Text = "Phone No";
            this.ch_RemoteNo.Width = 95;
            // 
            // ch_RemotePwd
            // 
            this.ch_RemotePwd.Text = "Password";
            // 
            // lv_Pwd
            // 
            this.lv_Pwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_Pwd.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_Pwd});
            this.lv_Pwd.FullRowSelect = true;
            this.lv_Pwd.GridLines = true;
            this.lv_Pwd.Location = new System.Drawing.Point(128, 136);
            this.lv_Pwd.Name = "lv_Pwd";
            this.lv_Pwd.Size = new System.Drawing.Size(217, 120);
            this.lv_Pwd.TabIndex = 8;
            this.lv_Pwd.UseCompatibleStateImageBehavior = false;
            this.lv_Pwd.View = System.Windows.Forms.View.Details;
            this.lv_Pwd.DoubleClick += new System.EventHandler(this.bu_EditPW_Click);
            // 
            // ch_Pwd
            // 
            this.ch_Pwd.Text = "Password";
            this.ch_Pwd.Width = 190;
            // 
            // tb_AutoCon
            // 
            this.tb_AutoCon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_AutoCon.Location = new System.Drawing.Point(128, 88);
            this.tb_AutoCon.Name = "tb_AutoCon";
            this.tb_AutoCon.Size = new System.Drawing.Size(197, 20);
            this.tb_AutoCon.TabIndex = 4;
            // 
            // la_Static_017
            // 
            this.la_Static_017.Location = new System.Drawing.Point(8, 88);
            this.la_Static_017.Name = "la_Static_017";
            this.la_Static_017.Size = new System.Drawing.Size(112, 23);
            this.la_Static_017.TabIndex = 49;
            this.la_Static_017.Text = "Autoconnect:";
            this.la_Static_017.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(210, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 23);
            this.label1.TabIndex = 48;
            this.label1.Text = "Idle Timeout:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // la_Static_016
            // 
            this.la_Static_016.Location = new System.Drawing.Point(8, 56);
            this.la_Static_016.Name = "la_Static_016";
            this.la_Static_016.Size = new System.Drawing.Size(112, 23);
            this.la_Static_016.TabIndex = 47;
            this.la_Static_016.Text = "Connect Timeout:";
            this.la_Static_016.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ud_ConTO
            // 
            this.ud_ConTO.Location = new System.Drawing.Point(128, 56);
            this.ud_ConTO.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.ud_ConTO.Name = "ud_ConTO";
            this.ud_ConTO.Size = new System.Drawing.Size(64, 20);
            this.ud_ConTO.TabIndex = 2;
            // 
            // ud_IdleTO
            // 
            this.ud_IdleTO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ud_IdleTO.Location = new System.Drawing.Point(281, 56);
            this.ud_IdleTO.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.ud_IdleTO.Name = "ud_IdleTO";
            this.ud_IdleTO.Size = new System.Drawing.Size(64, 20);
            this.ud_IdleTO.TabIndex = 3;
            // 
            // bu_DelNo
            // 
            this.bu_DelNo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_DelNo.ImageIndex = 2;
            this.bu_DelNo.ImageList = this.il_ButtonPics;
            this.bu_DelNo.Location = new System.Drawing.Point(8, 360);
            this.bu_DelNo.Name = "bu_DelNo";
            this.bu_DelNo.Size = new System.Drawing.Size(112, 25);
            this.bu_DelNo.TabIndex = 11;
            this.bu_DelNo.Text = "Delete";
            this.bu_DelNo.Click += new System.EventHandler(this.bu_DelNo_Click);
            // 
            // bu_EditNo
            // 
            this.bu_EditNo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_EditNo.ImageIndex = 1;
            this.bu_EditNo.ImageList = this.il_ButtonPics;
            this.bu_EditNo.Location = new System.Drawing.Point(8, 328);
            this.bu_EditNo.Name = "bu_EditNo";
            this.bu_EditNo.Size = new System.Drawing.Size(112, 25);
            this.bu_EditNo.TabIndex = 10;
            this.bu_EditNo.Text = "Edit";
            this.bu_EditNo.Click += new System.EventHandler(this.bu_EditNo_Click);
            // 
            // bu_AddNo
            // 
            this.bu_AddNo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_AddNo.ImageIndex = 0;
            this.bu_AddNo.ImageList = this.il_ButtonPics;
            this.bu_AddNo.Location = new System.Drawing.Point(8, 296);
            this.bu_AddNo.Name = "bu_AddNo";
            this.bu_AddNo.Size = new System.Drawing.Size(112, 25);
            this.bu_AddNo.TabIndex = 9;
            this.bu_AddNo.Text = "Add";
            this.bu_AddNo.Click += new System.EventHandler(this.bu_AddNo_Click);
            // 
            // la_Static_004
            // 
            this.la_Static_004.Location = new System.Drawing.Point(8, 272);
            this.la_Static_004.Name = "la_Static_004";
            this.la_Static_004.Size = new System.Drawing.Size(120, 16);
            this.la_Static_004.TabIndex = 36;
            this.la_Static_004.Text = "Phone Number (OUT):";
            // 
            // bu_DelPW
            // 
            this.bu_DelPW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_DelPW.ImageIndex = 2;
            this.bu_DelPW.ImageList = this.il_ButtonPics;
            this.bu_DelPW.Location = new System.Drawing.Point(8, 224);
            this.bu_DelPW.Name = "bu_DelPW";
            this.bu_DelPW.Size = new System.Drawing.Size(112, 25);
            this.bu_DelPW.TabIndex = 7;
            this.bu_DelPW.Text = "Delete";
            this.bu_DelPW.Click += new System.EventHandler(this.bu_DelPW_Click);
            // 
            // bu_EditPW
            // 
            this.bu_EditPW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_EditPW.ImageIndex = 1;
            this.bu_EditPW.ImageList = this.il_ButtonPics;
            this.bu_EditPW.Location = new System.Drawing.Point(8, 192);
            this.bu_EditPW.Name = "bu_EditPW";
            this.bu_EditPW.Size = new System.Drawing.Size(112, 25);
            this.bu_EditPW.TabIndex = 6;
            this.bu_EditPW.Text = "Edit";
            this.bu_EditPW.Click += new System.EventHandler(this.bu_EditPW_Click);
            // 
            // bu_AddPW
            // 
            this.bu_AddPW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bu_AddPW.ImageIndex = 0;
            this.bu_AddPW.ImageList = this.il_ButtonPics;
            this.bu_AddPW.Location = new System.Drawing.Point(8, 160);
            this.bu_AddPW.Name = "bu_AddPW";
            this.bu_AddPW.Size = new System.Drawing.Size(112, 25);
            this.bu_AddPW.TabIndex = 5;
            this.bu_AddPW.Text = "Add";
            this.bu_AddPW.Click += new System.EventHandler(this.bu_AddPW_Click);
            // 
            // la_Static_005
            // 
            this.la_Static_005.Location = new System.Drawing.Point(8, 136);
            this.la_Static_005.Name = "la_Static_005";
            this.la_Static_005.Size = new System.Drawing.Size(112, 16);
            this.la_Static_005.TabIndex = 31;
            this.la_Static_005.Text = "Password (IN):";
            // 
            // tc_DataLink
            // 
            this.tc_DataLink.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tc_DataLink.Controls.Add(this.tp_DataLink_IP);
            this.tc_DataLink.Controls.Add(this.tp_DataLink_PTP);
            this.tc_DataLink.ImageList = this.il_ButtonPics;
            this.tc_DataLink.ItemSize = new System.Drawing.Size(43, 18);
            this.tc_DataLink.Location = new System.Drawing.Point(8, 76);
            this.tc_DataLink.Name = "tc_DataLink";
            this.tc_DataLink.SelectedIndex = 0;
            this.tc_DataLink.Size = new System.Drawing.Size(364, 449);
            this.tc_DataLink.TabIndex = 11;
            // 
            // frmBACNetDataLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.ClientSize = new System.Drawing.Size(377, 594);
            this.Controls.Add(this.gb_DLChoice);
            this.Controls.Add(this.tc_DataLink);
            this.Controls.Add(this.pa_Seperator_001);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBACNetDataLink";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DataLink";
            this.Load += new System.EventHandler(this.frmBACNetPTP_Load);
            this.gb_DLChoice.ResumeLayout(false);
            this.tp_DataLink_IP.ResumeLayout(false);
            this.tp_DataLink_IP.PerformLayout();
            this.gb_FD.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ud_FD_Port)).EndInit();
            this.gb_BBMD.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ud_IP_UDPPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ud_IP_NetNo)).EndInit();
            this.tp_DataLink_PTP.ResumeLayout(false);
            this.tp_DataLink_PTP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ud_ConTO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ud_IdleTO)).EndInit();
            this.tc_DataLink.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private void frmBACNetPTP_Load(object sender, System.EventArgs e)
		{
			// AcceptButton is set before the standard check so that the check can clear it again;
			// for older standards, Enter then runs bu_OK_Click.
			AcceptButton = bu_OK;
			CancelButton = bu_Cancel;

            //check which standard version we have to use
            Standard = uint.Parse(pcd3Config.GetServerDevice().Standard);
            // From standard 2014 on, the dialog only displays values. OK is disabled and
            // AcceptButton is cleared so Enter cannot save either. Cancel stays the only way out,
            // and the red notice stays visible for these versions.
            if (Standard >= 2014)
            {
                this.AcceptButton = null;
                bu_OK.Enabled = false;
                txtENABLE_DATALINK.Text = "Datalink must be configured with the Device Configurator!";
                txtENABLE_DATALINK.Visible = true;

            }

			// pcd3Datalink starts as null and is not set by the constructor. The caller must
			// assign it before the form loads, or this line throws.
			cb_IP.Checked	= pcd3Datalink.ip.bEnable;
			cb_PTP.Checked	= pcd3Datalink.ptp.bEnable;
            // Under 2014, the notice is shown only while neither data link is enabled. The same
            // rule is applied again in cb_Type_Click when the user toggles a box.
            if (Standard < 2014)
            {
                if (cb_IP.Checked || cb_PTP.Checked)
                    txtENABLE_DATALINK.Visible = false;
                else
                    txtENABLE_DATALINK.Visible = true;
            }
			// The designer sets a Maximum of 65535 on both fields. A stored value outside the
			// control's range makes the Value assignment throw instead of clamping.
			ud_IP_NetNo.Value			= pcd3Datalink.ip.nNetworkNo;
			ud_IP_UDPPort.Value		= pcd3Datalink.ip.nUDPPort;
			// nOPMode is used directly as an index into the three-entry mode list: 0 simple, 1 FD,
			// 2 BBMD. -1 is accepted and SetOPMode turns it into 0; any other value outside 0..2
			// throws.
			cb_IP_Modus.SelectedIndex	= pcd3Datalink.ip.nOPMode;
			tbIPAutoCon.Text          = pcd3Datalink.ip.strEnableAutoCon;

			// The FD port control also has Maximum 65535, so the same out-of-range rule holds for
			// fd.nPort.
			ud_FD_Port.Value       = pcd3Datalink.ip.fd.nPort;
			ab_FD_Address.IP    = pcd3Datalink.ip.fd.sAddr;
			lv_BDT.Items.Clear();
			// The checkbox shows the inverse of bTwoHop. bu_OK_Click inverts it back, so the two
			// lines must change together.
			cb_OneHop.Checked			= !pcd3Datalink.ip.bbmd.bTwoHop;

			// Each BBMD entry becomes one row in column order address, port, mask. bu_OK_Click and
			// bu_Edit_Click read the port and mask back by positions 1 and 2.
			ListViewItem lviItem;
			foreach (BACnet_BBMD_ListFormat TEMP in pcd3Datalink.ip.bbmd.alAddr)
			{
				lviItem			= new ListViewItem();
				lviItem.Text	= TEMP.sAddr;
				lviItem.SubItems.Add(TEMP.nPort.ToString());
				lviItem.SubItems.Add(TEMP.sMask);
				lv_BDT.Items.Add(lviItem);
			}

			// Serial port
			if (pcd3Datalink.ptp.port.nSaiaPort>=0 && pcd3Datalink.ptp.port.nSaiaPort<=cb_SerialPort.Items.Count-1)
				cb_SerialPort.SelectedIndex			= pcd3Datalink.ptp.port.nSaiaPort;
			else
				cb_SerialPort.SelectedIndex	= 0;

			// Both timeout controls have Maximum 10000, so a stored timeout of 10001 or more
			// throws on assignment.
			ud_ConTO.Value		= pcd3Datalink.ptp.nConTimeOut;
			ud_IdleTO.Value	= pcd3Datalink.ptp.nIdleTimeOut;
			tb_AutoCon.Text	= pcd3Datalink.ptp.sAutoCon;

			// Each password becomes a single-column row, and its Text is all that bu_OK_Click
			// copies back.
			foreach (BACnet_PTP_ListPwd TEMP in pcd3Datalink.ptp.alPwd)
			{
				lviItem			= new ListViewItem();
				lviItem.Text	= TEMP.sPassword;
				lv_Pwd.Items.Add(lviItem);
			}
			// Remote rows hold network number, phone number and password. The number is stored as
			// text and parsed with int.Parse both on edit and on save.
			foreach (BACnet_PTP_ListRemote TEMP in pcd3Datalink.ptp.alRemote)
			{
				lviItem			= new ListViewItem();
				lviItem.Text	= TEMP.nBACnetNo.ToString();
				lviItem.SubItems.Add(TEMP.sRemoteNo);
				lviItem.SubItems.Add(TEMP.sPassword);
				lv_Remote.Items.Add(lviItem);
			}

			SetButtons();
			SetTabPages();
			// Called explicitly because assigning SelectedIndex above raises SelectedIndexChanged
			// only when the index changes. A stored -1 leaves it at -1 without an event, and only
			// this call moves it to 0 and hides both groups.
			SetOPMode();
		}

		/// <summary>
		/// The button's DialogResult of Cancel, set in InitializeComponent, becomes the form's
		/// result, which a caller can tell apart from OK.
		/// </summary>
		private void bu_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The list views are the source of truth on save. Each stored list is cleared and rebuilt
		/// from the rows, so row order becomes list order and deleted rows disappear.
		/// </summary>
		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			// Reachable only while bu_OK is enabled, which Load prevents from standard 2014 on.
			// Values on a disabled tab page are written too, since no write here depends on cb_IP
			// or cb_PTP.
			pcd3Datalink.ip.bEnable		= cb_IP.Checked;
			pcd3Datalink.ptp.bEnable	= cb_PTP.Checked;
			pcd3Datalink.ip.nNetworkNo	= (int)ud_IP_NetNo.Value;
			pcd3Datalink.ip.nUDPPort	= (int)ud_IP_UDPPort.Value;
			// SetOPMode has already turned a -1 into 0 during Load, so this stores 0, 1 or 2.
			pcd3Datalink.ip.nOPMode		= cb_IP_Modus.SelectedIndex;
			pcd3Datalink.ip.strEnableAutoCon		= tbIPAutoCon.Text;

			pcd3Datalink.ip.fd.nPort	= (int)ud_FD_Port.Value;
			pcd3Datalink.ip.fd.sAddr    = ab_FD_Address.IP;

			pcd3Datalink.ip.bbmd.bTwoHop	= !cb_OneHop.Checked;
			pcd3Datalink.ip.bbmd.alAddr.Clear();

			ListViewItem lviTemp;
			BACnet_BBMD_ListFormat addrTemp;
			foreach (object TEMP in lv_BDT.Items)
			{
				lviTemp		= (ListViewItem)TEMP;
				addrTemp	= new BACnet_BBMD_ListFormat();
				addrTemp.sAddr	= lviTemp.Text;
				addrTemp.sMask	= lviTemp.SubItems[2].Text;
				// The port column holds text written by bu_Add_Click and bu_Edit_Click from a
				// NumericUpDown value, such as "47808". int.Parse relies on that whole-number
				// text.
				addrTemp.nPort	= int.Parse(lviTemp.SubItems[1].Text);
				pcd3Datalink.ip.bbmd.alAddr.Add(addrTemp);
			}

			pcd3Datalink.ptp.nConTimeOut	= (int)ud_ConTO.Value;
			pcd3Datalink.ptp.nIdleTimeOut	= (int)ud_IdleTO.Value;
			pcd3Datalink.ptp.sAutoCon	= tb_AutoCon.Text;

			pcd3Datalink.ptp.alPwd.Clear();
			BACnet_PTP_ListPwd pwdTemp;
			foreach (object TEMP in lv_Pwd.Items)
			{
				lviTemp		= (ListViewItem)TEMP;
				pwdTemp		= new BACnet_PTP_ListPwd();
				pwdTemp.sPassword	= lviTemp.Text;
				pcd3Datalink.ptp.alPwd.Add(pwdTemp);
			}

			pcd3Datalink.ptp.alRemote.Clear();
			BACnet_PTP_ListRemote nrTemp;
			foreach (object TEMP in lv_Remote.Items)
			{
				lviTemp		= (ListViewItem)TEMP;
				nrTemp		= new BACnet_PTP_ListRemote();
				// The network-number column is parsed back from text written by bu_AddNo_Click or
				// bu_EditNo_Click. A row holding non-numeric text would throw here and leave the
				// model partly updated.
				nrTemp.nBACnetNo		= int.Parse(lviTemp.Text);
				nrTemp.sRemoteNo		= lviTemp.SubItems[1].Text;
				nrTemp.sPassword		= lviTemp.SubItems[2].Text;
				pcd3Datalink.ptp.alRemote.Add(nrTemp);
			}

			// Serial port
			pcd3Datalink.ptp.port.nSaiaPort	= cb_SerialPort.SelectedIndex;
		
			// Setting DialogResult on a modal form closes it. The caller reads the edited
			// pcd3Datalink only when the result is OK.
			DialogResult	= DialogResult.OK;
		}

		/// <summary>
		/// Shows the group box matching the selected mode, with FD and BBMD sharing the same place
		/// on the tab page. Both are hidden first, so switching modes never leaves two visible.
		/// </summary>
		private void SetOPMode()
		{
			// Assigning 0 raises SelectedIndexChanged, which re-enters this method. The nested
			// call sees index 0, hides both groups and returns, and then this call repeats the
			// same steps with the same result.
			if (cb_IP_Modus.SelectedIndex==-1)
				cb_IP_Modus.SelectedIndex	= 0;
			gb_BBMD.Hide();
			gb_FD.Hide();

			// The branch order must stay aligned with the order of cb_IP_Modus.Items and with the
			// stored nOPMode values.
			if (cb_IP_Modus.SelectedIndex == 0)
			{
				// Simple Device
			}
			else if (cb_IP_Modus.SelectedIndex == 1)
			{
				// Foreign Device
				gb_FD.Show();
			}
			else if (cb_IP_Modus.SelectedIndex == 2)
			{
				// BBMD
				gb_BBMD.Show();
			}
		}

		private void SetButtons()
		{
		}

		/// <summary>
		/// Enables each tab page only while its data link is checked. The image pairs 3/4 and 5/6
		/// in il_ButtonPics are the enabled and disabled icons; 3 and 5 match the designer
		/// defaults.
		/// </summary>
		private void SetTabPages()
		{
			// Datalink IP
			if (cb_IP.Checked)
			{
				// Disabling a page only blocks input: its controls keep their values and
				// bu_OK_Click still saves them.
				tp_DataLink_IP.Enabled		= true;
				tp_DataLink_IP.ImageIndex	= 3;
			}
			else
			{
				tp_DataLink_IP.Enabled		= false;
				tp_DataLink_IP.ImageIndex	= 4;
			}

			// Datalink PTP
			if (cb_PTP.Checked)
			{
				tp_DataLink_PTP.ImageIndex	= 5;
				tp_DataLink_PTP.Enabled		= true;
			}
			else
			{
				tp_DataLink_PTP.ImageIndex	= 6;
				tp_DataLink_PTP.Enabled		= false;
			}
		}

		/// <summary>
		/// IP and PTP are independent check boxes, so both or neither may be enabled.
		/// </summary>
		private void cb_Type_Click(object sender, System.EventArgs e)
		{
            if (Standard < 2014)
            {
                if (cb_IP.Checked || cb_PTP.Checked)
                    txtENABLE_DATALINK.Visible = false;
                else
                    txtENABLE_DATALINK.Visible = true;
            }			
			
			// A CheckBox toggles its Checked state before raising Click, so SetTabPages sees the
			// new value.
			SetTabPages();
		}

		private void cb_Modus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Also raised when Load assigns SelectedIndex and when SetOPMode itself sets it to 0,
			// so the group boxes follow both the stored mode and the chosen mode.
			SetOPMode();
		}

		private void bu_Add_Click(object sender, System.EventArgs e)
		{
			frmBACnetBBMD	frmBACnetBBMD		= new frmBACnetBBMD();
			frmBACnetBBMD.sHelpKey				= sHelpKey;
			// lv_Scan receives the live lv_BDT object itself, so anything frmBACnetBBMD does with
			// it acts on this form's rows.
			frmBACnetBBMD.lv_Scan				= lv_BDT;
			if (frmBACnetBBMD.ShowDialog(this) == DialogResult.OK)
			{
				ListViewItem item	= new ListViewItem();
				
				string tempIP = frmBACnetBBMD.ab_Addr.IP;
				// Spaces are removed from the IpBox text before it is stored in the row, keeping
				// rows in a compact dotted form.
				item.Text	= tempIP.Replace(" ","");
				item.SubItems.Add(frmBACnetBBMD.ud_Port.Value.ToString());
				tempIP = frmBACnetBBMD.ab_Mask.IP;
				item.SubItems.Add(tempIP.Replace(" ",""));
				lv_BDT.Items.Add(item);
			}
		}

		private void bu_Edit_Click(object sender, System.EventArgs e)
		{
			frmBACnetBBMD	frmBACnetBBMD	= new frmBACnetBBMD();
			frmBACnetBBMD.sHelpKey			= sHelpKey;

			// Edit, double-click and delete act only on the first selected row. With nothing
			// selected they do nothing.
			if (lv_BDT.SelectedItems.Count==0)
				return;
			frmBACnetBBMD.ab_Addr.IP= lv_BDT.SelectedItems[0].Text;
			// This assumes the port column is a whole number, which holds for rows built by this
			// form and by the load loop.
			frmBACnetBBMD.ud_Port.Value                 = (decimal)int.Parse(lv_BDT.SelectedItems[0].SubItems[1].Text);
			frmBACnetBBMD.ab_Mask.IP= lv_BDT.SelectedItems[0].SubItems[2].Text;

			if (frmBACnetBBMD.ShowDialog(this) == DialogResult.OK)
			{
				string tempIP = frmBACnetBBMD.ab_Addr.IP;
				// The row is changed in place, so it keeps its position in the list and therefore
				// in alAddr after OK.
				lv_BDT.SelectedItems[0].Text	= tempIP.Replace(" ","");
				lv_BDT.SelectedItems[0].SubItems[1].Text	= frmBACnetBBMD.ud_Port.Value.ToString();
				tempIP = frmBACnetBBMD.ab_Mask.IP;
				lv_BDT.SelectedItems[0].SubItems[2].Text	= tempIP.Replace(" ","");
			}
		}

		private void bu_Del_Click(object sender, System.EventArgs e)
		{
			if (lv_BDT.SelectedItems.Count==0)
				return;
			// The row leaves the model only when bu_OK_Click rebuilds alAddr; cancelling the
			// dialog afterwards keeps the entry.
			lv_BDT.Items.Remove(lv_BDT.SelectedItems[0]);
		}

		private void bu_AddAutoCon_Click(object sender, System.EventArgs e)
		{
			frmAutoCon frmAutoCon	= new frmAutoCon();
			frmAutoCon.sHelpKey		= sHelpKey;
			// The sub-dialog starts from the current text, so it edits the PTP autoconnect string
			// rather than starting from empty.
			frmAutoCon.sAutoCon		= tb_AutoCon.Text;

			if (frmAutoCon.ShowDialog(this) == DialogResult.OK)
			{
				// The text box is replaced only on OK, so cancelling the sub-dialog keeps the
				// previous autoconnect text.
				tb_AutoCon.Text	= frmAutoCon.sAutoCon;
			}
		}

		private void bu_AddIPCon_Click(object sender, System.EventArgs e)
		{
			// Same round trip as bu_AddAutoCon_Click, but for the IP page. The two autoconnect
			// strings are kept apart and saved to ip.strEnableAutoCon and ptp.sAutoCon.
			frmAutoCon frmAutoCon	= new frmAutoCon();
			frmAutoCon.sHelpKey		= sHelpKey;
			frmAutoCon.sAutoCon		= tbIPAutoCon.Text;

			if (frmAutoCon.ShowDialog(this) == DialogResult.OK)
			{
				tbIPAutoCon.Text	= frmAutoCon.sAutoCon;
			}
		}

		private void bu_AddPW_Click(object sender, System.EventArgs e)
		{
			frmPwdIn	frmPwdIn	= new frmPwdIn();
			frmPwdIn.sHelpKey		= sHelpKey;

			if (frmPwdIn.ShowDialog(this) == DialogResult.OK)
			{
				ListViewItem item	= new ListViewItem();
				// Nothing here checks the text, so an empty or repeated password becomes a
				// separate row and is saved as such on OK.
				item.Text			= frmPwdIn.tb_Pwd.Text;
				lv_Pwd.Items.Add(item);
			}
		}

		private void bu_EditPW_Click(object sender, System.EventArgs e)
		{
			frmPwdIn	frmPwdIn	= new frmPwdIn();
			frmPwdIn.sHelpKey		= sHelpKey;

			if (lv_Pwd.SelectedItems.Count==0)
				return;
			frmPwdIn.tb_Pwd.Text	= lv_Pwd.SelectedItems[0].Text;
			if (frmPwdIn.ShowDialog(this) == DialogResult.OK)
			{
				// Only the first selected row is rewritten, keeping its place in the list and in
				// alPwd after OK.
				lv_Pwd.SelectedItems[0].Text	= frmPwdIn.tb_Pwd.Text;
			}
		}

		private void bu_DelPW_Click(object sender, System.EventArgs e)
		{
			if (lv_Pwd.SelectedItems.Count==0)
				return;
			lv_Pwd.Items.Remove(lv_Pwd.SelectedItems[0]);
		}

		private void bu_AddNo_Click(object sender, System.EventArgs e)
		{
			frmRemoteOut	frmRemoteOut	= new frmRemoteOut();
			frmRemoteOut.sHelpKey			= sHelpKey;

			if (frmRemoteOut.ShowDialog(this) == DialogResult.OK)
			{
				ListViewItem item	= new ListViewItem();
				// The network number is stored as the text of the decimal value, which
				// bu_EditNo_Click and bu_OK_Click turn back into an int with int.Parse.
				item.Text			= frmRemoteOut.ud_NetNo.Value.ToString();
				item.SubItems.Add(frmRemoteOut.tb_RemoteNo.Text);
				item.SubItems.Add(frmRemoteOut.tb_Pwd.Text);
				lv_Remote.Items.Add(item);
			}
		}

		private void bu_EditNo_Click(object sender, System.EventArgs e)
		{
			frmRemoteOut	frmRemoteOut	= new frmRemoteOut();
			frmRemoteOut.sHelpKey			= sHelpKey;

			if (lv_Remote.SelectedItems.Count==0)
				return;
			// Loads the row into the sub-dialog, so a row with number text 12 opens with 12 and is
			// written back as "12" when OK is pressed there.
			frmRemoteOut.ud_NetNo.Value	= int.Parse(lv_Remote.SelectedItems[0].Text);
			frmRemoteOut.tb_RemoteNo.Text	= lv_Remote.SelectedItems[0].SubItems[1].Text;
			frmRemoteOut.tb_Pwd.Text		= lv_Remote.SelectedItems[0].SubItems[2].Text;
			
			if (frmRemoteOut.ShowDialog(this) == DialogResult.OK)
			{
				lv_Remote.SelectedItems[0].Text	= frmRemoteOut.ud_NetNo.Value.ToString();
				lv_Remote.SelectedItems[0].SubItems[1].Text	= frmRemoteOut.tb_RemoteNo.Text;
				lv_Remote.SelectedItems[0].SubItems[2].Text	= frmRemoteOut.tb_Pwd.Text;
			}
		}

		private void bu_DelNo_Click(object sender, System.EventArgs e)
		{
			if (lv_Remote.SelectedItems.Count==0)
				return;
			// As with the other lists, the removal reaches alRemote only when bu_OK_Click rebuilds
			// it.
			lv_Remote.Items.Remove(lv_Remote.SelectedItems[0]);
		}



		/// <summary>
		/// One logger for the class, looked up once by this class's type through reflection when
		/// the static field is initialized.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


		

	}
}
