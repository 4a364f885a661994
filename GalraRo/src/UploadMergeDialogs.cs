/*
 * Three modal dialogs collect user decisions during an upload/merge. Each reads what it shows from
 * the objects or value passed to its constructor, and hands the result back through DialogResult
 * plus a field, a property or a changed object. The keep-or-drop dialog fills the one label chosen
 * by InfType and records the pressed button in Answer. The rename dialog checks the user's input
 * against a supplied list and writes the accepted value straight into the passed device or object.
 * The recipients dialog exposes combo boxes whose selections the caller reads after OK.
 */
#region Uses

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GalraRo.Strings;
using log4net;
using System.Xml.Serialization;
using GalraRo;

#endregion

namespace GalraRo
{
	#region Upload/Merge decision helping forms

	#region Upload/Merge decide form

	public class UploadMergeDecideProgress : Form
	{
		#region Nested Types

		public enum InfType
		{
			ClientDev,
			Object,
			Symbol
		}

		#endregion // Nested Types

		#region Member Variable

		/// <summary>
		/// Read by the caller after ShowDialog. It keeps NO_ONCE unless a button sets another
		/// value, and every button closes the dialog with OK.
		/// </summary>
		internal UploadMerge.KeepAnswer Answer = UploadMerge.KeepAnswer.NO_ONCE;
		private Panel pa_Seperator_001;
		private Button btYesOnce;
		private Button btYesAll;
		private Button btNoOnce;
		private Button btNoAll;
		private Label txtClientDev;
		private Label txtObject;
		private Label txtSymbol;
		private System.ComponentModel.IContainer components = null;

		#endregion

		/// <summary>
		/// obj must be a PCD3Device for ClientDev, a PCD3Object for Object, or a PCD3Property for
		/// Symbol. obj2 is read only for Symbol, where it supplies the replacing value.
		/// </summary>
		public UploadMergeDecideProgress(object obj, object obj2, InfType type)
		{
			InitializeComponent();
			SystemTools.ToFlatStyle(this.Controls);

			// Each label's designer text is a format template. Only the label matching type
			// becomes visible, and the others stay hidden as set in InitializeComponent.
			switch(type)
			{
				case InfType.ClientDev:
					txtClientDev.Visible = true;
					txtClientDev.Text = string.Format(txtClientDev.Text, (obj as PCD3Device).sName);
					break;
				case InfType.Object:
					txtObject.Visible = true;
					txtObject.Text = string.Format(txtObject.Text, (obj as PCD3Object).Device.sName, (obj as PCD3Object).sName);
					break;
				case InfType.Symbol:
					txtSymbol.Visible = true;
					// A property with no parent object is labelled "device". For example, property
					// "X" on object "Y" is shown as "X (Y)". obj gives the current value {1} and
					// obj2 the replacement {2}.
					string parent = ((obj as PCD3Property).parentObject!= null) ? (obj as PCD3Property).parentObject.sName: "device";
					string tmpDef = string.Format("{0} ({1})", (obj as PCD3Property).sName, parent);
					txtSymbol.Text = string.Format(txtSymbol.Text, tmpDef,(obj as PCD3Property).oValue, (obj2 as PCD3Property).oValue);
					break;
			}
		}

		#region Button Methods

		private void btYesOnce_Click(object sender, EventArgs e)
		{
			Answer = UploadMerge.KeepAnswer.YES_ONCE;
			this.DialogResult = DialogResult.OK;
		}

		private void btYesAll_Click(object sender, EventArgs e)
		{
			Answer = UploadMerge.KeepAnswer.YES_ALL;
			this.DialogResult = DialogResult.OK;
		}

		private void btNoOnce_Click(object sender, EventArgs e)
		{
			Answer = UploadMerge.KeepAnswer.NO_ONCE;
			this.DialogResult = DialogResult.OK;
		}

		private void btNoAll_Click(object sender, EventArgs e)
		{
			Answer = UploadMerge.KeepAnswer.NO_ALL;
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer Methods

		private void InitializeComponent()
		{
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.btYesOnce = new System.Windows.Forms.Button();
			this.btYesAll = new System.Windows.Forms.Button();
			this.btNoOnce = new System.Windows.Forms.Button();
			this.btNoAll = new System.Windows.Forms.Button();
			this.txtClientDev = new System.Windows.Forms.Label();
			this.txtObject = new System.Windows.Forms.Label();
			this.txtSymbol = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(15, 144);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(322, 4);
			this.pa_Seperator_001.TabIndex = 11;
			// 
			// btYesOnce
			// 
			this.btYesOnce.Location = new System.Drawing.Point(12, 169);
			this.btYesOnce.Name = "btYesOnce";
			this.btYesOnce.Size = new System.Drawing.Size(75, 23);
			this.btYesOnce.TabIndex = 12;
			this.btYesOnce.Text = "Yes";
			this.btYesOnce.UseVisualStyleBackColor = true;
			this.btYesOnce.Click += new System.EventHandler(this.btYesOnce_Click);
			// 
			// btYesAll
			// 
			this.btYesAll.Location = new System.Drawing.Point(93, 169);
			this.btYesAll.Name = "btYesAll";
			this.btYesAll.Size = new System.Drawing.Size(75, 23);
			this.btYesAll.TabIndex = 12;
			this.btYesAll.Text = "Yes - All";
			this.btYesAll.UseVisualStyleBackColor = true;
			this.btYesAll.Click += new System.EventHandler(this.btYesAll_Click);
			// 
			// btNoOnce
			// 
			this.btNoOnce.Location = new System.Drawing.Point(174, 169);
			this.btNoOnce.Name = "btNoOnce";
			this.btNoOnce.Size = new System.Drawing.Size(75, 23);
			this.btNoOnce.TabIndex = 12;
			this.btNoOnce.Text = "No";
			this.btNoOnce.UseVisualStyleBackColor = true;
			this.btNoOnce.Click += new System.EventHandler(this.btNoOnce_Click);
			// 
			// btNoAll
			// 
			this.btNoAll.Location = new System.Drawing.Point(255, 169);
			this.btNoAll.Name = "btNoAll";
			this.btNoAll.Size = new System.Drawing.Size(75, 23);
			this.btNoAll.TabIndex = 12;
			this.btNoAll.Text = "No - All";
			this.btNoAll.UseVisualStyleBackColor = true;
			this.btNoAll.Click += new System.EventHandler(this.btNoAll_Click);
			// 
			// txtClientDev
			// 
			this.txtClientDev.Location = new System.Drawing.Point(38, -1);
			this.txtClientDev.Name = "txtClientDev";
			this.txtClientDev.Size = new System.Drawing.Size(267, 130);
			this.txtClientDev.TabIndex = 13;
			this.txtClientDev.Text = "Clientdevice {0} not found in upload.\r\n\r\nKeep it in project?";
			this.txtClientDev.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.txtClientDev.Visible = false;
			// 
			// txtObject
			// 
			this.txtObject.Location = new System.Drawing.Point(36, -1);
			this.txtObject.Name = "txtObject";
			this.txtObject.Size = new System.Drawing.Size(269, 130);
			this.txtObject.TabIndex = 13;
			this.txtObject.Text = "Device {0}\r\n\r\nObject {1} not found in upload.\r\n\r\nKeep it in project?";
			this.txtObject.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.txtObject.Visible = false;
			// 
			// txtSymbol
			// 
			this.txtSymbol.Location = new System.Drawing.Point(12, 7);
			this.txtSymbol.Name = "txtSymbol";
			this.txtSymbol.Size = new System.Drawing.Size(318, 124);
			this.txtSymbol.TabIndex = 13;
			this.txtSymbol.Text = "Property {0}\r\n\r\nValue \"{1}\" will be replaced by  \"{2}\"\r\n\r\nKeep Original Value?";
			this.txtSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.txtSymbol.Visible = false;
			// 
			// UploadMergeDecideProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(344, 205);
			this.ControlBox = false;
			this.Controls.Add(this.txtSymbol);
			this.Controls.Add(this.txtObject);
			this.Controls.Add(this.txtClientDev);
			this.Controls.Add(this.btNoAll);
			this.Controls.Add(this.btNoOnce);
			this.Controls.Add(this.btYesAll);
			this.Controls.Add(this.btYesOnce);
			this.Controls.Add(this.pa_Seperator_001);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UploadMergeDecideProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upload/Merge";
			this.ResumeLayout(false);

		}

		#endregion
	}

	#endregion

	#region Upload/Merge Change Symbol and InstanceNumber


	public class UploadMergeInstName : Form
	{
		#region Nested Types

		public enum InfType
		{
			ServerInst, ObjName
		} ;

		#endregion // Nested Types

		#region Properties

		/// <summary>
		/// Get current choosen instance number.
		/// </summary>
		public int InstanceNumber
		{
			// Convert.ToInt32 rounds the decimal value. The designer caps the value at 4194302.
			get { return Convert.ToInt32(nudInst.Value); }
		}

		/// <summary>
		/// Get current chosen name.
		/// </summary>
		public string ObjectName
		{
			// Trimmed, so surrounding spaces are ignored both in the duplicate check and in the
			// stored name.
			get { return tbName.Text.Trim(); }
		}

		#endregion // Properties

		#region Member Variable

		private Button btOk;
		private Button btSkip;
		private Label txtServerInst;
		private Panel pa_Seperator_001;
		private Label txtInst;
		private Label txtName;
		private TextBox tbName;
		private InfType infType = InfType.ServerInst;
		private ArrayList listObj = null;
		private object theObject = null;
		private System.ComponentModel.IContainer components = null;
		public GalraRo.Components.ExtNumericUpDown nudInst;
		private Label txtObjRename;
		private Label txtCancel;

		#endregion

		/// <summary>
		/// Fields are stored before InitializeComponent, since btOk_Click depends on them. In
		/// ServerInst mode only the number is editable, and in ObjName mode only the name is
		/// editable.
		/// </summary>
		public UploadMergeInstName(PCD3Config conf, InfType type, object obj, ArrayList lstToCheck)
		{
			this.listObj = lstToCheck;
			this.theObject = obj;
			this.infType = type;

			InitializeComponent();
			SystemTools.ToFlatStyle(this.Controls);

			switch (type)
			{
				case InfType.ServerInst:
					tbName.Enabled = false;
					txtObjRename.Visible = false;
					// Skip takes the hidden txtCancel label's text, but it still closes with
					// Ignore.
					btSkip.Text = txtCancel.Text;
					break;

				case InfType.ObjName:
					txtServerInst.Visible = false;
					nudInst.Enabled = false;
					break;
			}

			if (obj is PCD3Device)
			{
				nudInst.Value = (obj as PCD3Device).nID;
				tbName.Text = (obj as PCD3Device).sName.Trim();
			}
			else if (obj is PCD3Object)
			{
				nudInst.Value = (obj as PCD3Object).nID;
				tbName.Text = (obj as PCD3Object).sName.Trim();
				// The {0} placeholder receives the trimmed object name.
				txtObjRename.Text = string.Format(txtObjRename.Text, (obj as PCD3Object).sName.Trim());
			}
		}

		/// <summary>
		/// On a clash, a message is shown and the handler returns with the dialog still open.
		/// listObj must hold only PCD3Device items in ServerInst mode, or only PCD3Object items in
		/// ObjName mode. Names are compared after trimming and are case-sensitive, so " AI1 "
		/// clashes with "AI1" but "ai1" does not.
		/// </summary>
		private void btOk_Click(object sender, EventArgs e)
		{
			if (this.infType == InfType.ServerInst)
			{
				foreach (PCD3Device dev in this.listObj)
				{
					if (dev.nID == Convert.ToInt32(nudInst.Value))
					{
						MessageBox.Show(this, PcdStrings.MERGE_INST_USED, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}
				(this.theObject as PCD3Device).nID = Convert.ToInt32(nudInst.Value);
			}
			else if (this.infType == InfType.ObjName)
			{
				foreach (PCD3Object obj in this.listObj)
				{
					if (obj.sName.Trim() == this.ObjectName)
					{
						MessageBox.Show(this, PcdStrings.MERGE_OBJNAME_USED, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}
				(this.theObject as PCD3Object).sName = this.ObjectName;
			}

			// OK is set only after the new value has been written back into theObject.
			this.DialogResult = DialogResult.OK;
		}

		private void btSkip_Click(object sender, EventArgs e)
		{
			// Ignore leaves theObject unchanged.
			this.DialogResult = DialogResult.Ignore;
		}

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer Methods

		private void InitializeComponent()
		{
			this.btOk = new System.Windows.Forms.Button();
			this.btSkip = new System.Windows.Forms.Button();
			this.txtServerInst = new System.Windows.Forms.Label();
			this.pa_Seperator_001 = new System.Windows.Forms.Panel();
			this.txtInst = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.txtObjRename = new System.Windows.Forms.Label();
			this.txtCancel = new System.Windows.Forms.Label();
			this.nudInst = new GalraRo.Components.ExtNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudInst)).BeginInit();
			this.SuspendLayout();
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(150, 198);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 23);
			this.btOk.TabIndex = 0;
			this.btOk.Text = "Ok";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btSkip
			// 
			this.btSkip.Location = new System.Drawing.Point(251, 198);
			this.btSkip.Name = "btSkip";
			this.btSkip.Size = new System.Drawing.Size(75, 23);
			this.btSkip.TabIndex = 0;
			this.btSkip.Text = "Skip";
			this.btSkip.UseVisualStyleBackColor = true;
			this.btSkip.Click += new System.EventHandler(this.btSkip_Click);
			// 
			// txtServerInst
			// 
			this.txtServerInst.Location = new System.Drawing.Point(14, 9);
			this.txtServerInst.Name = "txtServerInst";
			this.txtServerInst.Size = new System.Drawing.Size(296, 72);
			this.txtServerInst.TabIndex = 2;
			this.txtServerInst.Text = "No server-device found in Upload. Do you wish to keep the project\'s server or to" +
				" cancel Upload/Merge?";
			this.txtServerInst.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pa_Seperator_001
			// 
			this.pa_Seperator_001.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pa_Seperator_001.Location = new System.Drawing.Point(12, 177);
			this.pa_Seperator_001.Name = "pa_Seperator_001";
			this.pa_Seperator_001.Size = new System.Drawing.Size(320, 4);
			this.pa_Seperator_001.TabIndex = 34;
			// 
			// txtInst
			// 
			this.txtInst.AutoSize = true;
			this.txtInst.Location = new System.Drawing.Point(11, 103);
			this.txtInst.Name = "txtInst";
			this.txtInst.Size = new System.Drawing.Size(71, 13);
			this.txtInst.TabIndex = 35;
			this.txtInst.Text = "Instance No.:";
			this.txtInst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtName
			// 
			this.txtName.AutoSize = true;
			this.txtName.Location = new System.Drawing.Point(11, 128);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(38, 13);
			this.txtName.TabIndex = 35;
			this.txtName.Text = "Name:";
			this.txtName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(100, 124);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(210, 20);
			this.tbName.TabIndex = 36;
			// 
			// txtObjRename
			// 
			this.txtObjRename.Location = new System.Drawing.Point(43, 9);
			this.txtObjRename.Name = "txtObjRename";
			this.txtObjRename.Size = new System.Drawing.Size(252, 72);
			this.txtObjRename.TabIndex = 38;
			this.txtObjRename.Text = 
@"The object {0} is missing in the upload, but conflicts with another object of the same name. Please choose a new name or skip object from project.";
			this.txtObjRename.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtCancel
			// 
			this.txtCancel.AutoSize = true;
			this.txtCancel.Location = new System.Drawing.Point(11, 203);
			this.txtCancel.Name = "txtCancel";
			this.txtCancel.Size = new System.Drawing.Size(40, 13);
			this.txtCancel.TabIndex = 39;
			this.txtCancel.Text = "Cancel";
			this.txtCancel.Visible = false;
			// 
			// nudInst
			// 
			this.nudInst.Location = new System.Drawing.Point(100, 99);
			this.nudInst.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
			this.nudInst.Name = "nudInst";
			this.nudInst.Size = new System.Drawing.Size(210, 20);
			this.nudInst.TabIndex = 37;
			this.nudInst.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// UploadMergeInstName
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(343, 235);
			this.ControlBox = false;
			this.Controls.Add(this.txtCancel);
			this.Controls.Add(this.txtServerInst);
			this.Controls.Add(this.txtObjRename);
			this.Controls.Add(this.nudInst);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtInst);
			this.Controls.Add(this.pa_Seperator_001);
			this.Controls.Add(this.btSkip);
			this.Controls.Add(this.btOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UploadMergeInstName";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upload/Merge";
			((System.ComponentModel.ISupportInitialize)(this.nudInst)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}

	#endregion

	#region AddRecipients

	public class UploadMergeRecipients : Form
	{
		#region Private Fields

		/// <summary>
		/// Release number compared against 2014 in the Load handler.
		/// </summary>
		readonly uint standard;
		private Label txtServerInst;
		private Label label1;
		private Button btOK;
		private Button btCancel;
		internal ComboBox comboDevTimeRec;
		internal ComboBox comboDevRestRec;
		internal ComboBox comboNotRec;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		internal ComboBox comboAlarm;
		private Panel panelAlarm;
		private System.ComponentModel.IContainer components = null;

		#endregion // Private Fields

		#region Construction

		public UploadMergeRecipients(uint standard)
		{
			this.standard = standard;
			InitializeComponent();
		}

		#endregion

		#region UI Event Methods

		private void btOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Initiate overload and the three properties where neccessary
		/// </summary>
		private void UploadMergeRecipients_Load(object sender, EventArgs e)
		{
			// Index 0 selects "Project". The items are Project, Device, Empty, except comboAlarm,
			// which has only Project and Device.
			comboDevRestRec.SelectedIndex = 0;
			comboDevTimeRec.SelectedIndex = 0;
			comboNotRec.SelectedIndex = 0;
			comboDevRestRec.DropDownStyle = ComboBoxStyle.DropDownList;
			comboDevTimeRec.DropDownStyle = ComboBoxStyle.DropDownList;

			comboAlarm.SelectedIndex = 0;
			comboNotRec.DropDownStyle = ComboBoxStyle.DropDownList;

			// Below 2014, the form shrinks by the panel's height (82 pixels in the designer). OK
			// and Cancel are anchored bottom-right, so they move up with the shrink.
			if (this.standard >= 2014)
			{
				this.panelAlarm.Enabled = true;
				this.panelAlarm.Visible = true;
				comboAlarm.DropDownStyle = ComboBoxStyle.DropDownList;
			}
			else
			{
				int otherPartSize = (panelAlarm.Bottom - panelAlarm.Top);

				// Resize window and hide/disable alarming panel
				Size = new System.Drawing.Size(Size.Width, Size.Height - otherPartSize);
				panelAlarm.Visible = false;
				panelAlarm.Enabled = false;
			}
		}

		#endregion

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer Methods

		private void InitializeComponent()
		{
			this.txtServerInst = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.comboDevTimeRec = new System.Windows.Forms.ComboBox();
			this.comboDevRestRec = new System.Windows.Forms.ComboBox();
			this.comboNotRec = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.comboAlarm = new System.Windows.Forms.ComboBox();
			this.panelAlarm = new System.Windows.Forms.Panel();
			this.panelAlarm.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtServerInst
			// 
			this.txtServerInst.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.txtServerInst.Location = new System.Drawing.Point(12, 21);
			this.txtServerInst.Name = "txtServerInst";
			this.txtServerInst.Size = new System.Drawing.Size(431, 43);
			this.txtServerInst.TabIndex = 3;
			this.txtServerInst.Text = "The following properties could have been added in runtime. Please choose if you r" +
				"eally want to have them as a fixed part of your configuration.";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(166, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Overwrite the following properties:";
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.Location = new System.Drawing.Point(275, 275);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 8;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.Location = new System.Drawing.Point(356, 275);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// comboDevTimeRec
			// 
			this.comboDevTimeRec.Items.AddRange(new object[] {
            "Project",
            "Device",
            "Empty"});
			this.comboDevTimeRec.Location = new System.Drawing.Point(238, 89);
			this.comboDevTimeRec.MaxDropDownItems = 3;
			this.comboDevTimeRec.Name = "comboDevTimeRec";
			this.comboDevTimeRec.Size = new System.Drawing.Size(121, 21);
			this.comboDevTimeRec.TabIndex = 10;
			// 
			// comboDevRestRec
			// 
			this.comboDevRestRec.FormattingEnabled = true;
			this.comboDevRestRec.Items.AddRange(new object[] {
            "Project",
            "Device",
            "Empty"});
			this.comboDevRestRec.Location = new System.Drawing.Point(238, 116);
			this.comboDevRestRec.MaxDropDownItems = 3;
			this.comboDevRestRec.Name = "comboDevRestRec";
			this.comboDevRestRec.Size = new System.Drawing.Size(121, 21);
			this.comboDevRestRec.TabIndex = 11;
			// 
			// comboNotRec
			// 
			this.comboNotRec.FormattingEnabled = true;
			this.comboNotRec.Items.AddRange(new object[] {
            "Project",
            "Device",
            "Empty"});
			this.comboNotRec.Location = new System.Drawing.Point(238, 143);
			this.comboNotRec.MaxDropDownItems = 3;
			this.comboNotRec.Name = "comboNotRec";
			this.comboNotRec.Size = new System.Drawing.Size(121, 21);
			this.comboNotRec.TabIndex = 12;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(198, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Device.Time-Synchronization-Recipients";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 119);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(187, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = "Device.Restart-Notification-Recipients";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 146);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(157, 13);
			this.label4.TabIndex = 15;
			this.label4.Text = "Notification-Class.RecipientLists";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 9);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(416, 38);
			this.label5.TabIndex = 16;
			this.label5.Text = "Dynamic Alarming properties Event State, Acked Transitions, Event Message Texts a" +
				"nd Event Time Stamps can be uploaded from Rev 14. ";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 53);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 13);
			this.label6.TabIndex = 18;
			this.label6.Text = "Alarming properties";
			// 
			// comboAlarm
			// 
			this.comboAlarm.FormattingEnabled = true;
			this.comboAlarm.Items.AddRange(new object[] {
            "Project",
            "Device"});
			this.comboAlarm.Location = new System.Drawing.Point(239, 50);
			this.comboAlarm.MaxDropDownItems = 3;
			this.comboAlarm.Name = "comboAlarm";
			this.comboAlarm.Size = new System.Drawing.Size(121, 21);
			this.comboAlarm.TabIndex = 17;
			// 
			// panelAlarm
			// 
			this.panelAlarm.Controls.Add(this.label5);
			this.panelAlarm.Controls.Add(this.label6);
			this.panelAlarm.Controls.Add(this.comboAlarm);
			this.panelAlarm.Location = new System.Drawing.Point(-1, 179);
			this.panelAlarm.Margin = new System.Windows.Forms.Padding(0);
			this.panelAlarm.Name = "panelAlarm";
			this.panelAlarm.Size = new System.Drawing.Size(444, 82);
			this.panelAlarm.TabIndex = 19;
			// 
			// UploadMergeRecipients
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(443, 310);
			this.ControlBox = false;
			this.Controls.Add(this.panelAlarm);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboNotRec);
			this.Controls.Add(this.comboDevRestRec);
			this.Controls.Add(this.comboDevTimeRec);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtServerInst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UploadMergeRecipients";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "UploadMerge: Handling of dynamic properties";
			this.Load += new System.EventHandler(this.UploadMergeRecipients_Load);
			this.panelAlarm.ResumeLayout(false);
			this.panelAlarm.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}

	#endregion

	#endregion
}
