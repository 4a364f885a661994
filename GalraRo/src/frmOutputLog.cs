/*
 * Collects coloured text lines in a hideable window. Callers turn it on through Disabled, then
 * push messages through Add or AddLines, which all end in the two-argument Add. The disabled flag
 * is the only state the public methods check; while it is true, every call returns before touching
 * the text box. The context menu saves the text as plain text, hides the window, or opens the
 * first quoted path on the caret's line with its associated program.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace GalraRo
{
    /// <summary>
    /// Output log window. It starts disabled, and every Add call is ignored until Disabled is set
    /// to false.
    /// </summary>
    public class frmOutputLog : CallHelpForm
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Backing field of Disabled. The constructor sets it to true, so a new log drops every
        /// message until a caller clears it.
        /// </summary>
        bool bDisabled;
        /// <summary>
        /// Matches the first double-quoted string on a line, backslash escapes included. Display
        /// file treats that string as a path.
        /// </summary>
        Regex pattern = new Regex("\"[^\"\\\\]*(?:\\\\.[^\"\\\\]*)*\""); // for find filename in output line
        #region Constructor/Components/Dispose
        /// <summary>
        /// This is public, so other code can read or change the text directly, without the Disabled
        /// check.
        /// </summary>
        public RichTextBox tb_Output;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem gotoToolStripMenuItem;
        private System.ComponentModel.IContainer components;

        public frmOutputLog()
        {
            InitializeComponent();
            // This runs after InitializeComponent because the controls must exist in Controls
            // before their style can change.
            SystemTools.ToFlatStyle(Controls);
            this.bDisabled = true;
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
        #endregion Constructor/Components/Dispose

        #region WinForm stuff

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOutputLog));
            this.tb_Output = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tb_Output
            // 
            this.tb_Output.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Output.ContextMenuStrip = this.contextMenuStrip1;
            this.tb_Output.Location = new System.Drawing.Point(8, 8);
            this.tb_Output.Name = "tb_Output";
            this.tb_Output.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.tb_Output.Size = new System.Drawing.Size(520, 272);
            this.tb_Output.TabIndex = 0;
            this.tb_Output.Text = "";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.gotoToolStripMenuItem,
            this.toolStripMenuItem1,
            this.closeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 98);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveToolStripMenuItem.Text = "Save as ...";
            this.saveToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // gotoToolStripMenuItem
            // 
            this.gotoToolStripMenuItem.Name = "gotoToolStripMenuItem";
            this.gotoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.gotoToolStripMenuItem.Text = "Display file";
            this.gotoToolStripMenuItem.Click += new System.EventHandler(this.gotoToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.closeToolStripMenuItem.Text = "Hide";
            this.closeToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // frmOutputLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 286);
            this.ControlBox = false;
            this.Controls.Add(this.tb_Output);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(544, 133);
            this.Name = "frmOutputLog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Output Window";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion WinForm stuff
        #region Public Interface

        public bool Disabled
        {
            get { return bDisabled; }
            set { bDisabled = value; }
        }


        /// <summary>
        /// Text without a colour is written in black.
        /// </summary>
        public void Add(string message)
        {
            if (Disabled) return;
            // The two-argument overload checks Disabled again, so this early return only saves the
            // extra call.
            Add(message, Color.Black);
        }

        public void Add(string message, Color c)
        {
            if (Disabled) return;
            // The colour has to be set before appending, because AppendText takes the colour of
            // the current selection.
            tb_Output.SelectionColor = c;
            // Example: "done" becomes "done\n", and "done\n" is appended unchanged. A message
            // ending in "\r\n" also gets no extra newline.
            tb_Output.AppendText(message);
            // Every message ends with exactly one newline of its own, so lines from successive
            // calls never run together.
            if (!message.EndsWith("\n")) tb_Output.AppendText("\n");
        }

        /// <summary>
        /// Every element must be a string. Any other type throws InvalidCastException in the
        /// foreach.
        /// </summary>
        public void AddLines(ArrayList sList, Color c)
        {
            if (Disabled) return;
            // Disabled is checked once before the loop and again inside each Add call. A null list
            // throws here, and an empty list adds nothing.
            foreach (string line in sList)
            {
                Add(line, c);
            }
        }

        public void AddLines(string[] sList, Color c)
        {
            if (Disabled) return;
            // This works like the ArrayList overload: a null array throws and an empty one adds
            // nothing.
            foreach (string line in sList)
            {
                Add(line, c);
            }
        }

        #endregion Public Interface

        #region Event Handler
        private void bu_OK_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // Cancelling the dialog writes nothing. PlainText saves only the characters, so the
            // colours are lost.
            if (dlg.ShowDialog() == DialogResult.OK)
                tb_Output.SaveFile(dlg.FileName, RichTextBoxStreamType.PlainText);
        }

        private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void gotoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Uses the line holding the caret or the start of the selection. It does not use the
            // mouse position.
            int nLine = tb_Output.GetLineFromCharIndex(tb_Output.SelectionStart);
            // An empty box has no entries in Lines, so this returns before indexing.
            if ((nLine < 0) || (nLine >= tb_Output.Lines.Length))
                return;
            string sLine = tb_Output.Lines[nLine];
            // For the line Error in "C:\data\x.txt", the match is "C:\data\x.txt" including its
            // quotes. A line without a pair of quotes opens nothing.
            Match m = pattern.Match(sLine);
            if (!m.Success)
                return;
            // The extension is read after removing the quotes, trailing dots and spaces, so
            // "\"a.txt. \"" gives ".txt". Path.GetExtension can throw on invalid path characters,
            // and that exception also ends in the catch below.
            try
            {
                // The value keeps its surrounding quotes, and Process.Start opens it with the
                // associated program.
                string sFileName = m.Groups[0].Value;
                // extension
                string ext = System.IO.Path.GetExtension(sFileName.Trim('"').TrimEnd('.', ' '));
                // Extensions that would run a program or script are left unopened. The comparison
                // ignores case.
                if(!(new string[] {".exe",".com",".bat",".cmd",".pif",".scr",".msi",".vbs",".vbe",".js",".jse",".wsf",".wsh",".hta" }.Contains(ext.ToLower())))
                System.Diagnostics.Process.Start(sFileName);
            }
            catch (System.Exception)
            {
                // Any failure to open the file, such as a missing file or no associated program,
                // is ignored without a message.
                return;
            }
        }

        #endregion Event Handler
    }
}
