#region Using directives

using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using log4net;

#endregion

namespace GalraRo
{
	internal struct sVerInfo
	{
		public static string cVersion
		{
			get 
			{
				// The version is read from the executing assembly on every access, not cached;
				// Version.ToString gives four parts such as 1.2.3.4.
				Assembly asm					= Assembly.GetExecutingAssembly ();
				AssemblyName name				= asm.GetName ();
				return name.Version.ToString() ;
			}
		}
		public static string cAppName			= @"Lanverex PG5 BACnet Configurator";
		public static string cConfigFormat		= @"1.5.0.16";
		public static string cUserName			= @"Not found";
		public static string cConfigFormatFound	= "";
		public static string cConfigSubersion	= "";
		public static string cUserVersion		= "";
	}

	
	
	public class frmInfo : CallHelpForm
	{
		private System.Windows.Forms.Button bu_OK;
		private System.Windows.Forms.LinkLabel ll_lanverex;
		private System.Windows.Forms.Label txtPrgName;
		private System.Windows.Forms.Label txtCopyright;
		private System.Windows.Forms.Label txtWrittenBy;
		private System.Windows.Forms.Label txtVersion;
		private System.Windows.Forms.PictureBox pbAppIcon;
		private System.Windows.Forms.Label txtLicensedTo;
		private System.Windows.Forms.Label txtEmpty;
		private System.Windows.Forms.Button btMore;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private Label la_Info;

		public frmInfo() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SystemTools.ToFlatStyle(Controls)	; // Make all flat style
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources	= new System.ComponentModel.ComponentResourceManager(typeof(frmInfo));
			this.bu_OK													= new System.Windows.Forms.Button();
			this.ll_lanverex												= new System.Windows.Forms.LinkLabel();
			this.la_Info												= new System.Windows.Forms.Label();
			this.txtPrgName												= new System.Windows.Forms.Label();
			this.txtCopyright											= new System.Windows.Forms.Label();
			this.txtWrittenBy											= new System.Windows.Forms.Label();
			this.txtVersion												= new System.Windows.Forms.Label();
			this.pbAppIcon												= new System.Windows.Forms.PictureBox();
			this.txtLicensedTo											= new System.Windows.Forms.Label();
			this.txtEmpty												= new System.Windows.Forms.Label();
			this.btMore													= new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbAppIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// bu_OK
			// 
			this.bu_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bu_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bu_OK.Location = new System.Drawing.Point(186, 284);
			this.bu_OK.Name = "bu_OK";
			this.bu_OK.Size = new System.Drawing.Size(72, 24);
			this.bu_OK.TabIndex = 0;
			this.bu_OK.Text = "OK";
			this.bu_OK.Click += new System.EventHandler(this.bu_OK_Click);
			// 
			// ll_lanverex
			// 
			this.ll_lanverex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ll_lanverex.Location = new System.Drawing.Point(191, 67);
			this.ll_lanverex.Name = "ll_lanverex";
			this.ll_lanverex.Size = new System.Drawing.Size(212, 24);
			this.ll_lanverex.TabIndex = 1;
			this.ll_lanverex.TabStop = true;
			this.ll_lanverex.Text = "www.support.example";
			this.ll_lanverex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ll_lanverex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_lanverex_LinkClicked);
			// 
			// la_Info
			// 
			this.la_Info.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.la_Info.Location = new System.Drawing.Point(56, 240);
			this.la_Info.Name = "la_Info";
			this.la_Info.Size = new System.Drawing.Size(347, 32);
			this.la_Info.TabIndex = 2;
			this.la_Info.Text = "DEMONSTRATION VERSION";
			this.la_Info.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPrgName
			// 
			this.txtPrgName.BackColor = System.Drawing.SystemColors.Control;
			this.txtPrgName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtPrgName.Location = new System.Drawing.Point(56, 96);
			this.txtPrgName.Name = "txtPrgName";
			this.txtPrgName.Size = new System.Drawing.Size(264, 23);
			this.txtPrgName.TabIndex = 4;
			this.txtPrgName.Text = "Lanverex PG5(R) BACnet Configurator";
			this.txtPrgName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCopyright
			// 
			this.txtCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtCopyright.Location = new System.Drawing.Point(56, 120);
			this.txtCopyright.Name = "txtCopyright";
			this.txtCopyright.Size = new System.Drawing.Size(347, 23);
			this.txtCopyright.TabIndex = 5;
			this.txtCopyright.Text = "Copyright(C) 1999-2016, Lanverex Calvirel Controls AG";
			this.txtCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWrittenBy
			// 
			this.txtWrittenBy.BackColor = System.Drawing.SystemColors.Control;
			this.txtWrittenBy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtWrittenBy.Location = new System.Drawing.Point(56, 144);
			this.txtWrittenBy.Name = "txtWrittenBy";
			this.txtWrittenBy.Size = new System.Drawing.Size(264, 24);
			this.txtWrittenBy.TabIndex = 6;
			this.txtWrittenBy.Text = "Written by: R&&D Solrelin";
			this.txtWrittenBy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtVersion
			// 
			this.txtVersion.BackColor = System.Drawing.SystemColors.Control;
			this.txtVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtVersion.Location = new System.Drawing.Point(56, 168);
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.Size = new System.Drawing.Size(264, 24);
			this.txtVersion.TabIndex = 7;
			this.txtVersion.Text = "Version: ";
			this.txtVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbAppIcon
			// 
			this.pbAppIcon.Image = ((System.Drawing.Image)(resources.GetObject("pbAppIcon.Image")));
			this.pbAppIcon.Location = new System.Drawing.Point(8, 96);
			this.pbAppIcon.Name = "pbAppIcon";
			this.pbAppIcon.Size = new System.Drawing.Size(32, 32);
			this.pbAppIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbAppIcon.TabIndex = 8;
			this.pbAppIcon.TabStop = false;
			// 
			// txtLicensedTo
			// 
			this.txtLicensedTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtLicensedTo.Location = new System.Drawing.Point(56, 216);
			this.txtLicensedTo.Name = "txtLicensedTo";
			this.txtLicensedTo.Size = new System.Drawing.Size(176, 24);
			this.txtLicensedTo.TabIndex = 9;
			this.txtLicensedTo.Text = "This product is licensed to:";
			this.txtLicensedTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEmpty
			// 
			this.txtEmpty.BackColor = System.Drawing.SystemColors.Control;
			this.txtEmpty.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
			this.txtEmpty.Location = new System.Drawing.Point(56, 192);
			this.txtEmpty.Name = "txtEmpty";
			this.txtEmpty.Size = new System.Drawing.Size(264, 23);
			this.txtEmpty.TabIndex = 10;
			this.txtEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btMore
			// 
			this.btMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btMore.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btMore.Location = new System.Drawing.Point(331, 284);
			this.btMore.Name = "btMore";
			this.btMore.Size = new System.Drawing.Size(72, 24);
			this.btMore.TabIndex = 11;
			this.btMore.Text = "More Info ...";
			this.btMore.Click += new System.EventHandler(this.btMore_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabel1.Location = new System.Drawing.Point(46, 67);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(212, 24);
			this.linkLabel1.TabIndex = 12;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "www.controls.example";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_lanverex_LinkClicked);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(49, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(354, 52);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 13;
			this.pictureBox1.TabStop = false;
			// 
			// frmInfo
			// 
			this.AcceptButton = this.bu_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.bu_OK;
			this.ClientSize = new System.Drawing.Size(452, 320);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.btMore);
			this.Controls.Add(this.txtEmpty);
			this.Controls.Add(this.txtLicensedTo);
			this.Controls.Add(this.pbAppIcon);
			this.Controls.Add(this.txtVersion);
			this.Controls.Add(this.txtWrittenBy);
			this.Controls.Add(this.txtCopyright);
			this.Controls.Add(this.txtPrgName);
			this.Controls.Add(this.ll_lanverex);
			this.Controls.Add(this.bu_OK);
			this.Controls.Add(this.la_Info);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About BACnet Configurator";
			this.Load += new System.EventHandler(this.frmInfo_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbAppIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void bu_OK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private string AssemblyCopyright
		{
			get 
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(AssemblyCopyrightAttribute), false);

				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}

		private void frmInfo_Load(object sender, System.EventArgs e)
		{
			AcceptButton								= bu_OK;

			txtVersion.Text								+= sVerInfo.cVersion;
  
			// Overwrites the designer's placeholder text with the user name field.
			la_Info.Text								= sVerInfo.cUserName;
			txtCopyright.Text							= AssemblyCopyright;
		}

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		// Links
		private void ll_lanverex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string w										= ((LinkLabel)sender).Text;
			// Only text starting with "www" is passed to Process.Start; any other label text is
			// ignored.
			if(w != null && w.StartsWith("www"))
			{
				System.Diagnostics.Process.Start ( w );
			}
		}

		private void btMore_Click(object sender, System.EventArgs e)
		{
			// A new instance is shown modally each click, owned by this dialog.
			ABoutConfig frm								= new ABoutConfig();
			frm.ShowDialog(this);
		}
	}
}
