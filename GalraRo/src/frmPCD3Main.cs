/*
 * Edits one BACnet project file (.bnt) in a window that shows devices and their objects as a tree
 * on the left, the selected node's properties as a list on the right, and compiler messages in an
 * owner-drawn status panel. The startup arguments, or a command line received later through
 * CommandLine_ReceivedMessage, name the project, a CPU path and options. OpenProject imports the
 * file into pcd3Config, BuildTree and UpdateProps mirror that model into the controls, and every
 * edit changes the model and sets bPrjModified. SaveProject writes the project and its derived
 * files, and PerformSaveProject is the gate that asks before anything would discard changes.
 * SetMessage parses "Error:"/"Warning:" strings to jump to the device, object or property they
 * name, while bLoad and timWait4Load hold such dialogs back until Load has finished.
 */
namespace GalraRo
{
	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml.XPath;
	using System.ComponentModel;
	using System.Threading;
	using log4net;
	using System.Linq;
	using System.Runtime.InteropServices;
	using GalraRo.Components;
	using GalraRo.FileHandler;

	/// <summary>
	/// Holds one project at a time in pcd3Config. Tree node Tags reference PCD3Device and
	/// PCD3Object instances of that model, and list item Tags reference PCD3Property instances, so
	/// edits made through the UI change the model directly.
	/// </summary>
	public class frmPCD3Main : System.Windows.Forms.Form
    {
		/// <summary>
		/// Set by the first shutdown message so that a repeated one does not call Close again.
		/// </summary>
		private bool _IsClosing = false;
		/// <summary>
		/// Hidden message form created in the constructor; OpenProject reports each newly opened
		/// file to it through NotifNewOpen.
		/// </summary>
		private ReceivePg5V2Messages _mess;
		/// <summary>
		/// Captured in the constructor, so it is the context of the thread that builds the form.
		/// </summary>
		public  SynchronizationContext m_context = null;
		/// <summary>
		/// Created in Load; while it is null, WndProc passes every message straight to the base
		/// class.
		/// </summary>
		protected ElveRo.PG5.DesktopDockingClient m_desktopDockingClient = null;
		/// <summary>
		/// Becomes true only at the end of a successful Load. Before that, SetMessage drops error
		/// and warning messages, and OpenProject hands the new-device dialog to the timer instead
		/// of showing it.
		/// </summary>
		private bool bLoad=false;
		/// <summary>
		/// Makes the timer's deferred action run at most once.
		/// </summary>
		private bool bDone=false;
		
		internal PCD3Config pcd3Config = new PCD3Config();
		public object selObj = null;
		/// <summary>
		/// Cleared by a successful save or by a declined save prompt; every path that would drop
		/// the project checks it through PerformSaveProject.
		/// </summary>
		public bool bPrjModified = false;
		/// <summary>
		/// Refreshed from the file attributes on open and save; when set, PerformSaveProject saves
		/// through the Save As dialog.
		/// </summary>
		public bool bPrjReadOnly = false;
		/// <summary>
		/// Compiler message taken from an /ERROR= argument. It returns to the status bar when a
		/// property without its own message is selected, and Save, Open and New clear it.
		/// </summary>
		private string sCompiler = "";
		/// <summary>
		/// True when the last panel click hit the info panel; the double-click handler reads it.
		/// </summary>
		private bool bsb_Info_Clicked = false;
		/// <summary>
		/// Owner form for the help window, created on first use.
		/// </summary>
		private Form helpHiddenForm = null;
		/// <summary>
		/// Pen and brushes for drawing the info panel; Dispose releases them.
		/// </summary>
		private readonly Pen penRed = new Pen(Color.Red);
		private readonly SolidBrush brYellowFontBrush = new SolidBrush(Color.Yellow);
		private readonly SolidBrush brNormalFontBrush = new SolidBrush(SystemColors.MenuText);
		private readonly SolidBrush brRedBackground = new SolidBrush(Color.Red);
		/// <summary>
		/// Names the action the load timer performs once Load has finished.
		/// </summary>
		private enum Wait4What
		{
			None,
			DataLink,
			NewDev
		}
		private Wait4What w4wFor = Wait4What.None;
		/// <summary>
		/// Node under the cursor at the last right-button press in the tree, so context-menu
		/// commands act on it rather than on the selection. Every menu handler clears it after use
		/// so that a stale target is not reused.
		/// </summary>
		private TreeNode leftSelectedNode = null;
		/// <summary>
		/// Set by /UPDATE; Load then saves the project without asking and closes the form.
		/// </summary>
		private readonly bool m_update = false;

		private static readonly ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Handles a command line passed in while the form is running. It restores and raises the
		/// window first. Then, only when no form owned by this one is open and at least two
		/// arguments are present, argument 0 is the project file, argument 1 the CPU path, and the
		/// rest are options.
		/// </summary>
		internal void CommandLine_ReceivedMessage(string gotMessage)
		{
			try
			{
				if(WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
				BringToFront();

				log.DebugFormat("CommandLine_ReceivedMessage: {0}", gotMessage);
				String[] cmdArgs = null;
				// A line that cannot be split leaves cmdArgs null, so only the log entries are
				// made.
				try
				{
					cmdArgs = CmdLineToArgvW.SplitArgs(gotMessage.Trim());
				}
				catch(ArgumentException ex)
				{
					log.Error(string.Format("CommandLine_ReceivedMessage: {0}", gotMessage), ex);
					PrintToLog("Bad command line: {0}\n", gotMessage.Trim());
				}

				// An open owned form, such as a modal edit dialog, blocks the command so the
				// project is not swapped under it.
				if(this.OwnedForms.Length<=0 && cmdArgs != null && cmdArgs.Length >= 2)
				{
					String sPrj = "", sCPU = "", sOpt;
					bool bOpt = false;
					for(int i=0; i<cmdArgs.Length; ++i)
					{
						switch(i)
						{
							case 0:
								sPrj = cmdArgs[i].Trim(new Char[] { '\"' });
								break;
							case 1:
								sCPU = cmdArgs[i].Trim(new Char[] { '\"' });
								break;
							default:
								sOpt = cmdArgs[i].Trim();
								// Unlike the constructor, this path compares options
								// case-sensitively. The message is kept only if a project was
								// already open; the seven characters of "/ERROR=" are removed and
								// surrounding quotes trimmed.
								if(sOpt.StartsWith("/ERROR="))
								{
									bOpt = true;
									if(this.pcd3Config.sPrjFile != "")
									{
										sCompiler = sOpt.Substring(7, sOpt.Length - 7).Trim(new Char[] { '\"' });
									}
								}
								else if(sOpt.StartsWith("/LOG"))
								{
									mi_LogFile.Visible = true;
									Program.OutputLog.Disabled = false;
								}
								break;
						}
					}

					// If we need to open a new project, first check with the user
					// to make sure it is okay to abandon his current work
					bool proceedWithOpen = true;
					// When the project and CPU path equal the current ones, nothing is reopened
					// and only the message handling at the end runs.
					if(sPrj != this.pcd3Config.sPrjFile || sCPU != this.pcd3Config.sCPUPath)
					{
						if(bPrjModified)
						{
							// proceedWithOpen turns false if the user cancels or the save leaves
							// the project modified.
							PerformSaveProject(true, out proceedWithOpen);
						}
						if(proceedWithOpen)
						{
							// This will cause a call to the SetMessage() method, with the
							// sCompiler string as a parameter.  The whole point of this is
							// to keep the compiler message in the status bar when opening a
							// project for the first time.
							string sTmp = sCompiler;
							// Clearing the field also keeps OpenProject from posting the message
							// itself while it opens the file.
							sCompiler = "";
							SetMessage(sCompiler,false);
							OpenProject(sPrj);
							this.pcd3Config.sCPUPath = sCPU;
							// Put back the value again
							if(bOpt)
								sCompiler = sTmp;
						}
					}
					// Unsaved edits mean the compiler message may describe an older file state, so
					// the user is warned.
					if(proceedWithOpen && bPrjModified && bOpt)
					{
						MessageBox.Show(this, GalraRo.Strings.PcdStrings.COMP_MESS_FILECHANGED, GalraRo.Strings.PcdStrings.WARNING_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					// bNav true lets SetMessage select the device, object or property the message
					// refers to.
					if(this.pcd3Config.sPrjFile != "" && sCompiler != "" && bOpt == true && proceedWithOpen == true)
						SetMessage(sCompiler,true);
				}
			}
			finally
			{
				log.DebugFormat("CommandLine_ReceivedMessage done: {0}", gotMessage);
			}
		}
		
		/// <summary>
		/// Checks whether a split compiler message belongs to the open project. It returns 2, the
		/// index of the header token, on a match and -1 otherwise. For ",prj.bnt,[L5,0]:..." token
		/// 1 is ",prj.bnt,[L5,0]". The project check therefore compares FileName against the file
		/// name field of that token, case-insensitively, using EndsWith.
		/// </summary>
		private int SetMessage_GetIdx(string[] sSplit, bool byErrMess)
		{
			// The message will ALWAYS be at array location 2.  This is because
			// the array that is emitted by the Error Checking DLL is bracketed
			// by commas, so it always looks like this:
			// ",project_datalink.bnt,[L5,0]:.DeveloperCode,17685,3843"
			// OR
			// "Warning:,project_datalink.bnt,[L4,0]:.foo,17685,3843"
			// OR FOR SYMBOLS
			// "Symbol:bool_const7S_XadX,project_datalink.bnt,[SY,0]:PCD3Config,"
			// We have to do a compare on the project names to make sure that
			// the file we have open is the file that caused the complaint with the Warning.
			int idx = 1;
			// Example: "Warning:,prj.bnt,[L4,0]:.foo,17685,3843" split at colons gives three
			// tokens, and token 1 is ",prj.bnt,[L4,0]".
			idx = 2;
			if(sSplit != null && sSplit.Length > (idx))
			{
				string sPrjName = "_";
				if(!string.IsNullOrEmpty(sSplit[idx - 1]))
					sPrjName = sSplit[idx - 1].Trim();
				// Splitting ",prj.bnt,[L4,0]" at commas yields "", "prj.bnt", "[L4" and "0]", so
				// field 1 is the file name. When token 1 is empty, the placeholder "_" is compared
				// instead.
				string[] sFields = sPrjName.Split(',');
				if(sFields.Length > 1 && sFields[1].Trim() != "")
					sPrjName = sFields[1].Trim();
				if(!pcd3Config.FileName.Trim().ToLower().EndsWith(sPrjName.ToLower()))
				{
					idx = -1;
				}
				else
				{
					// Edits made since the last save are reported only for error-message calls,
					// since the message may refer to older file content.
					if(bPrjModified && byErrMess)
					{
						MessageBox.Show(this,
						                GalraRo.Strings.PcdStrings.
						                COMP_MESS_FILECHANGED,
						                GalraRo.Strings.PcdStrings.WARNING_HEAD,
						                MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}

			return idx;
		}
		
		/// <summary>
		/// Showing the form once creates its window before it is hidden; its Main reference lets it
		/// call back into this form.
		/// </summary>
		private void StartMessageForm()
		{
			_mess = new ReceivePg5V2Messages{Main = this};
			_mess.Show();
			_mess.Visible = false;
		}

		/// <summary>
		/// Reports the state of a file. It gives 0 when the file is not the open project (compared
		/// ignoring case), 1 when it is the open project and unchanged, and 2 when it is open with
		/// unsaved edits.
		/// </summary>
		internal void IsFileEdited(string file, out int iRet)
		{
			if(pcd3Config != null && string.Equals(file, pcd3Config.sPrjFile, StringComparison.CurrentCultureIgnoreCase))
				iRet = (bPrjModified?2:1);
			else
				iRet = 0;
		}

		/// <summary>
		/// Gives 1 when the project has unsaved edits, otherwise 0.
		/// </summary>
		internal void AnyChangedFiles(out int response)
		{
			response = bPrjModified ? 1 : 0;
		}

		/// <summary>
		/// Handles the shutdown message first. Once the docking client exists, window position,
		/// hit-test, move, size and system-command messages are forwarded to it, and messages the
		/// client fully handles return without reaching the base procedure.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if(m.Msg == ReceivePg5V2Messages.ShutdownMessage)
			{
				if(_IsClosing)
					return;
				_IsClosing = true;
				Close();
				return;	//no other processing after exit or crash
			}
			if(null == m_desktopDockingClient)
				base.WndProc(ref m);
			else
			{
				switch (m.Msg)
				{
					case 0x0046://WM_WINDOWPOSCHANGING
						m_desktopDockingClient.OnWindowPosChanging(m.WParam, m.LParam);
						break;
					case 0x0047://WM_WINDOWPOSCHANGED
						m_desktopDockingClient.OnWindowPosChanged(m.WParam, m.LParam);
						break;
					case 0x84://WM_NCHITTEST
						// Hit testing runs the default handler first so the docking client can
						// adjust its result; the return prevents a second base call.
						base.WndProc (ref m);
						m.Result = (IntPtr)(long) m_desktopDockingClient.OnNcHitTest ((uint) (int) m.Result);
						return;
					case 0x0216://WM_MOVING
					case 0x0214://WM_SIZING
						m_desktopDockingClient.OnMoving(m.WParam, m.LParam);
						break;
					default ://when Windows messages are not defined we end up here:
						// The manager's message id is a runtime value, so it is compared here
						// rather than in a case label.
						if(m.Msg == (int)m_desktopDockingClient.DesktopDockingMsg)
						{
							m_desktopDockingClient.OnMsgFromManager(ref m);
							return;
						}
						else if (m.Msg == 0x0112) // WM_SYSCOMMAND
						{
							// A true result means the client consumed the system command.
							if(m_desktopDockingClient.OnSysCommand(m.WParam, m.LParam))
								return;
						}
						break;
				}
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Reads the user name through the native API into a 256-character buffer and stores it in
		/// sVerInfo. On a false result it shows a stop message, and Load then closes the form with
		/// exit code 1.
		/// </summary>
		internal bool CheckUserKey()
		{
			bool bRc = false;
			StringBuilder sUserName = new StringBuilder(256);
			bRc = Pg5Api.PgSAIAGetUserName(sUserName);
			sVerInfo.cUserName = sUserName.ToString().Trim();
			if(!bRc)
			{
				MessageBox.Show(GalraRo.Strings.PcdStrings.NO_USER_KEY,
				                GalraRo.Strings.PcdStrings.ERROR_HEAD,
				                MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			
			return bRc;
		}

		/// <summary>
		/// The pen and brushes are released whether or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			penRed.Dispose();
			brYellowFontBrush.Dispose();
			brNormalFontBrush.Dispose();
			brRedBackground.Dispose();
			base.Dispose(disposing);
		}

		#region Boilerplate

		/// <summary>
		/// Persists window layout, sort mode, filter list, expanded top-level nodes and the last
		/// selection in Bnt_Settings.ini beside the project file. The constructor reads the file
		/// and applies it to the form, and Save copies the form state back and writes the file. The
		/// location is fixed at construction, so when no project is set at that time, Save does
		/// nothing.
		/// </summary>
		internal class DialogSettings
		{
			private readonly IniFile _ini;

			readonly string _path;
			private readonly frmPCD3Main _main;
			
			internal DialogSettings(frmPCD3Main main)
			{
				_path = main.pcd3Config.sPrjFile;
				// Without a project file the object stays empty: _ini and _main remain null, and
				// the getters that check _ini return defaults.
				if(String.IsNullOrEmpty(_path)) return;
				var dir = Path.GetDirectoryName(Path.GetFullPath(_path));
				if(String.IsNullOrEmpty(dir))return;
				_path = Path.Combine(dir, "Bnt_Settings.ini");
				frmPCD3Main.log.InfoFormat("Setting file is: \"{0}\"",_path);
				_ini = IniFile.Read(_path);
				_main = main;

				// Each width getter falls back to the control's current width when the ini value
				// is missing or not a number, so an absent file leaves the designed layout.
				_main.tv_Device.Width = TreeWidth;

				_main.lv_Properties.Columns[0].Width = NameWidth;
				_main.lv_Properties.Columns[1].Width = ValueWidth;
				_main.lv_Properties.Columns[2].Width = FlagsWidth;

				// adding correction when value in ini file is incorrect (sortByName = sortByType)
				var nameshort = SortByName;
				var typeshort = SortByType;
				// Both stored as True, or both as False, would leave the two menu checks agreeing,
				// so sorting by name is chosen.
				if(nameshort == typeshort)
				{
					_main.mi_SortByName.Checked = true;
					_main.mi_SortByType.Checked = false;
				}
				else
				{
					_main.mi_SortByName.Checked = nameshort;
					_main.mi_SortByType.Checked = typeshort;
				}
				
				// Replaces the project's filter list with the stored one, or with the built-in
				// default list if no value is stored.
				_main.pcd3Config.FilterList = Filters;
			}

			internal void Save()
			{
				if(String.IsNullOrWhiteSpace(_path)) return;
				
				// Every value is first copied into the in-memory ini and written to disk in one
				// step at the end.
				TreeWidth = _main.tv_Device.Width;

				NameWidth = _main.lv_Properties.Columns[0].Width;
				ValueWidth = _main.lv_Properties.Columns[1].Width;
				FlagsWidth = _main.lv_Properties.Columns[2].Width;

				SortByName = _main.mi_SortByName.Checked;
				SortByType = _main.mi_SortByType.Checked;

				Filters = _main.pcd3Config.FilterList;

				// Only top-level device nodes are recorded, one flag each in tree order;
				// RestoreTreeViewState reads them back by position.
				bool[] expanded = _main.tv_Device.Nodes.Cast<TreeNode>().Select(
					(b => b.IsExpanded)).ToArray();

				ExpandedNodes = expanded;

				// The node text identifies the selection; RestoreTreeViewState later selects the
				// first node with equal text.
				if(_main.tv_Device.SelectedNode != null) SelectedNode = _main.tv_Device.SelectedNode.Text;
				else SelectedNode = String.Empty;

			    ListView.SelectedListViewItemCollection sel = _main.lv_Properties.SelectedItems;
			    SelectedEntry = sel.Count > 0 ? sel[0].Text : "";

				_ini.Write(_path);
			}

			
			private bool IsMaximized
			{
				// Reports maximized if the window is maximized now or the file stores "1".
				get { return _main.WindowState == FormWindowState.Maximized ||
					String.Compare(_ini["DialogSettings"]["IsMaximized"].Trim(), "1", StringComparison.OrdinalIgnoreCase) == 0; }
				set
				{
					string val = value ? "1" : "0";
					_ini["DialogSettings"]["IsMaximized"] = val;
				}
			}

			private int Height
			{
				// A missing or non-numeric value falls back to the current form height.
				get { int i; return int.TryParse(_ini["DialogSettings"]["Height"], out i) ? i : _main.Height; }
				set { _ini["DialogSettings"]["Height"] = value.ToString(); }
			}

			private int Width
			{
				get { int i; return int.TryParse(_ini["DialogSettings"]["Width"], out i) ? i : _main.Width; }
				set { _ini["DialogSettings"]["Width"] = value.ToString(); }
			}

			private Point? Location
			{
				get
				{
					Point? point = null;
					// The value is stored as "x,y"; anything other than exactly two integers gives
					// null. Example: "120,40" gives Point(120, 40).
					var loc = _ini["DialogSettings"]["Location"];
					if(!String.IsNullOrEmpty(loc))
					{
						loc = loc.Trim();
						var split = loc.Split(',');
						if(split.Length == 2)
						{
							int x, y;
							if(int.TryParse(split[0], out x))
							{
								if(int.TryParse(split[1], out y))
								{
									point = new Point(x, y);
								}
							}
						}
					}
					return point;
				}
				set 
				{
					if(value.HasValue) _ini["DialogSettings"]["Location"] = String.Format("{0},{1}", value.Value.X, value.Value.Y);
					else _ini["DialogSettings"]["Location"] = "";
				}
			}

			private int TreeWidth
			{
				get { int i; return int.TryParse(_ini["DialogSettings"]["TreeWidth"], out i) ? i : _main.tv_Device.Width; }
				set { _ini["DialogSettings"]["TreeWidth"] = value.ToString(); }
			}

			private int NameWidth
			{
				get { int i; return int.TryParse(_ini["DialogSettings"]["NameWidth"], out i) ? i : _main.lv_Properties.Columns[0].Width; }
				set { _ini["DialogSettings"]["NameWidth"] = value.ToString(); }
			}
			private int ValueWidth
			{
				get { int i; return int.TryParse(_ini["DialogSettings"]["ValueWidth"], out i) ? i : _main.lv_Properties.Columns[1].Width; }
				set { _ini["DialogSettings"]["ValueWidth"] = value.ToString(); }
			}
			private int FlagsWidth
			{
				get { int i; return int.TryParse(_ini["DialogSettings"]["FlagsWidth"], out i) ? i : _main.lv_Properties.Columns[2].Width; }
				set { _ini["DialogSettings"]["FlagsWidth"] = value.ToString(); }
			}

			private bool SortByName
			{
				get { bool i; return bool.TryParse(_ini["DialogSettings"]["SortByName"], out i) ? i : _main.mi_SortByName.Checked; }
				set { _ini["DialogSettings"]["SortByName"] = value.ToString(); }
			}
			private bool SortByType
			{
				get { bool i; return bool.TryParse(_ini["DialogSettings"]["SortByType"], out i) ? i : _main.mi_SortByType.Checked; }
				set { _ini["DialogSettings"]["SortByType"] = value.ToString(); }
			}
			public ArrayList Filters
			{
				get
				{
				    // A missing key yields the built-in default list; a key that is present but
				    // empty yields an empty list.
				    var s = _ini["DialogSettings"]["Filters"] ??
				            "AC:AI:AO:AV:AG:BI:BO:BV:CA:CO:EE:GO:LO:MI:MO:MV:NC:PO:PC:SC:SC-A:SC-B:SC-M:TR:TR-M:EL:SV";
				    return new ArrayList(s.Length == 0 ? new string[0] : s.Split(':'));
				}
				set
				{
					// Entries are joined with colons, the separator the getter splits on.
					string s = String.Join(":", value.ToArray());
					_ini["DialogSettings"]["Filters"] = s;
				}
			}

			public bool[] ExpandedNodes
			{
				get
				{
					// Unparsable entries are skipped, so the result can be shorter than the stored
					// list. Example: "True:False:True" gives {true, false, true}, which expands
					// nodes 0 and 2.
					if(_ini == null) return new bool[0];
					var s = _ini["DialogSettings"]["ExpandedNodes"];
					if(String.IsNullOrEmpty(s)) return new bool[0];
					List<bool> list = new List<bool>();
					foreach(var val in s.Split(':'))
					{
						bool b;
						if(bool.TryParse(val, out b)) list.Add(b);
					}
					return list.ToArray();
				}
				set {_ini["DialogSettings"]["ExpandedNodes"] = String.Join(":", value.Select(x => x.ToString()));}
			}

			public string SelectedNode
			{
				// An absent ini or key gives an empty string.
				get { return _ini == null ? "" : (_ini["DialogSettings"]["SelectedNode"] ?? ""); }
				set { _ini["DialogSettings"]["SelectedNode"] = value; }
			}

			public string SelectedEntry
			{
				get { return _ini == null ? "" : (_ini["DialogSettings"]["SelectedEntry"] ?? ""); }
				set { _ini["DialogSettings"]["SelectedEntry"] = value; }
			}
		}

		/// <summary>
		/// Created at the end of the constructor, after the command line has set the project path
		/// that decides where the settings file lives.
		/// </summary>
		private readonly DialogSettings dlgSettings;

		private System.Windows.Forms.ListView lv_Properties;
		private System.Windows.Forms.ToolBar tb_Main;
		private SortingTreeView tv_Device;
		private System.Windows.Forms.ImageList il_Toolbar;
		private System.Windows.Forms.ToolBarButton tb_Open;
		private System.Windows.Forms.ToolBarButton tb_New;
		private System.Windows.Forms.ToolBarButton tb_Save;
		private System.Windows.Forms.ToolBarButton tb_Help;
		private System.Windows.Forms.StatusBar stBar;
		private System.Windows.Forms.MainMenu mm_PCD3Config;
		private System.Windows.Forms.MenuItem mi_Project;
		private System.Windows.Forms.MenuItem mi_New;
		private System.Windows.Forms.MenuItem mi_Open;
		private System.Windows.Forms.MenuItem mi_Save;
		private System.Windows.Forms.MenuItem mi_Close;
		private System.Windows.Forms.MenuItem mi_View;
		private System.Windows.Forms.MenuItem mi_Help;
		private System.Windows.Forms.MenuItem mi_Info;
		private System.Windows.Forms.Splitter spl_Vertical;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mi_Device_New;
		private System.Windows.Forms.MenuItem mi_Object_New;
		private System.Windows.Forms.MenuItem mi_Compile;
		
		private System.Windows.Forms.MenuItem mi_Seperator_001;
		private System.Windows.Forms.MenuItem mi_Seperator_002;
		private System.Windows.Forms.MenuItem mi_Seperator_003;
		private System.Windows.Forms.ColumnHeader ch_Name;
		private System.Windows.Forms.ColumnHeader ch_Value;
		private System.Windows.Forms.StatusBarPanel sb_ObjCount;
		private System.Windows.Forms.StatusBarPanel sb_Info;

		private System.Windows.Forms.ImageList il_Property;
		private System.Windows.Forms.ContextMenu cm_RightSide;
		private System.Windows.Forms.MenuItem mc_Right_Prop;
		private System.Windows.Forms.ContextMenu cm_LeftSide;
		private System.Windows.Forms.MenuItem mc_Left_NewDev;
		private System.Windows.Forms.MenuItem mc_Left_Del;
		private System.Windows.Forms.MenuItem mc_Left_Edit;
		
		private System.Windows.Forms.MenuItem mc_Left_NewObj;
		private System.Windows.Forms.MenuItem mi_Edit;
		private System.Windows.Forms.MenuItem mi_Seperator_009;
		private System.Windows.Forms.MenuItem mi_Seperator_010;
		private System.Windows.Forms.MenuItem mi_Seperator_012;
		private System.Windows.Forms.MenuItem mi_DevObj_Del;
		private System.Windows.Forms.MenuItem mi_DevObj_Prop;

		private System.Windows.Forms.MenuItem mi_Sort_TV;
		private System.Windows.Forms.MenuItem mi_Expand;
		private System.Windows.Forms.MenuItem mi_Expand_All;
		private System.Windows.Forms.MenuItem mi_Expand_Node;
		private System.Windows.Forms.MenuItem mi_Collapse;
		private System.Windows.Forms.MenuItem mi_Collapse_All;
		private System.Windows.Forms.MenuItem mi_Collapse_Node;
		private System.Windows.Forms.MenuItem mi_Left_View;
		private System.Windows.Forms.MenuItem mi_Left_Expand;
		private System.Windows.Forms.MenuItem mi_Left_Expand_All;
		private System.Windows.Forms.MenuItem mi_Left_Expand_Node;
		private System.Windows.Forms.MenuItem mi_Left_Collapse;
		private System.Windows.Forms.MenuItem mi_Left_Collapse_All;
		private System.Windows.Forms.MenuItem mi_Left_Collapse_Node;
		private MenuItem mi_Mask_New;
		private MenuItem mi_Seperator_008;
		private MenuItem mi_Left_NewMask;
		private MenuItem mi_Seperator_005;
		private ToolBarButton tb_Seperator_001;
		private ToolBarButton tb_NewDev;
		private ToolBarButton tb_NewObj;
		private ToolBarButton tb_Seperator_002;
		private ToolBarButton tb_DelElem;
		private OpenFileDialog openDlgPrj;
		private MenuItem mi_LogFile;
		private MenuItem menuItem6;
		private SaveFileDialog saveDlgPrj;
		private MenuItem mi_Seperator_0035;
		private MenuItem mi_Config;
		private MenuItem mi_General;
		private MenuItem menuItem7;
		private MenuItem menuItem8;
		private MenuItem menuItem9;
		private MenuItem mi_Datalink;
		private ToolBarButton tb_Config;
		private ToolBarButton tb_Datalink;
		private ToolBarButton tb_Seperator_003;
		private ToolBarButton tb_Filter;
		private ToolBarButton tb_Seperator_004;
		private MenuItem mi_Filter;
		private MenuItem mi_SortByType;
		private MenuItem mi_SortByName;
		private MenuItem mi_Left_Sort;
		private MenuItem mi_Import;
		private MenuItem mi_ImportEde;
		private OpenFileDialog openDlgEde;
		private ToolBarButton tb_Ede;
		private ToolBarButton tb_Seperator_005;
		private OpenFileDialog openDlgEdeState;
		private MenuItem cm_Right_Del;
		private MenuItem mi_ShowHelp;
		private MenuItem mi_Export;
		private MenuItem mi_ExportCsv;
		private MenuItem mi_Import_Csv;
		private System.Timers.Timer timWait4Load;
		private ToolBarButton tbUplMerge;
		private MenuItem mi_UplMerge;
		private ColumnHeader ch_Flags;
		private MenuItem mi_ExportExcel;
		private MenuItem mi_ImportExcel;
		private MenuItem mi_SaveAs;
		private ImageList il_Device;
		#endregion
		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string dllName);

		[DllImport("kernel32.dll")]
		private static extern bool LoadLibrary(IntPtr hModule);

		#region Windows Form Designer generated code

		/// <summary>
		/// Sets up all menus, the toolbar, tree, list and status bar, and wires each menu item to
		/// its handler, so renaming a handler means changing it here. Toolbar buttons have no
		/// handlers of their own; tb_Main_ButtonClick dispatches them. The info panel is
		/// owner-drawn, and the timer's SynchronizingObject is the form, so its Elapsed event runs
		/// on the UI thread.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPCD3Main));
			this.lv_Properties = new System.Windows.Forms.ListView();
			this.ch_Name = new System.Windows.Forms.ColumnHeader();
			this.ch_Value = new System.Windows.Forms.ColumnHeader();
			this.ch_Flags = new System.Windows.Forms.ColumnHeader();
			this.cm_RightSide = new System.Windows.Forms.ContextMenu();
			this.mc_Right_Prop = new System.Windows.Forms.MenuItem();
			this.cm_Right_Del = new System.Windows.Forms.MenuItem();
			this.il_Property = new System.Windows.Forms.ImageList(this.components);
			this.tb_Main = new System.Windows.Forms.ToolBar();
			this.tb_New = new System.Windows.Forms.ToolBarButton();
			this.tb_Open = new System.Windows.Forms.ToolBarButton();
			this.tb_Save = new System.Windows.Forms.ToolBarButton();
			this.tb_Seperator_001 = new System.Windows.Forms.ToolBarButton();
			this.tbUplMerge = new System.Windows.Forms.ToolBarButton();
			this.tb_Ede = new System.Windows.Forms.ToolBarButton();
			this.tb_Seperator_002 = new System.Windows.Forms.ToolBarButton();
			this.tb_NewDev = new System.Windows.Forms.ToolBarButton();
			this.tb_NewObj = new System.Windows.Forms.ToolBarButton();
			this.tb_DelElem = new System.Windows.Forms.ToolBarButton();
			this.tb_Seperator_003 = new System.Windows.Forms.ToolBarButton();
			this.tb_Filter = new System.Windows.Forms.ToolBarButton();
			this.tb_Seperator_004 = new System.Windows.Forms.ToolBarButton();
			this.tb_Datalink = new System.Windows.Forms.ToolBarButton();
			this.tb_Config = new System.Windows.Forms.ToolBarButton();
			this.tb_Seperator_005 = new System.Windows.Forms.ToolBarButton();
			this.tb_Help = new System.Windows.Forms.ToolBarButton();
			this.il_Toolbar = new System.Windows.Forms.ImageList(this.components);
			this.stBar = new System.Windows.Forms.StatusBar();
			this.sb_ObjCount = new System.Windows.Forms.StatusBarPanel();
			this.sb_Info = new System.Windows.Forms.StatusBarPanel();
			this.cm_LeftSide = new System.Windows.Forms.ContextMenu();
			this.mc_Left_NewDev = new System.Windows.Forms.MenuItem();
			this.mc_Left_NewObj = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_010 = new System.Windows.Forms.MenuItem();
			this.mi_Left_NewMask = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_005 = new System.Windows.Forms.MenuItem();
			this.mc_Left_Del = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_012 = new System.Windows.Forms.MenuItem();
			this.mi_Left_View = new System.Windows.Forms.MenuItem();
			this.mi_Left_Sort = new System.Windows.Forms.MenuItem();
			this.mi_Left_Expand = new System.Windows.Forms.MenuItem();
			this.mi_Left_Expand_All = new System.Windows.Forms.MenuItem();
			this.mi_Left_Expand_Node = new System.Windows.Forms.MenuItem();
			this.mi_Left_Collapse = new System.Windows.Forms.MenuItem();
			this.mi_Left_Collapse_All = new System.Windows.Forms.MenuItem();
			this.mi_Left_Collapse_Node = new System.Windows.Forms.MenuItem();
			this.mc_Left_Edit = new System.Windows.Forms.MenuItem();
			this.spl_Vertical = new System.Windows.Forms.Splitter();
			this.mm_PCD3Config = new System.Windows.Forms.MainMenu(this.components);
			this.mi_Project = new System.Windows.Forms.MenuItem();
			this.mi_New = new System.Windows.Forms.MenuItem();
			this.mi_Open = new System.Windows.Forms.MenuItem();
			this.mi_Save = new System.Windows.Forms.MenuItem();
			this.mi_SaveAs = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_001 = new System.Windows.Forms.MenuItem();
			this.mi_UplMerge = new System.Windows.Forms.MenuItem();
			this.mi_Compile = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_002 = new System.Windows.Forms.MenuItem();
			this.mi_Import = new System.Windows.Forms.MenuItem();
			this.mi_ImportEde = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mi_Import_Csv = new System.Windows.Forms.MenuItem();
			this.mi_ImportExcel = new System.Windows.Forms.MenuItem();
			this.mi_Export = new System.Windows.Forms.MenuItem();
			this.mi_ExportCsv = new System.Windows.Forms.MenuItem();
			this.mi_ExportExcel = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mi_Close = new System.Windows.Forms.MenuItem();
			this.mi_Edit = new System.Windows.Forms.MenuItem();
			this.mi_Device_New = new System.Windows.Forms.MenuItem();
			this.mi_Object_New = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_003 = new System.Windows.Forms.MenuItem();
			this.mi_Mask_New = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_008 = new System.Windows.Forms.MenuItem();
			this.mi_DevObj_Del = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_009 = new System.Windows.Forms.MenuItem();
			this.mi_DevObj_Prop = new System.Windows.Forms.MenuItem();
			this.mi_Config = new System.Windows.Forms.MenuItem();
			this.mi_General = new System.Windows.Forms.MenuItem();
			this.mi_Seperator_0035 = new System.Windows.Forms.MenuItem();
			this.mi_Datalink = new System.Windows.Forms.MenuItem();
			this.mi_View = new System.Windows.Forms.MenuItem();
			this.mi_Sort_TV = new System.Windows.Forms.MenuItem();
			this.mi_SortByType = new System.Windows.Forms.MenuItem();
			this.mi_SortByName = new System.Windows.Forms.MenuItem();
			this.mi_Filter = new System.Windows.Forms.MenuItem();
			this.mi_Expand = new System.Windows.Forms.MenuItem();
			this.mi_Expand_All = new System.Windows.Forms.MenuItem();
			this.mi_Expand_Node = new System.Windows.Forms.MenuItem();
			this.mi_Collapse = new System.Windows.Forms.MenuItem();
			this.mi_Collapse_All = new System.Windows.Forms.MenuItem();
			this.mi_Collapse_Node = new System.Windows.Forms.MenuItem();
			this.mi_LogFile = new System.Windows.Forms.MenuItem();
			this.mi_Help = new System.Windows.Forms.MenuItem();
			this.mi_ShowHelp = new System.Windows.Forms.MenuItem();
			this.mi_Info = new System.Windows.Forms.MenuItem();
			this.openDlgPrj = new System.Windows.Forms.OpenFileDialog();
			this.saveDlgPrj = new System.Windows.Forms.SaveFileDialog();
			this.openDlgEde = new System.Windows.Forms.OpenFileDialog();
			this.openDlgEdeState = new System.Windows.Forms.OpenFileDialog();
			this.timWait4Load = new System.Timers.Timer();
			this.il_Device = new System.Windows.Forms.ImageList(this.components);
			this.tv_Device = new GalraRo.Components.SortingTreeView();
			((System.ComponentModel.ISupportInitialize)(this.sb_ObjCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sb_Info)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timWait4Load)).BeginInit();
			this.SuspendLayout();
			// 
			// lv_Properties
			// 
			this.lv_Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.ch_Name,
				this.ch_Value,
				this.ch_Flags});
			this.lv_Properties.ContextMenu = this.cm_RightSide;
			this.lv_Properties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lv_Properties.FullRowSelect = true;
			this.lv_Properties.GridLines = true;
			this.lv_Properties.HideSelection = false;
			this.lv_Properties.Location = new System.Drawing.Point(216, 28);
			this.lv_Properties.Name = "lv_Properties";
			this.lv_Properties.ShowItemToolTips = true;
			this.lv_Properties.Size = new System.Drawing.Size(568, 112);
			this.lv_Properties.SmallImageList = this.il_Property;
			this.lv_Properties.TabIndex = 0;
			this.lv_Properties.UseCompatibleStateImageBehavior = false;
			this.lv_Properties.View = System.Windows.Forms.View.Details;
			this.lv_Properties.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_Properties_ColumnClick);
			this.lv_Properties.SelectedIndexChanged += new System.EventHandler(this.lv_Properties_SelectedIndexChanged);
			this.lv_Properties.DoubleClick += new System.EventHandler(this.lv_Properties_DoubleClick);
			this.lv_Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lv_Properties_MouseDown);
			// 
			// ch_Name
			// 
			this.ch_Name.Text = "Name";
			this.ch_Name.Width = 186;
			// 
			// ch_Value
			// 
			this.ch_Value.Text = "Value/Link";
			this.ch_Value.Width = 286;
			// 
			// ch_Flags
			// 
			this.ch_Flags.Text = "Flags";
			this.ch_Flags.Width = 93;
			// 
			// cm_RightSide
			// 
			this.cm_RightSide.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mc_Right_Prop,
				this.cm_Right_Del});
			// 
			// mc_Right_Prop
			// 
			this.mc_Right_Prop.Index = 0;
			this.mc_Right_Prop.Text = "Properties";
			this.mc_Right_Prop.Click += new System.EventHandler(this.lv_Properties_DoubleClick);
			// 
			// cm_Right_Del
			// 
			this.cm_Right_Del.Index = 1;
			this.cm_Right_Del.Text = "Delete";
			this.cm_Right_Del.Click += new System.EventHandler(this.mi_DevObj_Del_Click);
			// 
			// il_Property
			// 
			this.il_Property.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_Property.ImageStream")));
			this.il_Property.TransparentColor = System.Drawing.Color.Transparent;
			this.il_Property.Images.SetKeyName(0, "Prop_Req.bmp");
			this.il_Property.Images.SetKeyName(1, "Prop_Ext.bmp");
			this.il_Property.Images.SetKeyName(2, "Prop_Ext_Req.bmp");
			// 
			// tb_Main
			// 
			this.tb_Main.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tb_Main.AutoSize = false;
			this.tb_Main.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.tb_New,
				this.tb_Open,
				this.tb_Save,
				this.tb_Seperator_001,
				this.tbUplMerge,
				this.tb_Ede,
				this.tb_Seperator_002,
				this.tb_NewDev,
				this.tb_NewObj,
				this.tb_DelElem,
				this.tb_Seperator_003,
				this.tb_Filter,
				this.tb_Seperator_004,
				this.tb_Datalink,
				this.tb_Config,
				this.tb_Seperator_005,
				this.tb_Help});
			this.tb_Main.ButtonSize = new System.Drawing.Size(23, 22);
			this.tb_Main.Cursor = System.Windows.Forms.Cursors.Default;
			this.tb_Main.DropDownArrows = true;
			this.tb_Main.ImageList = this.il_Toolbar;
			this.tb_Main.Location = new System.Drawing.Point(0, 0);
			this.tb_Main.Name = "tb_Main";
			this.tb_Main.ShowToolTips = true;
			this.tb_Main.Size = new System.Drawing.Size(784, 28);
			this.tb_Main.TabIndex = 1;
			this.tb_Main.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tb_Main_ButtonClick);
			// 
			// tb_New
			// 
			this.tb_New.ImageIndex = 1;
			this.tb_New.Name = "tb_New";
			this.tb_New.ToolTipText = "Create a new Project";
			// 
			// tb_Open
			// 
			this.tb_Open.ImageIndex = 0;
			this.tb_Open.Name = "tb_Open";
			this.tb_Open.ToolTipText = "Open a Project";
			// 
			// tb_Save
			// 
			this.tb_Save.ImageIndex = 2;
			this.tb_Save.Name = "tb_Save";
			this.tb_Save.ToolTipText = "Save a Project";
			// 
			// tb_Seperator_001
			// 
			this.tb_Seperator_001.Name = "tb_Seperator_001";
			this.tb_Seperator_001.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbUplMerge
			// 
			this.tbUplMerge.ImageIndex = 12;
			this.tbUplMerge.Name = "tbUplMerge";
			this.tbUplMerge.ToolTipText = "Upload/Merge";
			// 
			// tb_Ede
			// 
			this.tb_Ede.ImageIndex = 11;
			this.tb_Ede.Name = "tb_Ede";
			this.tb_Ede.ToolTipText = "Import EDE-File";
			// 
			// tb_Seperator_002
			// 
			this.tb_Seperator_002.Name = "tb_Seperator_002";
			this.tb_Seperator_002.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tb_NewDev
			// 
			this.tb_NewDev.ImageIndex = 4;
			this.tb_NewDev.Name = "tb_NewDev";
			this.tb_NewDev.ToolTipText = "Create a new Device";
			// 
			// tb_NewObj
			// 
			this.tb_NewObj.ImageIndex = 5;
			this.tb_NewObj.Name = "tb_NewObj";
			this.tb_NewObj.ToolTipText = "Create a new Object";
			// 
			// tb_DelElem
			// 
			this.tb_DelElem.ImageIndex = 6;
			this.tb_DelElem.Name = "tb_DelElem";
			this.tb_DelElem.ToolTipText = "Delete an Element [Object/Device]";
			// 
			// tb_Seperator_003
			// 
			this.tb_Seperator_003.Name = "tb_Seperator_003";
			this.tb_Seperator_003.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tb_Filter
			// 
			this.tb_Filter.ImageIndex = 9;
			this.tb_Filter.Name = "tb_Filter";
			this.tb_Filter.ToolTipText = "Filter Objects in Tree";
			// 
			// tb_Seperator_004
			// 
			this.tb_Seperator_004.Name = "tb_Seperator_004";
			this.tb_Seperator_004.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tb_Datalink
			// 
			this.tb_Datalink.ImageIndex = 8;
			this.tb_Datalink.Name = "tb_Datalink";
			this.tb_Datalink.ToolTipText = "Datalink Configuration";
			// 
			// tb_Config
			// 
			this.tb_Config.ImageIndex = 7;
			this.tb_Config.Name = "tb_Config";
			this.tb_Config.ToolTipText = "General Configuration";
			// 
			// tb_Seperator_005
			// 
			this.tb_Seperator_005.Name = "tb_Seperator_005";
			this.tb_Seperator_005.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tb_Help
			// 
			this.tb_Help.ImageIndex = 3;
			this.tb_Help.Name = "tb_Help";
			this.tb_Help.ToolTipText = "Help";
			// 
			// il_Toolbar
			// 
			this.il_Toolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_Toolbar.ImageStream")));
			this.il_Toolbar.TransparentColor = System.Drawing.Color.Aqua;
			this.il_Toolbar.Images.SetKeyName(0, "");
			this.il_Toolbar.Images.SetKeyName(1, "");
			this.il_Toolbar.Images.SetKeyName(2, "");
			this.il_Toolbar.Images.SetKeyName(3, "");
			this.il_Toolbar.Images.SetKeyName(4, "");
			this.il_Toolbar.Images.SetKeyName(5, "");
			this.il_Toolbar.Images.SetKeyName(6, "");
			this.il_Toolbar.Images.SetKeyName(7, "");
			this.il_Toolbar.Images.SetKeyName(8, "");
			this.il_Toolbar.Images.SetKeyName(9, "");
			this.il_Toolbar.Images.SetKeyName(10, "");
			this.il_Toolbar.Images.SetKeyName(11, "");
			this.il_Toolbar.Images.SetKeyName(12, "PTP.bmp");
			// 
			// stBar
			// 
			this.stBar.Location = new System.Drawing.Point(0, 140);
			this.stBar.Name = "stBar";
			this.stBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sb_ObjCount,
				this.sb_Info});
			this.stBar.ShowPanels = true;
			this.stBar.Size = new System.Drawing.Size(784, 22);
			this.stBar.TabIndex = 2;
			this.stBar.Text = "PCD3 Konfigurator";
			this.stBar.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.stBar_PanelClick);
			this.stBar.Click += new System.EventHandler(this.stBar_Click);
			this.stBar.DoubleClick += new System.EventHandler(this.stBar_DoubleClick);
			// 
			// sb_ObjCount
			// 
			this.sb_ObjCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sb_ObjCount.MinWidth = 100;
			this.sb_ObjCount.Name = "sb_ObjCount";
			this.sb_ObjCount.Text = "0 Objects";
			// 
			// sb_Info
			// 
			this.sb_Info.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sb_Info.Name = "sb_Info";
			this.sb_Info.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sb_Info.Width = 667;
			// 
			// cm_LeftSide
			// 
			this.cm_LeftSide.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mc_Left_NewDev,
				this.mc_Left_NewObj,
				this.mi_Seperator_010,
				this.mi_Left_NewMask,
				this.mi_Seperator_005,
				this.mc_Left_Del,
				this.mi_Seperator_012,
				this.mi_Left_View,
				this.mc_Left_Edit});
			// 
			// mc_Left_NewDev
			// 
			this.mc_Left_NewDev.Index = 0;
			this.mc_Left_NewDev.Text = "New Device";
			this.mc_Left_NewDev.Click += new System.EventHandler(this.mi_Device_New_Click);
			// 
			// mc_Left_NewObj
			// 
			this.mc_Left_NewObj.Enabled = false;
			this.mc_Left_NewObj.Index = 1;
			this.mc_Left_NewObj.Text = "New Object";
			this.mc_Left_NewObj.Click += new System.EventHandler(this.mi_Object_New_Click);
			// 
			// mi_Seperator_010
			// 
			this.mi_Seperator_010.Index = 2;
			this.mi_Seperator_010.Text = "-";
			// 
			// mi_Left_NewMask
			// 
			this.mi_Left_NewMask.Enabled = false;
			this.mi_Left_NewMask.Index = 3;
			this.mi_Left_NewMask.Text = "Save Preset";
			this.mi_Left_NewMask.Click += new System.EventHandler(this.mi_Mask_New_Click);
			// 
			// mi_Seperator_005
			// 
			this.mi_Seperator_005.Index = 4;
			this.mi_Seperator_005.Text = "-";
			// 
			// mc_Left_Del
			// 
			this.mc_Left_Del.Index = 5;
			this.mc_Left_Del.Text = "Delete";
			this.mc_Left_Del.Click += new System.EventHandler(this.mi_DevObj_Del_Click);
			// 
			// mi_Seperator_012
			// 
			this.mi_Seperator_012.Index = 6;
			this.mi_Seperator_012.Text = "-";
			// 
			// mi_Left_View
			// 
			this.mi_Left_View.Index = 7;
			this.mi_Left_View.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Left_Sort,
				this.mi_Left_Expand,
				this.mi_Left_Collapse});
			this.mi_Left_View.Text = "View";
			// 
			// mi_Left_Sort
			// 
			this.mi_Left_Sort.Index = 0;
			this.mi_Left_Sort.Text = "Sort by Type";
			this.mi_Left_Sort.Click += new System.EventHandler(this.mi_Left_Sort_Click);
			// 
			// mi_Left_Expand
			// 
			this.mi_Left_Expand.Index = 1;
			this.mi_Left_Expand.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Left_Expand_All,
				this.mi_Left_Expand_Node});
			this.mi_Left_Expand.Text = "Expand";
			// 
			// mi_Left_Expand_All
			// 
			this.mi_Left_Expand_All.Index = 0;
			this.mi_Left_Expand_All.Text = "All";
			this.mi_Left_Expand_All.Click += new System.EventHandler(this.mi_Expand_All_Click);
			// 
			// mi_Left_Expand_Node
			// 
			this.mi_Left_Expand_Node.Index = 1;
			this.mi_Left_Expand_Node.Text = "Node";
			this.mi_Left_Expand_Node.Click += new System.EventHandler(this.mi_Expand_Node_Click);
			// 
			// mi_Left_Collapse
			// 
			this.mi_Left_Collapse.Index = 2;
			this.mi_Left_Collapse.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Left_Collapse_All,
				this.mi_Left_Collapse_Node});
			this.mi_Left_Collapse.Text = "Collapse";
			// 
			// mi_Left_Collapse_All
			// 
			this.mi_Left_Collapse_All.Index = 0;
			this.mi_Left_Collapse_All.Text = "All";
			this.mi_Left_Collapse_All.Click += new System.EventHandler(this.mi_Collapse_All_Click);
			// 
			// mi_Left_Collapse_Node
			// 
			this.mi_Left_Collapse_Node.Index = 1;
			this.mi_Left_Collapse_Node.Text = "Node";
			this.mi_Left_Collapse_Node.Click += new System.EventHandler(this.mi_Collapse_Node_Click);
			// 
			// mc_Left_Edit
			// 
			this.mc_Left_Edit.Index = 8;
			this.mc_Left_Edit.Text = "Properties";
			this.mc_Left_Edit.Click += new System.EventHandler(this.mi_DevObj_Prop_Click);
			// 
			// spl_Vertical
			// 
			this.spl_Vertical.Location = new System.Drawing.Point(216, 28);
			this.spl_Vertical.Name = "spl_Vertical";
			this.spl_Vertical.Size = new System.Drawing.Size(4, 112);
			this.spl_Vertical.TabIndex = 4;
			this.spl_Vertical.TabStop = false;
			// 
			// mm_PCD3Config
			// 
			this.mm_PCD3Config.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Project,
				this.mi_Edit,
				this.mi_Config,
				this.mi_View,
				this.mi_Help});
			// 
			// mi_Project
			// 
			this.mi_Project.Index = 0;
			this.mi_Project.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_New,
				this.mi_Open,
				this.mi_Save,
				this.mi_SaveAs,
				this.mi_Seperator_001,
				this.mi_UplMerge,
				this.mi_Compile,
				this.mi_Seperator_002,
				this.mi_Import,
				this.mi_Export,
				this.menuItem6,
				this.mi_Close});
			this.mi_Project.Text = "&Project";
			// 
			// mi_New
			// 
			this.mi_New.Index = 0;
			this.mi_New.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mi_New.Text = "&New";
			this.mi_New.Click += new System.EventHandler(this.mi_New_Click);
			// 
			// mi_Open
			// 
			this.mi_Open.Index = 1;
			this.mi_Open.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mi_Open.Text = "&Open";
			this.mi_Open.Click += new System.EventHandler(this.mi_Open_Click);
			// 
			// mi_Save
			// 
			this.mi_Save.Index = 2;
			this.mi_Save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mi_Save.Text = "&Save";
			this.mi_Save.Click += new System.EventHandler(this.mi_Save_Click);
			// 
			// mi_SaveAs
			// 
			this.mi_SaveAs.Index = 3;
			this.mi_SaveAs.Text = "Save &As ...";
			this.mi_SaveAs.Visible = false;
			this.mi_SaveAs.Click += new System.EventHandler(this.mi_SaveAs_Click);
			// 
			// mi_Seperator_001
			// 
			this.mi_Seperator_001.Index = 4;
			this.mi_Seperator_001.Text = "-";
			// 
			// mi_UplMerge
			// 
			this.mi_UplMerge.Index = 5;
			this.mi_UplMerge.Text = "Upload/Merge";
			this.mi_UplMerge.Click += new System.EventHandler(this.mi_UplMerge_Click);
			// 
			// mi_Compile
			// 
			this.mi_Compile.Enabled = false;
			this.mi_Compile.Index = 6;
			this.mi_Compile.Text = "Compile";
			this.mi_Compile.Visible = false;
			// 
			// mi_Seperator_002
			// 
			this.mi_Seperator_002.Index = 7;
			this.mi_Seperator_002.Text = "-";
			// 
			// mi_Import
			// 
			this.mi_Import.Index = 8;
			this.mi_Import.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_ImportEde,
				this.menuItem7,
				this.mi_Import_Csv,
				this.mi_ImportExcel});
			this.mi_Import.Text = "Import";
			// 
			// mi_ImportEde
			// 
			this.mi_ImportEde.Index = 0;
			this.mi_ImportEde.Text = "EDE";
			this.mi_ImportEde.Click += new System.EventHandler(this.mi_ImportEde_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem8,
				this.menuItem9});
			this.menuItem7.Text = "Templates";
			this.menuItem7.Visible = false;
			// 
			// menuItem8
			// 
			this.menuItem8.Enabled = false;
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "Server";
			// 
			// menuItem9
			// 
			this.menuItem9.Enabled = false;
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "Project";
			// 
			// mi_Import_Csv
			// 
			this.mi_Import_Csv.Index = 2;
			this.mi_Import_Csv.Text = "CSV";
			this.mi_Import_Csv.Click += new System.EventHandler(this.mi_Import_Csv_Click);
			// 
			// mi_ImportExcel
			// 
			this.mi_ImportExcel.Index = 3;
			this.mi_ImportExcel.Text = "EXCEL";
			this.mi_ImportExcel.Visible = false;
			this.mi_ImportExcel.Click += new System.EventHandler(this.mi_ImportExcel_Click);
			// 
			// mi_Export
			// 
			this.mi_Export.Index = 9;
			this.mi_Export.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_ExportCsv,
				this.mi_ExportExcel});
			this.mi_Export.Text = "Export";
			// 
			// mi_ExportCsv
			// 
			this.mi_ExportCsv.Index = 0;
			this.mi_ExportCsv.Text = "CSV";
			this.mi_ExportCsv.Click += new System.EventHandler(this.mi_ExportCsv_Click);
			// 
			// mi_ExportExcel
			// 
			this.mi_ExportExcel.Index = 1;
			this.mi_ExportExcel.Text = "EXCEL";
			this.mi_ExportExcel.Visible = false;
			this.mi_ExportExcel.Click += new System.EventHandler(this.mi_ExportExcel_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 10;
			this.menuItem6.Text = "-";
			// 
			// mi_Close
			// 
			this.mi_Close.Index = 11;
			this.mi_Close.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.mi_Close.Text = "&Close";
			this.mi_Close.Click += new System.EventHandler(this.mi_Close_Click);
			// 
			// mi_Edit
			// 
			this.mi_Edit.Index = 1;
			this.mi_Edit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Device_New,
				this.mi_Object_New,
				this.mi_Seperator_003,
				this.mi_Mask_New,
				this.mi_Seperator_008,
				this.mi_DevObj_Del,
				this.mi_Seperator_009,
				this.mi_DevObj_Prop});
			this.mi_Edit.Text = "&Edit";
			// 
			// mi_Device_New
			// 
			this.mi_Device_New.Index = 0;
			this.mi_Device_New.Text = "&New Device";
			this.mi_Device_New.Click += new System.EventHandler(this.mi_Device_New_Click);
			// 
			// mi_Object_New
			// 
			this.mi_Object_New.Enabled = false;
			this.mi_Object_New.Index = 1;
			this.mi_Object_New.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.mi_Object_New.Text = "&New Object";
			this.mi_Object_New.Click += new System.EventHandler(this.mi_Object_New_Click);
			// 
			// mi_Seperator_003
			// 
			this.mi_Seperator_003.Index = 2;
			this.mi_Seperator_003.Text = "-";
			// 
			// mi_Mask_New
			// 
			this.mi_Mask_New.Enabled = false;
			this.mi_Mask_New.Index = 3;
			this.mi_Mask_New.Text = "Save Preset";
			this.mi_Mask_New.Click += new System.EventHandler(this.mi_Mask_New_Click);
			// 
			// mi_Seperator_008
			// 
			this.mi_Seperator_008.Index = 4;
			this.mi_Seperator_008.Text = "-";
			// 
			// mi_DevObj_Del
			// 
			this.mi_DevObj_Del.Index = 5;
			this.mi_DevObj_Del.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mi_DevObj_Del.Text = "Delete";
			this.mi_DevObj_Del.Click += new System.EventHandler(this.mi_DevObj_Del_Click);
			// 
			// mi_Seperator_009
			// 
			this.mi_Seperator_009.Index = 6;
			this.mi_Seperator_009.Text = "-";
			// 
			// mi_DevObj_Prop
			// 
			this.mi_DevObj_Prop.Index = 7;
			this.mi_DevObj_Prop.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mi_DevObj_Prop.Text = "Properties";
			this.mi_DevObj_Prop.Click += new System.EventHandler(this.mi_DevObj_Prop_Click);
			// 
			// mi_Config
			// 
			this.mi_Config.Index = 2;
			this.mi_Config.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_General,
				this.mi_Seperator_0035,
				this.mi_Datalink});
			this.mi_Config.Text = "Configuration";
			// 
			// mi_General
			// 
			this.mi_General.Index = 0;
			this.mi_General.Text = "General";
			this.mi_General.Visible = false;
			this.mi_General.Click += new System.EventHandler(this.mi_General_Click);
			// 
			// mi_Seperator_0035
			// 
			this.mi_Seperator_0035.Index = 1;
			this.mi_Seperator_0035.Text = "-";
			this.mi_Seperator_0035.Visible = false;
			// 
			// mi_Datalink
			// 
			this.mi_Datalink.Index = 2;
			this.mi_Datalink.Text = "Datalink";
			this.mi_Datalink.Click += new System.EventHandler(this.mi_Datalink_Click);
			// 
			// mi_View
			// 
			this.mi_View.Index = 3;
			this.mi_View.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Sort_TV,
				this.mi_Filter,
				this.mi_Expand,
				this.mi_Collapse,
				this.mi_LogFile});
			this.mi_View.Text = "View";
			this.mi_View.Popup += new System.EventHandler(this.mi_View_Popup);
			// 
			// mi_Sort_TV
			// 
			this.mi_Sort_TV.Index = 0;
			this.mi_Sort_TV.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_SortByType,
				this.mi_SortByName});
			this.mi_Sort_TV.Text = "Sort";
			// 
			// mi_SortByType
			// 
			this.mi_SortByType.Index = 0;
			this.mi_SortByType.Text = "by Type";
			this.mi_SortByType.Click += new System.EventHandler(this.mi_SortByType_Click);
			// 
			// mi_SortByName
			// 
			this.mi_SortByName.Index = 1;
			this.mi_SortByName.Text = "by Name";
			this.mi_SortByName.Click += new System.EventHandler(this.mi_SortByName_Click);
			// 
			// mi_Filter
			// 
			this.mi_Filter.Index = 1;
			this.mi_Filter.Text = "Filter";
			this.mi_Filter.Click += new System.EventHandler(this.mi_Filter_Click);
			// 
			// mi_Expand
			// 
			this.mi_Expand.Index = 2;
			this.mi_Expand.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Expand_All,
				this.mi_Expand_Node});
			this.mi_Expand.Text = "Expand";
			// 
			// mi_Expand_All
			// 
			this.mi_Expand_All.Index = 0;
			this.mi_Expand_All.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mi_Expand_All.Text = "All";
			this.mi_Expand_All.Click += new System.EventHandler(this.mi_Expand_All_Click);
			// 
			// mi_Expand_Node
			// 
			this.mi_Expand_Node.Index = 1;
			this.mi_Expand_Node.Text = "Node";
			this.mi_Expand_Node.Click += new System.EventHandler(this.mi_Expand_Node_Click);
			// 
			// mi_Collapse
			// 
			this.mi_Collapse.Index = 3;
			this.mi_Collapse.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_Collapse_All,
				this.mi_Collapse_Node});
			this.mi_Collapse.Text = "Collapse";
			// 
			// mi_Collapse_All
			// 
			this.mi_Collapse_All.Index = 0;
			this.mi_Collapse_All.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mi_Collapse_All.Text = "All";
			this.mi_Collapse_All.Click += new System.EventHandler(this.mi_Collapse_All_Click);
			// 
			// mi_Collapse_Node
			// 
			this.mi_Collapse_Node.Index = 1;
			this.mi_Collapse_Node.Text = "Node";
			this.mi_Collapse_Node.Click += new System.EventHandler(this.mi_Collapse_Node_Click);
			// 
			// mi_LogFile
			// 
			this.mi_LogFile.Index = 4;
			this.mi_LogFile.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.mi_LogFile.Text = "LogFile";
			this.mi_LogFile.Visible = false;
			this.mi_LogFile.Click += new System.EventHandler(this.mi_LogFile_Click);
			// 
			// mi_Help
			// 
			this.mi_Help.Index = 4;
			this.mi_Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mi_ShowHelp,
				this.mi_Info});
			this.mi_Help.Text = "Help";
			// 
			// mi_ShowHelp
			// 
			this.mi_ShowHelp.Index = 0;
			this.mi_ShowHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mi_ShowHelp.Text = "Show Help ...";
			this.mi_ShowHelp.Click += new System.EventHandler(this.mi_ShowHelp_Click);
			// 
			// mi_Info
			// 
			this.mi_Info.Index = 1;
			this.mi_Info.Text = "About BACnet Configurator";
			this.mi_Info.Click += new System.EventHandler(this.mi_Info_Click);
			// 
			// openDlgPrj
			// 
			this.openDlgPrj.DefaultExt = "bnt";
			this.openDlgPrj.Filter = "Projekt Datei *.bnt|*.bnt|Alle Dateien *.*|*.*";
			this.openDlgPrj.RestoreDirectory = true;
			this.openDlgPrj.Title = "Projekt";
			// 
			// saveDlgPrj
			// 
			this.saveDlgPrj.Filter = "Projekt Datei *.bnt|*.bnt|Alle Dateien *.*|*.*";
			this.saveDlgPrj.RestoreDirectory = true;
			this.saveDlgPrj.Title = "Projekt speichern";
			// 
			// openDlgEde
			// 
			this.openDlgEde.DefaultExt = "csv";
			this.openDlgEde.Filter = "Projekt Datei *ede.csv|*ede.csv|*.csv|*.csv|Alle Dateien *.*|*.*";
			this.openDlgEde.RestoreDirectory = true;
			this.openDlgEde.Title = "Choose EDE-File";
			// 
			// openDlgEdeState
			// 
			this.openDlgEdeState.DefaultExt = "csv";
			this.openDlgEdeState.Filter = "Projekt Datei *State-Texts.csv|*State-Texts.csv|*.csv|*.csv|Alle Dateien *.*|*.*";
			this.openDlgEdeState.RestoreDirectory = true;
			this.openDlgEdeState.Title = "Choose State-Text-File";
			// 
			// timWait4Load
			// 
			this.timWait4Load.SynchronizingObject = this;
			this.timWait4Load.Elapsed += new System.Timers.ElapsedEventHandler(this.timWait4Load_Elapsed);
			// 
			// il_Device
			// 
			this.il_Device.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_Device.ImageStream")));
			this.il_Device.TransparentColor = System.Drawing.Color.Transparent;
			this.il_Device.Images.SetKeyName(0, "Device.bmp");
			this.il_Device.Images.SetKeyName(1, "Object.bmp");
			this.il_Device.Images.SetKeyName(2, "Device_Sel.bmp");
			this.il_Device.Images.SetKeyName(3, "Object_Sel.bmp");
			this.il_Device.Images.SetKeyName(4, "Object_named.bmp");
			this.il_Device.Images.SetKeyName(5, "Object_named_Sel.bmp");
			this.il_Device.Images.SetKeyName(6, "Device_named.bmp");
			this.il_Device.Images.SetKeyName(7, "Device_named_Sel.bmp");
			// 
			// tv_Device
			// 
			this.tv_Device.ContextMenu = this.cm_LeftSide;
			this.tv_Device.Dock = System.Windows.Forms.DockStyle.Left;
			this.tv_Device.FullRowSelect = true;
			this.tv_Device.HideSelection = false;
			this.tv_Device.ImageIndex = 0;
			this.tv_Device.ImageList = this.il_Device;
			this.tv_Device.Location = new System.Drawing.Point(0, 28);
			this.tv_Device.Name = "tv_Device";
			this.tv_Device.SelectedImageIndex = 0;
			this.tv_Device.Size = new System.Drawing.Size(216, 112);
			this.tv_Device.TabIndex = 3;
			this.tv_Device.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_Device_AfterSelect);
			this.tv_Device.DoubleClick += new System.EventHandler(this.mi_DevObj_Prop_Click);
			this.tv_Device.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tv_Device_MouseDown);
			// 
			// frmPCD3Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 162);
			this.Controls.Add(this.spl_Vertical);
			this.Controls.Add(this.lv_Properties);
			this.Controls.Add(this.tv_Device);
			this.Controls.Add(this.stBar);
			this.Controls.Add(this.tb_Main);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mm_PCD3Config;
			this.MinimumSize = new System.Drawing.Size(200, 200);
			this.Name = "frmPCD3Main";
			this.Text = "Examplesoft PG5 BACnet Configurator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPCD3Main_Closing);
			this.Load += new System.EventHandler(this.frmPCD3Main_Load);
			((System.ComponentModel.ISupportInitialize)(this.sb_ObjCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sb_Info)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timWait4Load)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Builds the controls, starts the message form, and hooks owner drawing of the info panel
		/// and debug messages, then reads the arguments. An argument that does not look like an
		/// option (a slash, letters, then '=' or the end) fills the project file first and then the
		/// CPU path; everything else is checked as an option.
		/// </summary>
		public frmPCD3Main(String[] args)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			m_context = SynchronizationContext.Current;
			StartMessageForm();
			stBar.DrawItem += new StatusBarDrawItemEventHandler(stBar_DrawItem);
			SBACnet_Datatype.DebugMessage.Message += new SBACnet_Datatype.SendDebugMessageDel(onSendDebugMessage);
			SystemTools.ToFlatStyle(this.Controls);

			// default values for configuration
			pcd3Config.showAll = false;
			pcd3Config.KeepOriginalNameFromBnt = false;
			pcd3Config.KeepTempFiles = false;
			pcd3Config.MergeProject = string.Empty;
			
			// Check if project file was stated within the command line
			foreach(string sIn in args)
			{
				// Example: "a.bnt", "cpu", "/LOG" set the project and the CPU path and turn on the
				// log. A third plain argument falls through to the option checks, where it matches
				// none.
				if(!System.Text.RegularExpressions.Regex.IsMatch(sIn.Trim(), "^/[A-Za-z]+(=|$)"))
				{
					if(String.IsNullOrEmpty(pcd3Config.sPrjFile))
					{
						pcd3Config.sPrjFile = sIn;
						continue;
					}
					if(String.IsNullOrEmpty(pcd3Config.sCPUPath))
					{
						pcd3Config.sCPUPath = sIn;
						continue;
					}
				}
				String sTmp = sIn.Trim();
				if(sTmp.StartsWith("/PREEDIT"))
				{
					continue;
				}
				else if(sTmp.StartsWith("/ERROR="))
				{
					// The project argument must come before /ERROR=, because the message is kept
					// only when a project is already set. This check and /PREEDIT are
					// case-sensitive; the other options ignore case.
					if(this.pcd3Config.sPrjFile != "")
					{
						this.sCompiler = sTmp.Substring(7, sTmp.Length - 7).Trim(new Char[] { '\"' });
					}
				}
				else if(sTmp.StartsWith("/LOG",StringComparison.InvariantCultureIgnoreCase))
				{
					mi_LogFile.Visible = true;
					Program.OutputLog.Disabled = false;
				}
				else if(sTmp.StartsWith("/ALL",StringComparison.InvariantCultureIgnoreCase))
					pcd3Config.showAll = true;
				else if (sTmp.StartsWith("/UPDATE", StringComparison.InvariantCultureIgnoreCase))
					m_update = true;
				else if (sTmp.StartsWith("/KEEP", StringComparison.InvariantCultureIgnoreCase))
					pcd3Config.KeepOriginalNameFromBnt = true;
				else if (sTmp.StartsWith("/CPI=",StringComparison.InvariantCultureIgnoreCase))
				{
					// The number after '=' is a code page; for example "/CPO=65001" selects UTF-8,
					// and a non-numeric value is ignored. These encodings are static members of
					// PCD3Config, so they apply to every instance.
					String[] stradr = sTmp.Split(new Char[] { '=' });
					int fileEncoding;
					if (Int32.TryParse(stradr[1], out fileEncoding))
						PCD3Config.BntInputFileEncoding = Encoding.GetEncoding(fileEncoding);
				}
				else if (sTmp.StartsWith("/CPO=",StringComparison.InvariantCultureIgnoreCase))
				{
					String[] stradr = sTmp.Split(new Char[] { '=' });
					int fileEncoding;
					if (Int32.TryParse(stradr[1], out fileEncoding))
						PCD3Config.BntOutputFileEncoding = Encoding.GetEncoding(fileEncoding);
				}
				else if (sTmp.StartsWith("/CPOA=",StringComparison.InvariantCultureIgnoreCase))
				{
					String[] stradr = sTmp.Split(new Char[] { '=' });
					int fileEncoding;
					if (Int32.TryParse(stradr[1], out fileEncoding))
						PCD3Config.AsmOutputFileEncoding = Encoding.GetEncoding(fileEncoding);
				}
				else if (sTmp.StartsWith("/CPICSV=",StringComparison.InvariantCultureIgnoreCase))
				{
					String[] stradr = sTmp.Split(new Char[] { '=' });
					int fileEncoding;
					if (Int32.TryParse(stradr[1], out fileEncoding))
						PCD3Config.CsvInEncoding = Encoding.GetEncoding(fileEncoding);
				}
				else if (sTmp.StartsWith("/CPOCSV=",StringComparison.InvariantCultureIgnoreCase))
				{
					String[] stradr = sTmp.Split(new Char[] { '=' });
					int fileEncoding;
					if (Int32.TryParse(stradr[1], out fileEncoding))
						PCD3Config.CsvOutEncoding = Encoding.GetEncoding(fileEncoding);
				}
				else if (sTmp.StartsWith("/KTMP",StringComparison.InvariantCultureIgnoreCase))
				{
					pcd3Config.KeepTempFiles = true;
				}
				else if (sTmp.StartsWith("/MERGE=",StringComparison.InvariantCultureIgnoreCase))
				{
					// Seven characters remove "/MERGE=", and leading blanks of the path are
					// dropped.
					pcd3Config.MergeProject = sTmp.Substring(7).TrimStart(' ');
				}
			}

			Program.OutputLog.Add(String.Format("Starting {0}\n", Application.ExecutablePath), Color.Blue);
			Program.OutputLog.Add("Command line:\n", Color.Blue);
			Program.OutputLog.AddLines(args, Color.Blue);
			if(log.IsDebugEnabled || log.IsInfoEnabled)
				Program.OutputLog.Add(String.Format("See \"{0}\" for a more detailed log\n", Program.DetailedLofFile));
			log.InfoFormat("Cmd={0}", Environment.CommandLine);

			// initialize modification tag
			SetPrjModified(false);
			dlgSettings = new DialogSettings(this);
        }

        /// <summary>
        /// Exposes the by-name menu check as the current sort mode.
        /// </summary>
        public bool SortByName
        {
            get { return mi_SortByName.Checked; }
        }

        /// <summary>
        /// Runs the startup sequence: register with the docking manager, load the property
        /// definitions for the project's standard, check the user key, then open the project or
        /// schedule the new-device dialog. Any failure closes the form before bLoad is set.
        /// </summary>
        private void frmPCD3Main_Load(object sender, EventArgs e)
		{
			// share with other apps
			m_desktopDockingClient = new ElveRo.PG5.DesktopDockingClient();
			m_desktopDockingClient.Subscribe(this, "GalraRourator");
			
			tv_Device.Nodes.Clear();
			
			tv_Device.TreeViewNodeSorter = new GalraRo.Components.NodeSorter(this);

			String bntStandard;
			try
			{
				// A project without a stated standard, or no project at all, uses the 2014
				// definitions. A named project file that does not exist is created empty so that
				// it can be opened below.
				bntStandard = SolviNor.BntUtils.GetStandard(pcd3Config.sPrjFile) ?? "2014";
			}
			catch (FileNotFoundException)
			{
				if (!string.IsNullOrWhiteSpace(pcd3Config.sPrjFile))
				{
					var fs = File.Create(pcd3Config.sPrjFile);
					fs.Close();
				}
				bntStandard = "2014";
			}
			uint standard;
			// A non-numeric standard leaves 0 in Standard.
			uint.TryParse(bntStandard, out standard);
			pcd3Config.Standard = standard;
			String fileName = SolviNor.BnpUtils.GetBnpFilePathFromStandard(bntStandard, null);

			if (!pcd3Config.ReadConfigXML(fileName))
			{
				MessageBox.Show(this, String.Format(GalraRo.Strings.PcdStrings.NO_CONFIG_READ,
					Path.GetFileName(fileName)));
				Close();
				return;
			}

			if(!CheckUserKey())
			{
				Environment.ExitCode = 1;
				Close();
				return;
			}

			// In Simple mode disable datalink and CSV export
			mi_Export.Enabled = mi_Import_Csv.Enabled = mi_Datalink.Enabled = !pcd3Config.SimpleMode;
			tb_Datalink.Enabled = mi_Datalink.Enabled;

			// Set Left Menu Entries
			mi_Left_Sort.Text = mi_Sort_TV.Text + " ";
			// The left context menu offers the opposite sort, so while sorting by name it reads
			// "Sort by Type".
			mi_Left_Sort.Text += mi_SortByName.Checked ? mi_SortByType.Text : mi_SortByName.Text;

			if(!String.IsNullOrEmpty(pcd3Config.sPrjFile))
			{
				var prjFile = pcd3Config.sPrjFile;
				if(!OpenProject(pcd3Config.sPrjFile))
				{
					// The error box is owned by the window found by class name, so it is placed in
					// front of that window.
					var h = ApiUser32.FindWindow("Saia52:SpmWClass", null);
					// open with owner window 
					MessageBox.Show(new WindowWrapper(h), string.Format("File not found:\n{0}", prjFile),
						"GalraRourator Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Close();
					return;
				}
				if(m_update)
				{
					bool rc;
					log.Info("Update the bnt file and exit");
					// Saves without a prompt. rc is false when the project is still marked
					// modified afterwards, which becomes exit code 1.
					PerformSaveProject(false, out rc);
					if (rc == false)
					{
						log.Error("failed to update the bnt file");
						Environment.ExitCode = 1;
					}
					else Environment.ExitCode = 0;
					Close();
					return;
				}
				// A project named by the caller stays fixed for this session, so New and Open are
				// hidden and disabled.
				tb_New.Visible = false;
				mi_New.Enabled = false;
				mi_New.Visible = false;
				tb_New.Enabled = false;
				tb_Open.Enabled = false;
				mi_Open.Enabled = false;
				mi_Open.Visible = false;
				tb_Open.Visible = false;

				// restore last state
				RestoreTreeViewState();
			}
			else
			{
				// wait a second before show new dev dialog
				w4wFor = Wait4What.NewDev;
				timWait4Load.Enabled = true;
			}

			// Image 10 is shown while a filter is active, 9 otherwise.
			tb_Filter.ImageIndex = pcd3Config.HasFilter() ? 10 : 9;
			
			bLoad=true;
		}

		/// <summary>
		/// Restore any previous state of the application not covered by loading a bnt file
		/// </summary>
		private void RestoreTreeViewState()
		{
			var nodes = dlgSettings.ExpandedNodes;

			// Nodes beyond the stored count of flags stay collapsed.
			for(int i = 0; i < tv_Device.Nodes.Count; i++)
			{
				if(i < nodes.Length && nodes[i])
				{
					tv_Device.Nodes[i].Expand();
				}
			}

		    var node = tv_Device.FlattenTree().FirstOrDefault(n => n.Text == dlgSettings.SelectedNode);
			if(node != null)
			{
				node.EnsureVisible();
				// Selecting the node fires AfterSelect, which refills the property list before the
				// saved entry is searched in it.
				tv_Device.SelectedNode = node;

                // Exact-text search from the first item; with no match, the list keeps the
                // selection UpdateProps restored.
                ListViewItem item = lv_Properties.FindItemWithText(dlgSettings.SelectedEntry, false, 0, false);
                if (item != null)
                {
                    lv_Properties.SelectedIndices.Clear();
                    item.Selected = true;
                }
			}
		}

		/// <summary>
		/// Runs for every close request, including the shutdown message and failed startup steps.
		/// Cancelling the save prompt keeps the form open; otherwise the configuration is closed,
		/// the layout is saved when a project is set, and the docking subscription is dropped.
		/// </summary>
		private void frmPCD3Main_Closing(object sender, CancelEventArgs e)
		{
			bool bRc = true;
			if(bPrjModified)
				PerformSaveProject(true, out bRc);
			if(bRc)
			{				
			    pcd3Config.Close();
                if (!String.IsNullOrWhiteSpace(pcd3Config.sPrjFile)) dlgSettings.Save();
				
				// share with other apps
				if(null != m_desktopDockingClient)
					m_desktopDockingClient.Unsubscribe();
			}
			else
				e.Cancel = true;
		}

		/// <summary>
		/// Draws the info panel. Text starting with "Error" or "Fatal Error" is drawn yellow on
		/// red, any other text (warnings included) in the menu text color, and empty text draws
		/// nothing.
		/// </summary>
		private void stBar_DrawItem(object sender, StatusBarDrawItemEventArgs sbdevent)
		{
			System.Console.WriteLine("stBar_DrawItem: Step 1!");
			Graphics g = sbdevent.Graphics;
			StatusBar sb = (StatusBar)sender;
			RectangleF rctStatusArea =
					new RectangleF(sbdevent.Bounds.X, sbdevent.Bounds.Y,
					sbdevent.Bounds.Width, sbdevent.Bounds.Height);
			if(!string.IsNullOrEmpty(sb_Info.Text))
			{
				System.Console.WriteLine("stBar_DrawItem: Step 2!");
				if(sb_Info.Text.StartsWith("Error") || sb_Info.Text.StartsWith("Fatal Error"))
				{
					g.DrawRectangle(penRed, sbdevent.Bounds);
					sbdevent.Graphics.FillRectangle(brRedBackground, sbdevent.Bounds);
					g.DrawString(sb_Info.Text, sb.Font,
						brYellowFontBrush,
						rctStatusArea);
					System.Console.WriteLine("stBar_DrawItem: Step 3a!");
				}
				else
				{
					g.DrawString(sb_Info.Text, sb.Font,
						brNormalFontBrush,
						rctStatusArea);
					System.Console.WriteLine("stBar_DrawItem: Step 3b!");
				}
			}
		}

		/// <summary>
		/// Debug messages raised by the data-type layer go to both the detailed log and the visible
		/// output log.
		/// </summary>
		private void onSendDebugMessage(string msg)
		{
			log.Debug(msg);
			Program.OutputLog.Add(msg);
		}

		/// <summary>
		/// Hauptknoten der Baumstruktur zurücksetzen und
		/// die Geräte einhängen.
		/// </summary>
		public void BuildTree()
		{
			tv_Device.Nodes.Clear();

			// Geräte
			foreach(PCD3Device dev in pcd3Config.DeviceList)
			{
				// Gerät samt Objekte anhängen
				AddDeviceNode(dev);

				// Hierarchie erstellen
				foreach(PCD3Object obj in dev.ObjList)
				{
					// AddDeviceNode selects each device node and AddObjectNode attaches to the
					// selected node, so objects land under the device added just before them.
					// Objects the device's standard does not support are left out of the tree but
					// stay in the device.
					if(!obj.isStdNotSupported(dev.Standard))
						AddObjectNode(obj);
					else
					{
						log.DebugFormat("Skip - BuildTree {0} {1}",dev.sName,obj.sName);
					}
				}
			}

			// Sorting uses the NodeSorter installed in Load.
			tv_Device.Sort();
		}

		/// <summary>
		/// Geräteknoten einfügen
		/// </summary>
		public TreeNode AddDeviceNode(PCD3Device dev)
		{
			if(dev == null) return null;

			TreeNode tNode = null;
			// Devices with an sID use the named images 6 and 7; others use 0 and, when selected,
			// 2.
			int icnt = dev.sID == string.Empty ? 0 : 6;
			int isel = dev.sID == string.Empty ? 2 : 7;
			tNode = new TreeNode
					{
						Tag = dev, 
						Text = dev.BuildNodeName(mi_SortByName.Checked), 
						ImageIndex = icnt,
						SelectedImageIndex = isel
					};

			int idx = tv_Device.Nodes.Add(tNode);

			// Selecting the new node is required by AddObjectNode, which attaches objects to the
			// selection.
			tv_Device.SelectedNode = tNode;
			tNode.EnsureVisible();

			return tNode;
		}

		/// <summary>
		/// Neuen Objektknoten einhängen
		/// </summary>
		/// <param name="obj">Objektdatensatz</param>
		public TreeNode AddObjectNode(PCD3Object obj)
		{
			// Nur Knoten nach Objektfilter anzeigen (kann durch Renomieren
			// wieder auftauchen, deshalb muss es gleich am Anfang sein)
			if(!pcd3Config.FilterContains(obj.ObjTypeShortCut)) return null;

			// Named objects use images 4 and 5; others use 1 and 3.
			var iidx = obj.sID == string.Empty ? 1 : 4;
			var sIdx = obj.sID == string.Empty ? 3 : 5;
			TreeNode tNode = new TreeNode
					{
						Tag = obj, 
						Text = obj.BuildNodeName(mi_SortByName.Checked), 
						ImageIndex = iidx,
						SelectedImageIndex = sIdx
					};

			// A selected device receives the node, and a selected object passes it to its parent
			// device. With nothing selected, the node is returned without being attached.
			if(tv_Device.SelectedNode != null)
			{
				if(tv_Device.SelectedNode.Parent == null)
					tv_Device.SelectedNode.Nodes.Add(tNode);
				else
					tv_Device.SelectedNode.Parent.Nodes.Add(tNode);
			}

			return tNode;
		}

		/// <summary>
		/// Searches devices and their objects, two levels only, for a node that is the given one or
		/// carries the same Tag reference. This lets a node from a discarded tree, or a throwaway
		/// node, find its current counterpart.
		/// </summary>
		private TreeNode TreeContainsNode(TreeNode tn)
		{
			foreach(TreeNode node in tv_Device.Nodes)
			{
				if(node ==tn || tn.Tag == node.Tag) return node;
				foreach(TreeNode cn in node.Nodes)
				{
					if(cn==tn || tn.Tag == cn.Tag) return cn;
				}
			}
			return null;
		}

		/// <summary>
		/// Selects and scrolls to the node whose Tag is obj; the new node serves only as a search
		/// key. Nothing happens when the tag has no node, for example because its type is filtered
		/// out.
		/// </summary>
		public void Jump2TreeTag(object obj)
		{
			if(obj == null) return;
			var tn = new TreeNode("help") {Tag = obj};
			var ctn = TreeContainsNode(tn);
			if(ctn != null)
			{
				ctn.EnsureVisible();
				tv_Device.SelectedNode = ctn;
			}
		}

		/// <summary>
		/// Node text depends on the sort mode, because BuildNodeName takes the by-name flag. Every
		/// device and object label is therefore rebuilt before sorting, and the left menu text is
		/// then flipped to offer the other mode.
		/// </summary>
		private void ResortTree()
		{
			// First of all we are replacing the text in the tree view nodes
			// because the sorting may have affected the object display
			foreach(TreeNode node in tv_Device.Nodes)
			{
				if(node.Tag != null)
				{
					node.Text = ((PCD3Device)node.Tag).BuildNodeName(mi_SortByName.Checked);
				}
				foreach(TreeNode cn in node.Nodes)
				{
					if(cn.Tag != null)
					{
						cn.Text = ((PCD3Object)cn.Tag).BuildNodeName(mi_SortByName.Checked);
					}
				}
			}
			tv_Device.Sort();
			mi_Left_Sort.Text = mi_Sort_TV.Text + " ";
			mi_Left_Sort.Text += mi_SortByName.Checked ? mi_SortByType.Text : mi_SortByName.Text;
		}

		/// <summary>
		/// Changed node
		/// </summary>
		private void tv_Device_AfterSelect(object sender, TreeViewEventArgs e)
		{
			var oProp = e.Node.Tag as PCD3Object;
			// Check whether this is an object
			if(oProp != null)
			{
				// Icons are recomputed on selection because an edit can add or remove the sID that
				// decides between plain and named images.
				e.Node.ImageIndex = oProp.sID == string.Empty ? 1 : 4;
				e.Node.SelectedImageIndex = oProp.sID == string.Empty ? 3 : 5;
			}
			
			var dev = e.Node.Tag as PCD3Device;
			// Check wether device is server or client
			if(dev != null)
			{
				e.Node.ImageIndex = dev.sID == string.Empty ? 0 : 6;
				e.Node.SelectedImageIndex = dev.sID == string.Empty ? 2 : 7;
			}

			UpdateProps();
		}

		/// <summary>
		/// Update properties
		/// </summary>
		public void UpdateProps()
		{
			// No node selected? 
			if(tv_Device.SelectedNode == null) tv_Device.SelectedNode = tv_Device.TopNode;

			// TopNode is null only for an empty tree; in that case the list, the counter and the
			// message are cleared.
			if(tv_Device.SelectedNode == null)
			{
				lv_Properties.Items.Clear();
				sb_ObjCount.Text = "";
				SetMessage("", false);
			}
			else
			{
				// Add new object to tree/device enabled
				mi_Object_New.Enabled = true;
				mc_Left_NewObj.Enabled = true;
				mi_Mask_New.Enabled = true;
				mi_Left_NewMask.Enabled = true;

				// Remember selection
				int currIdx = 0;
				// The selection is restored by position, not by item: after the rebuild, the item
				// at the same index is selected if the list is long enough.
				if(lv_Properties.SelectedIndices.Count != 0) currIdx = lv_Properties.SelectedIndices[0];

				// Remove all list items
				lv_Properties.Items.Clear();

                // Show properties of a device
				if(tv_Device.SelectedNode.Parent == null)
				{
					var dev = (PCD3Device) tv_Device.SelectedNode.Tag;

					// Show description input, for project compatibility this value is in 
					// the client device property list
					PCD3Property clprop = null;
					// The Description row is tagged with the device rather than a property; the
					// double-click, delete and mouse handlers use that to recognise it.
					if(!dev.IsServer())
					{
						
						ListViewItem i = this.lv_Properties.Items.Add("Description");
						i.SubItems.Add(dev._clDevDescription);
						i.Tag = dev;
					}

					for(int j = 0; j < dev.PropList.Count; ++j)
					{
                        clprop = (PCD3Property)dev.PropList[j];
						if(clprop.isStdNotSupported(dev.Standard))
						{
							log.DebugFormat("Skip - UpdateProps Device {0} {1} = {2}",dev.sName,clprop.sName,clprop.oValue);
						}
						else if(!clprop.CheckFlag(EnumFlag.Hide) && (!pcd3Config.SimpleMode || !clprop.CheckFlag(EnumFlag.HideSimple)))
						{
							var i = new ListViewItem
							        {
								        Text = clprop.sName
							        };
							// A property with a dialog type and parameter is edited together with
							// a partner property, and its label names that partner; property A
							// paired with B is listed as "A (B)".
							if(clprop.DialogType != SBACnet_Datatype.DataType.NONE && clprop.sDialogParam != "")
							{
								var tempProp = dev.GetProperty(clprop.sDialogParam);
								if(tempProp != null)
									i.Text += " (" + tempProp.sName + ")";
							}
					        i.ToolTipText = clprop.sInfo;
							i.Tag = clprop;
							if(clprop.CheckFlag(EnumFlag.Disable) || (pcd3Config.SimpleMode && clprop.CheckFlag(EnumFlag.DisableSimple))) i.ForeColor = Color.Gray;
							if(clprop.CheckFlag(EnumFlag.Required))
							{
								// Image 0 marks a required property, 1 an extended one and 2 both,
								// while -1 shows no image.
								i.ImageIndex = clprop.CheckFlag(EnumFlag.SExt) ? 2 : 0;
							}
							else
							{
								i.ImageIndex = clprop.CheckFlag(EnumFlag.SExt) ? 1 : -1;
							}
							i.SubItems.Add(clprop.oValue != null ? clprop.oValue.ToString() : "---");
							// "---" marks an unset value. Flags are shown only for set values,
							// without the first three characters of the flag string when it is
							// longer than three.
							if(clprop.oValue != null && clprop.oValue.ToString() != "---")
							{
								var sFlag = BACNetFile.BuildPropFlagsString(clprop, dev.IsServer(), true);
								if(sFlag.Length > 3) sFlag = sFlag.Substring(3);
								i.SubItems.Add(sFlag);
							}
							lv_Properties.Items.Add(i);
						}
					}

					// GetNodeCount(false) counts direct children only, so it counts the object
					// nodes that passed the filter.
					sb_ObjCount.Text = "Number of Objects: " + tv_Device.SelectedNode.GetNodeCount( false );
				}
				else // Show properties of an object
				{
					var oProp = (PCD3Object) tv_Device.SelectedNode.Tag;

					bool bProj = false;
					// Objects of client devices get their own "(Description)" row and use the
					// client rule below (expert mode properties hidden in simple mode) instead of
					// the HideSimple flag.
					if(oProp.Device != null && !oProp.Device.IsServer())
					{
						bProj = true;
						ListViewItem descItem = this.lv_Properties.Items.Add("(Description)");
						descItem.SubItems.Add(oProp.sDescription);
						descItem.Tag = oProp;
					}

					// The first display of a new Notification Class object copies its instance
					// number into its notification-class property and then clears bIsNew, so this
					// happens once.
					if(oProp.sType == "Notification Class" && oProp.bIsNew)
					{
						foreach(var propertyInfo in oProp.PropList.Cast<PCD3Property>().Where(p=>p.DefinitionList[0] as string == "notification-class"))
						{
							propertyInfo.oValue = oProp.nID.ToString(CultureInfo.InvariantCulture);
							oProp.bIsNew = false;
						}
					}

					PCD3Property pcdProp = null;
					int hidden = 0, dimmed = 0;

					// Show Global Properties
					for(int j = 0; j < oProp.GblPropList.Count; ++j)
					{
                        pcdProp = (PCD3Property)oProp.GblPropList[j];
						bool hide = false;
						if(!bProj)
							hide = pcd3Config.SimpleMode && pcdProp.CheckFlag(EnumFlag.HideSimple);
						else
							hide = pcd3Config.SimpleMode && (pcdProp.sClientMode == "Expert");

						// Hide always hides, the mode-dependent rule adds to it, and showAll (set
						// by /ALL) overrides both.
						var hid = pcdProp.CheckFlag(EnumFlag.Hide) ? true : hide;
						if(pcd3Config.showAll) hid = false;
						if(hid) ++hidden;

						bool dimmed_t = false;
						// A property in any hidden group is neither listed nor counted as hidden;
						// it is counted as dimmed instead.
						foreach(string grp in pcdProp.GroupList)
						{
							if(!oProp.IsShowGroup(grp))
							{
								dimmed_t = true;
								++dimmed;
								if(hid) --hidden;
								break;
							}
						}
						if(!hid && !dimmed_t)
						{
							var i = new ListViewItem
							        {
								        Text = pcdProp.sName
							        };
							if(pcdProp.DialogType != SBACnet_Datatype.DataType.NONE && pcdProp.sDialogParam != "")
							{
								var tempProp = oProp.GetProperty(pcdProp.sDialogParam);
								if(tempProp != null)
									i.Text += " (" + tempProp.sName + ")";
							}
					        i.ToolTipText = pcdProp.sInfo;
							i.Tag = pcdProp;
							if(pcdProp.CheckFlag(EnumFlag.Disable) || (pcd3Config.SimpleMode && pcdProp.CheckFlag(EnumFlag.DisableSimple))) i.ForeColor = Color.Gray;
							if(pcdProp.CheckFlag(EnumFlag.Required) && !pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 0;
							if(pcdProp.CheckFlag(EnumFlag.Required) && pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 2;
							if(!pcdProp.CheckFlag(EnumFlag.Required) && pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 1;
							if(pcdProp.oValue != null)
								i.SubItems.Add(pcdProp.oValue.ToString());
							else
								i.SubItems.Add("---");
							lv_Properties.Items.Add(i);
						}
					}

					// Show Precise Properties
					foreach(object obj in oProp.PropList)
					{
                        pcdProp = (PCD3Property)obj;
						if(oProp.Device != null && pcdProp.isStdNotSupported(oProp.Device.Standard))
						{
							continue;
						}

						bool hide = false;
						if(!bProj)
							hide = pcd3Config.SimpleMode && pcdProp.CheckFlag(EnumFlag.HideSimple);
						else
							hide = pcd3Config.SimpleMode && (pcdProp.sClientMode == "Expert");

						var hid = pcdProp.CheckFlag(EnumFlag.Hide) ? true : hide;
						if(pcd3Config.showAll) hid = false;
						if(hid) ++hidden;

						bool dimmed_t = false;
						foreach(string grp in pcdProp.GroupList)
						{
							if(!oProp.IsShowGroup(grp))
							{
								dimmed_t = true;
								++dimmed; // Count some properties as dimmed
								if(hid) --hidden; // and they are not hidden
								break;
							}
						}
						if(!hid && !dimmed_t)
						{
							var i = new ListViewItem
							        {
								        Text = pcdProp.sName
							        };
						    if(pcdProp.DialogType != SBACnet_Datatype.DataType.NONE && pcdProp.sDialogParam != "")
							{
								var tempProp = oProp.GetProperty(pcdProp.sDialogParam);
								if(tempProp != null)
									i.Text += " (" + tempProp.sName + ")";
							}
					        i.ToolTipText = pcdProp.sInfo;
							i.Tag = pcdProp;
							if(pcdProp.CheckFlag(EnumFlag.Disable) || (pcd3Config.SimpleMode && pcdProp.CheckFlag(EnumFlag.DisableSimple))) i.ForeColor = Color.Gray;
							if(pcdProp.CheckFlag(EnumFlag.Required) && !pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 0;
							if(pcdProp.CheckFlag(EnumFlag.Required) && pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 2;
							if(!pcdProp.CheckFlag(EnumFlag.Required) && pcdProp.CheckFlag(EnumFlag.SExt)) i.ImageIndex = 1;

							if(pcdProp.oValue != null)
							{
								i.SubItems.Add(pcdProp.oValue.ToString());
								if(pcdProp.oValue.ToString() != "---")
								{
									var sFlag = BACNetFile.BuildPropFlagsString(pcdProp, oProp.Device.IsServer(), true);
									if(sFlag.Length > 3) sFlag = sFlag.Substring(3);
									i.SubItems.Add(sFlag);
								}
							}
							else
							{
								i.SubItems.Add("---");
								i.SubItems.Add("");
							}
							lv_Properties.Items.Add(i);
						}
					}

					// Example: 12 object properties and 4 global ones, 3 of them in hidden groups,
					// show "Number of Properties: 13"; hidden properties still count.
					int overall = oProp.PropList.Count + oProp.GblPropList.Count;

					sb_ObjCount.Text = "Number of Properties: " + ( overall - dimmed);
				}
				
				// Reselect selection
				if(lv_Properties.Items.Count != 0 && lv_Properties.Items.Count > currIdx)
					this.lv_Properties.Items[currIdx].Selected = true;
			}
		}

		/// <summary>
		/// Opens the editor for the selected row. A row tagged with a property gets one of three
		/// editors: the combined one (a server property edited with its partner), the plain server
		/// one, or the client one. The client-device Description row opens a text editor only when
		/// allowEditClientDescription is set; other rows without a property do nothing.
		/// </summary>
		private void lv_Properties_DoubleClick(object sender, EventArgs e)
		{
			if(lv_Properties.SelectedItems.Count == 0) return;
			var p = lv_Properties.SelectedItems[0].Tag as PCD3Property;
			if(p == null)
			{
				ListViewItem item = lv_Properties.SelectedItems[0];
				var dev = item.Tag as PCD3Device;
				if(pcd3Config.allowEditClientDescription && dev != null && !dev.IsServer() && item.Text == "Description")
				{
					EditSimpleText edit = new EditSimpleText("Description", dev._clDevDescription);
					if(edit.ShowDialog(this) == DialogResult.OK)
					{
						dev._clDevDescription = edit.NewText;
						item.SubItems[1].Text = dev._clDevDescription;
						SetPrjModified(true);
					}
				}
			}
			else
			{
				string hdr = GalraRo.Strings.PcdStrings.ATTENTION_HEAD;
				if(p.CheckFlag(EnumFlag.Disable))
				{
					MessageBox.Show(this, GalraRo.Strings.PcdStrings.NO_EDIT_PROP,
					                hdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if(pcd3Config.SimpleMode && p.CheckFlag(EnumFlag.DisableSimple))
				{
					MessageBox.Show(this, GalraRo.Strings.PcdStrings.NO_SIMPLE_EDIT_PROP,
					                hdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					string Title = "";
					bool bServer = false;
					// Server or client is decided by the device of the selected tree node: the
					// node itself for a device, its parent for an object.
					var tagValue = tv_Device.SelectedNode.Tag;
					if(tv_Device.SelectedNode.Parent == null)
					{
						Title = ((PCD3Device)tagValue).sShortcut;
						bServer = ((PCD3Device)tagValue).IsServer();
					}
					else
					{
						Title = ((PCD3Object)tagValue).sShortcut;
						bServer = ((PCD3Device)tv_Device.SelectedNode.Parent.Tag).IsServer();
					}

					Form frmEdit = null;

					if(bServer)
					{
						if(p.DialogType != SBACnet_Datatype.DataType.NONE && p.sDialogParam != "")
						{
							PCD3Property depend = null;
							if(tagValue is PCD3Device)
							{
								var pDev = tagValue as PCD3Device;
								depend = pDev.GetProperty(p.sDialogParam);
							}
							else if(tagValue != null)
							{
								var pObj = tagValue as PCD3Object;
								depend = pObj.GetProperty(p.sDialogParam);
							}
							if(depend != null)
							{
								frmEdit = new frmEditCombinedProperty(pcd3Config, p, depend, Title, false);
							}
							else
							{
								string sMsg = GalraRo.Strings.PcdStrings.ERR_COMBINED_PROPMISS;
								sMsg = String.Format(sMsg, p.sDialogParam);
								MessageBox.Show(sMsg, GalraRo.Strings.PcdStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else
							frmEdit = new frmEditProperty(pcd3Config, p, Title, false);
					}
					else
						frmEdit = new frmEditClProperty(pcd3Config, p, Title);

			        // Open Prop-Dialog
					if(frmEdit != null && frmEdit.ShowDialog(this) == DialogResult.OK)
					{
						// UpdateProps rebuilds the list so that labels and the flag column show
						// the new value.
						UpdateProps();
						SetPrjModified(true);
					}
				}
			}
		}

		/// <summary>
		/// A click on any column toggles between ascending order and the original order. Switching
		/// sorting off does not restore the order by itself, so UpdateProps refills the list.
		/// </summary>
		private void lv_Properties_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(this.lv_Properties.Sorting != SortOrder.None)
			{
				this.lv_Properties.Sorting = SortOrder.None;
				UpdateProps();
			}
			else
			{
				this.lv_Properties.Sorting = SortOrder.Ascending ;
			}

		}

		private void lv_Properties_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(lv_Properties.SelectedItems.Count == 0) return;
			if(lv_Properties.SelectedItems[0].Tag is PCD3Property)
			{
				string sMessage = (lv_Properties.SelectedItems[0].Tag as PCD3Property).sMessage;
				// A property's own message takes precedence; otherwise the compiler message
				// returns to the status bar.
				SetMessage(sMessage != "" ? sMessage : sCompiler, false);
			}
		}
		
		/// <summary>
		/// Routes toolbar buttons to the matching menu handlers; the Help button opens the About
		/// dialog, not the help file.
		/// </summary>
		private void tb_Main_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button == tb_New)
				this.mi_New_Click(sender, e);
			else if(e.Button == tb_Open)
				this.mi_Open_Click(sender, e);
			else if(e.Button == tb_Save)
				this.mi_Save_Click(sender, e);
			else if(e.Button == tb_NewDev)
				this.mi_Device_New_Click(sender, e);
			else if(e.Button == tb_NewObj)
				this.mi_Object_New_Click(sender, e);
			else if(e.Button == tb_DelElem)
				this.mi_DevObj_Del_Click(sender, e);
			else if(e.Button == tb_Help)
				this.mi_Info_Click(sender, e);
			else if(e.Button == tb_Config)
				this.mi_General_Click(sender, e);
			else if(e.Button == tb_Datalink)
				this.mi_Datalink_Click(sender, e);
			else if(e.Button == tb_Filter)
				this.mi_Filter_Click(sender, e);
			else if(e.Button == tb_Ede)
				this.mi_ImportEde_Click(sender, e);
			else if(e.Button == tbUplMerge)
				this.mi_UplMerge_Click(sender, e);
		}
		
		private void mi_Device_New_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			NewDevice(false);
		}
		
		/// <summary>
		/// Creates one or more objects under the device of the selected node. A name entered in the
		/// dialog creates a single named object with ID 0; otherwise IDs run from the start
		/// instance in steps of the increment for the given count. Each object is checked for a
		/// clash, optionally filled from a preset, given its group states and added to the tree.
		/// </summary>
		private void mi_Object_New_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			var frmNew = new frmNewObject(pcd3Config);

			// No selection => no parent device
			if(tv_Device.SelectedNode == null)
			{
				MessageBox.Show(this, GalraRo.Strings.PcdStrings.ERR_NO_DEV_SELECTED);
				return;
			}
			
			// Determine device and selected object of the tree
			PCD3Device dev = null;
			if(tv_Device.SelectedNode.Parent == null)
			{
				dev = tv_Device.SelectedNode.Tag is PCD3Device ? (PCD3Device)tv_Device.SelectedNode.Tag : null;
				frmNew.selectedObj = null;
			}
			else
			{
				dev = tv_Device.SelectedNode.Parent.Tag is PCD3Device ? (PCD3Device)tv_Device.SelectedNode.Parent.Tag : null;
				frmNew.selectedObj = (PCD3Object)tv_Device.SelectedNode.Tag;
			}
			frmNew.pcdDev = dev;
			
			var srv = dev.IsServer();
			frmNew.bServer = srv;

			if(frmNew.ShowDialog(this) == DialogResult.OK)
			{
				PCD3Object obj = null;
				// Example: start 5, count 3 and increment 2 give the loop bound 5 + 3 * 2 = 11 and
				// the instances 5, 7 and 9.
				int inc = frmNew.ObjectName != String.Empty ? 1 : Int32.Parse(frmNew.ud_Increment.Text);
				int cnt = frmNew.ObjectName != String.Empty ? 1 : Int32.Parse(frmNew.ud_ObjCount.Text);
				int nbr = frmNew.ObjectName != String.Empty ? 1 : Int32.Parse(frmNew.ud_StartInstanz.Text);
				decimal max = frmNew.ObjectName != String.Empty ? 1 : frmNew.ud_StartInstanz.Maximum;
				for(int i = nbr; i < nbr + cnt * inc; i += inc)
				{
					// An instance above the spinner's maximum stops the loop with an error;
					// instances created before it remain.
					if(i <= max)
					{
						// child
						var cObj = (PCD3Object)frmNew.cb_ObjType.SelectedItem;
						// With no type selected, Yes skips this instance and continues the loop.
						if(cObj == null)
						{
							if(MessageBox.Show(this, GalraRo.Strings.PcdStrings.
							                   ERR_NO_OBJ_TYPE_FOUND,
							                   GalraRo.Strings.PcdStrings.
							                   ERROR_HEAD, MessageBoxButtons.YesNo,
							                   MessageBoxIcon.Stop) == DialogResult.No)
							{
								break;
							}
							continue;
						}
						else
						{
							obj = new PCD3Object();
							int iID = frmNew.ObjectName != String.Empty ? 0 : i;

							// "{0}" in the entered names is replaced by the instance number, so
							// "Room{0}" becomes "Room7".
							string oName = frmNew.ObjectName.Replace("{0}", i.ToString());
							obj.Init(cObj.PropList,dev.GblObjPropList, cObj.sShortcut, cObj.sType,
							         frmNew.tb_Name.Text.Replace("{0}", i.ToString()),
							         iID,
							         oName,
							         string.Empty);
						}
							
						// Check whether Object exist
						if(dev != null && !pcd3Config.CheckIfObjExist(dev, obj, obj.GetAddr(), obj.sName))
						{
							bool ret = true;
							obj.CalculateScales();
							// Add to device and tree
							dev.AddObject(obj);
							// Check for presets
							if(frmNew.cb_Mask.Items.Count >= 0 && frmNew.cb_Mask.SelectedItem != null)
							{
								string s = frmNew.cb_Mask.SelectedItem.ToString();
								// The preset entry's second character picks the project ('P') or
								// the server preset folder, and dropping its first four characters
								// gives the preset name.
								string f = s[1] == 'P' ? pcd3Config.ProjectPresetPath : pcd3Config.ServerPresetPath;
								s = s.Remove(0, 4);
								var obj2 = pcd3Config.GetPresetObject(f, s, obj.nID);
								if(obj2 != null)
								{
									if(obj2.bError)
									{
										// For a preset with errors, Yes applies it anyway, No
										// skips group setup and tree insertion for this instance,
										// and Cancel ends the whole command.
										switch (MessageBox.Show(
											this,
											String.Format(GalraRo.Strings.PcdStrings.
											              ERR_MAIN_OBJPRESET, obj.sName, obj2.sMessage),
											GalraRo.Strings.PcdStrings.ERROR_HEAD,
											MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error))
										{
											case DialogResult.No:
												ret = false;
												break;
											case DialogResult.Cancel:
												return;
										}
									}

									obj.UpdatePropValues(obj2);
								}
							}

							if(ret)
							{
								// Check for group states
								foreach(CheckBox cb in frmNew.groupBoxes)
								{
									if(cb.Checked)
										obj.ShowGroup(cb.Text);
									else
									{
										obj.DeleteGroup(cb.Text);
										obj.HideGroup(cb.Text);
									}
								}
								// The previous iteration selected its new node, so the next object
								// attaches to the same device through that node's parent.
								var tNode = AddObjectNode(obj);
								obj.bIsNew = true;
								tv_Device.Sort();
								if(tNode != null)
								{
									tv_Device.SelectedNode = tNode;
									tNode.EnsureVisible();
								}

								// Update flag
								SetPrjModified(true);
							}
						}
						else
						{
							string hdr = GalraRo.Strings.PcdStrings.ERR_ADDRESS_HEAD;
							string sMsg = String.Format(GalraRo.Strings.PcdStrings.
							                            ERR_ADDRESS_FORMAT, obj.GetAddr(), obj.sName);	
							MessageBox.Show(this, sMsg, hdr, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					else
					{
						string hdr = GalraRo.Strings.PcdStrings.ERR_ADDRESS_HEAD;
						string sMsg = String.Format(GalraRo.Strings
						                            .PcdStrings.ERR_ADDRESS_INSTANCE, i);
						MessageBox.Show(this, sMsg, hdr, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}
				}
			}
		}

		private void mi_Expand_All_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			tv_Device.ExpandAll();
		}

		private void mi_Collapse_All_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			tv_Device.CollapseAll();
		}

		private void mi_Expand_Node_Click(object sender, EventArgs e)
		{
			// The right-clicked node, if any, takes precedence over the selection.
			var p = leftSelectedNode ?? tv_Device.SelectedNode;
			leftSelectedNode = null;
			if(p != null) p.Expand();
		}

		private void mi_Collapse_Node_Click(object sender, EventArgs e)
		{
			var p = leftSelectedNode ?? tv_Device.SelectedNode;
			leftSelectedNode = null;
			if(p != null) p.Collapse();
		}

		/// <summary>
		/// Save an mask for later usage
		/// </summary>
		private void mi_Mask_New_Click(object sender, EventArgs e)
		{
			TreeNode t = leftSelectedNode ?? tv_Device.SelectedNode;
			leftSelectedNode = null;
			frmSaveTemplate fs = new frmSaveTemplate(pcd3Config);
			// Suggests a preset file name: the device name for a server, the device shortcut plus
			// the client object shortcut for a client, or the object name. Colons become
			// underscores.
			if(t != null)
			{
				if(t.Parent == null)
				{
					PCD3Device dev = (PCD3Device)t.Tag;
					if(dev.IsServer()) fs.tb_Name.Text = dev.sName + ".bnv";
					else fs.tb_Name.Text = dev.sShortcut + "_" + pcd3Config.sClientObjShortcut + ".bnv";
				}
				else
				{
					PCD3Object obj = (PCD3Object)t.Tag;
					fs.tb_Name.Text = obj.sName + ".bnv";
				}
				fs.tb_Name.Text = fs.tb_Name.Text.Replace(":", "_");

				// Without a project preset folder, only the first preset type can be chosen.
				if(pcd3Config.ProjectPresetPath == "")
				{
					fs.cb_Type.Enabled = false;
					fs.cb_Type.SelectedIndex = 0;
				}
				else
				{
					fs.cb_Type.Enabled = true;
					fs.cb_Type.SelectedIndex = 1;
				}
				
				fs.objToSave = t.Tag;
				fs.ShowDialog();
			}
		}

		private void mi_Save_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			SaveProject(false);

			// Reset Message
			sCompiler = "";
			SetMessage(sCompiler, false);
		}

		private void mi_SaveAs_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			SaveProject(true);

			// Reset Message
			sCompiler = "";
			SetMessage(sCompiler, false);
		}

		private void mi_New_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			NewProject();
		}

		private void mi_Open_Click(object sender, EventArgs e)
		{
			// Check whether current project should be stored
			bool bRc = true;
			leftSelectedNode = null;
			if(bPrjModified)
			{
				PerformSaveProject(true, out bRc);
			}
			if(!bRc) return;

			if(openDlgPrj.ShowDialog(this) != DialogResult.OK) return;

			// Reset Message
			sCompiler = "";
			SetMessage(sCompiler, false);

			OpenProject(openDlgPrj.FileName);
		}

		private void mi_Info_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			frmInfo frmInfo = new frmInfo();
			frmInfo.ShowDialog(this);
		}

		/// <summary>
		/// Deletes in whichever control has focus. In the tree it removes a device or object from
		/// the model and the tree; in the list it clears the client-device Description or sets the
		/// property value to "---". Confirmation is asked only in simple mode.
		/// </summary>
		private void mi_DevObj_Del_Click(object sender, EventArgs e)
		{
			if(((Control)tv_Device).Focused)
			{
				var p = leftSelectedNode ?? tv_Device.SelectedNode;
				leftSelectedNode = null;

				if(p == null) return;

				string sMsg = String.Format(GalraRo.Strings.PcdStrings.DELETE_ELEMENT, p.Text);
				DialogResult rslt = DialogResult.Yes; // keep default: need no local save project
				if(pcd3Config.SimpleMode)
				{
					rslt = MessageBox.Show(this, sMsg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				}
				if(rslt == DialogResult.Yes)
				{
					var obj = p.Tag;
					if(obj is PCD3Device)
					{
						pcd3Config.DelDevice((PCD3Device)obj);
					}
					else if(obj is PCD3Object)
					{
						var objTag = (PCD3Object)obj;
						var parentObj = p.Parent != null ? p.Parent.Tag : null;
						if(parentObj != null && parentObj is PCD3Device)
						{
							((PCD3Device)parentObj).DelObject(objTag);
						}
					}
					else
					{
						MessageBox.Show(this, GalraRo.Strings
						                .PcdStrings.UNKNOWN_ERROR);
					}

					// Setzt die Markierung wieder auf einen Knoten,
					// falls der auszuhängende Knoten markiert ist.
					bool selNode = (tv_Device.SelectedNode == p);
					var prt = tv_Device.SelectedNode.Parent;
					TreeNode newSelectedNode = null;
					if(selNode)
					{
						if(prt != null)
						{
							// The following sibling becomes the new selection; deleting the last
							// one falls back to TopNode after removal.
							int idx = prt.Nodes.IndexOf(p);
							if(idx >= 0 && idx < prt.Nodes.Count - 1)
							{
								newSelectedNode = prt.Nodes[++idx];
							}
						}
						else if(tv_Device.Nodes.Contains(p))
						{
							int idx = tv_Device.Nodes.IndexOf(p);
							if(idx >= 0 && idx < tv_Device.Nodes.Count - 1)
							{
								newSelectedNode = tv_Device.Nodes[++idx];
							}
						}
					}

					p.Remove();

					// Setzt die Markierung wieder auf einen Knoten,
					// falls der auszuhängende Knoten markiert ist.
					if(selNode)
					{
						tv_Device.SelectedNode = newSelectedNode ?? tv_Device.TopNode;
					}

					UpdateProps();

					SetPrjModified(true);
					
					// falls gelöschtes Gerät der letzte Server war => Neues Gerät, Server erzwingen!
					bool hasServer = pcd3Config.DeviceList.Cast<PCD3Device>().Any(dev => dev.IsServer());
					// The project must keep a server device, so deleting the last one opens the
					// new-device dialog with server forced.
					if(!hasServer)
					{
						NewDevice(true);
					}
				}
			}
			else if(((Control)lv_Properties).Focused)
			{
				leftSelectedNode = null;
				if(lv_Properties.SelectedItems.Count == 0) return;
				var p = lv_Properties.SelectedItems[0].Tag as PCD3Property;
				if(p == null) //Description
				{
					var v = lv_Properties.SelectedItems[0].Tag as PCD3Device;
					if(v != null && !v.IsServer() && pcd3Config.allowEditClientDescription)
					{
						//Only for client devices
						if(lv_Properties.SelectedItems[0].Text == "Description")
						{
							if(!string.IsNullOrEmpty(v._clDevDescription))
							{
								v._clDevDescription = "";
								lv_Properties.SelectedItems[0].SubItems[1].Text = "";
								SetPrjModified(true);
							}
						}
					}
				}
				else
				{
					string hdr = GalraRo.Strings.PcdStrings.ATTENTION_HEAD;
					if(p.CheckFlag(EnumFlag.Disable))
					{
						MessageBox.Show(this, GalraRo.Strings.PcdStrings.NO_EDIT_PROP,
						                hdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
						if(pcd3Config.SimpleMode && p.CheckFlag(EnumFlag.DisableSimple))
						{
							MessageBox.Show(this, GalraRo.Strings.PcdStrings.NO_SIMPLE_EDIT_PROP,
							                hdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						else
						{
							var sMsg = String.Format(GalraRo.Strings.PcdStrings.DELETE_ELEMENT, p.sName);
							DialogResult rslt = DialogResult.Yes; // keep default: need no local save project
							if(pcd3Config.SimpleMode)
							{
								rslt = MessageBox.Show(this, sMsg, GalraRo.Strings.PcdStrings.WARNING_HEAD,
								                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
							}
							if(rslt == DialogResult.Yes)
							{
								// "---" is the unset marker used throughout, so the property is
								// cleared rather than removed from its list.
								p.oValue = "---";

								UpdateProps();
								SetPrjModified(true);
							}
						}
				}
			}
		}

		/// <summary>
		/// Eigenschaftsdialog aufrufen
		/// </summary>
		private void mi_DevObj_Prop_Click(object sender, EventArgs e)
		{
			// Edits the right-clicked or selected node: a device through frmNewDevice in edit
			// mode, or an object through frmEditObject.
			if(tv_Device.SelectedNode == null && leftSelectedNode == null) return;
			TreeNode p = leftSelectedNode ?? tv_Device.SelectedNode;
			leftSelectedNode = null;

			if(p.Parent == null)
			{
				// Gerät editierbar machen
				frmNewDevice frmEdit = new frmNewDevice(pcd3Config);
				frmEdit.sHelpKey = null;

				PCD3Device dev = (PCD3Device)p.Tag;
				frmEdit.ud_ID.Text = dev.nID.ToString(CultureInfo.CurrentCulture);

				frmEdit.bEditDev = true;
				frmEdit.tb_Name.Text = dev.sName;
				frmEdit.cb_Mask.Enabled = false;
				frmEdit.gb_CSMode.Enabled = false;
				if(dev.IsServer())
					frmEdit.rb_Server.Checked = true;
				else
					frmEdit.rb_Client.Checked = true;
				frmEdit.devSelf = dev;

				if(frmEdit.ShowDialog(this) == DialogResult.OK)
				{
					// Two standards count as different only when they map to different definition
					// files.
					String standardBnpPath = SolviNor.BnpUtils.GetBnpFilePathFromStandard(frmEdit.CurrentStandard.ToString(), null);
					String previousStandardBnpPath = SolviNor.BnpUtils.GetBnpFilePathFromStandard(frmEdit.PreviousStandard.ToString(), null);
					// Changing the standard saves under the old definitions, reloads the
					// definitions file, and reopens the project. Properties not defined in the new
					// standard are dropped. The edited ID and name are applied before the save, so
					// the reloaded project keeps them.
					dev.nID = Int32.Parse(frmEdit.ud_ID.Text);

					dev.sName = frmEdit.tb_Name.Text;
					if (standardBnpPath != previousStandardBnpPath)
					{
						var serverDevice = pcd3Config.GetServerDevice();
						serverDevice.Standard = frmEdit.CurrentStandard.ToString();

						log.InfoFormat("Save project {0}", pcd3Config.sPrjFile);
						// Save the current project under the current assumptions.
						bool rc;
						PerformSaveProject(false, out rc);
						if(!rc)
						{
							MessageBox.Show(this,
								String.Format(GalraRo.Strings.PcdStrings.ERR_FILE_SAVE_HEAD));
						}
						// The reason for this is to get the OBJ_DEV node the way we want it before doing
						// an import, which will remove any properties not defined in the previous (or current) standard.
						log.InfoFormat("Change of standard file from {0} to {1}", previousStandardBnpPath, standardBnpPath);
						if(!pcd3Config.ReadConfigXML(standardBnpPath))
						{
							MessageBox.Show(this, String.Format(
								GalraRo.Strings.PcdStrings.NO_CONFIG_READ,
								Path.GetFileName(standardBnpPath)));
							this.Close();
							return;
						}
						
						// Reload the project afresh
						log.InfoFormat("Open project {0}", pcd3Config.sPrjFile);
						OpenProject(pcd3Config.sPrjFile);

						// Presets are merged only when moving from a standard before 2014 to 2014
						// or later.
						if (frmEdit.CurrentStandard >= 2014 && frmEdit.PreviousStandard < 2014)
						{
							// We went from 2004 to 2014 standard!  Follow any preset instructions for the individual objects!
							PCD3Config.MergeAllPcd3ObjectsFromPresets(pcd3Config.ServerPresetPath, this.pcd3Config);
						}
						
						RestoreTreeViewState();
						// The reload made new device objects, so the character set below goes to
						// the reloaded server.
						dev = pcd3Config.GetServerDevice() ?? dev;
					}

					p.Text = dev.BuildNodeName(mi_SortByName.Checked);

					// changing character set of server?
					if(dev != null && frmEdit.cb_CharSet.SelectedItem != null)
					{
						var cstype = frmEdit.cb_CharSet.SelectedItem as PCD3Config.ChoiceValueType;
						if(cstype!=null) dev.CharacterSet = cstype.sWriteVal;
						cstype = frmEdit.cb_Standard.SelectedItem as PCD3Config.ChoiceValueType;
						if (cstype != null) dev.Standard = cstype.sWriteVal;
					}

					tv_Device.Sort();
					SetPrjModified(true);
				}
			}
			else
			{
				// Objekt editierbar machen
				PCD3Device dev = (PCD3Device)p.Parent.Tag;
				PCD3Object obj = (PCD3Object)p.Tag;
				var frmEdit = new frmEditObject(dev, obj) {pcd3Config = pcd3Config};
				if(frmEdit.ShowDialog(this) == DialogResult.OK)
				{
					// A named object gets ID 0, as it does at creation.
					obj.nID = frmEdit.ObjectName == String.Empty ? Int32.Parse(frmEdit.ud_ObjID.Text) : 0;

					obj.sID = frmEdit.ObjectName;
					obj.sName = frmEdit.tb_ObjName.Text;
					p.Text = obj.BuildNodeName(mi_SortByName.Checked);
					tv_Device.Sort();

					SetPrjModified(true);

					// Check for group states
					bool bUpdateProps = false;
					foreach(CheckBox cb in frmEdit.groupBoxes)
					{
						// Only groups whose check changed in the dialog are processed. Cancel on a
						// preset error returns at once, leaving later groups untouched and
						// skipping the list refresh.
						if(cb.Tag != null && cb.Tag.ToString() == "Group_Changed")
						{
							if(cb.Checked)
							{
								// Check for presets
								if(frmEdit.cb_Mask.Items.Count >= 0 && frmEdit.cb_Mask.SelectedItem != null)
								{
									string s = frmEdit.cb_Mask.SelectedItem.ToString();
									string f = s[1] == 'P' ? pcd3Config.ProjectPresetPath : pcd3Config.ServerPresetPath;
									s = s.Remove(0, 4);
									bool ret = true;
									
									var obj2 = pcd3Config.GetPresetObject(f, s, obj.nID);
									if(obj2 != null)
									{
										if(obj2.bError)
										{
											var cDlg = MessageBox.Show(this,
											                           String.Format(GalraRo.Strings
											                                         .PcdStrings.
											                                         ERR_MAIN_OBJGROUPPRESET,
											                                         obj.sName, obj2.sMessage,
											                                         cb.Text),
											                           GalraRo.
											                           Strings
											                           .PcdStrings.ERROR_HEAD,
											                           MessageBoxButtons.YesNoCancel,
											                           MessageBoxIcon.Error);
											if(cDlg == DialogResult.No)
												ret = false;
											else if(cDlg == DialogResult.Cancel)
												return;
										}

										if(ret) obj.UpdatePropValuesOfGroup(obj2, cb.Text);
									}
								}

								obj.ShowGroup(cb.Text);
							}
							else
							{
								obj.DeleteGroup(cb.Text);
								obj.HideGroup(cb.Text);
							}
							bUpdateProps = true;
						}
					}

					if(bUpdateProps)
						UpdateProps();
				}
			}
		}

		private void mi_LogFile_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			if(mi_LogFile.Checked)
			{
				Program.OutputLog.Hide();
				mi_LogFile.Checked = false;
			}
			else
			{
				Program.OutputLog.Show(this);
				mi_LogFile.Checked = true;
			}
		}

		private void mi_Close_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			Close();
		}

		/// <summary>
		/// The settings dialog can switch simple mode, which changes list filtering and the enabled
		/// state of the datalink and CSV commands.
		/// </summary>
		private void mi_General_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			frmConfGeneral frmConf = new frmConfGeneral(pcd3Config);
			if(frmConf.ShowDialog(this) != DialogResult.OK) return;

			UpdateProps();

			// In Simple mode disable datalink and CSV export
			mi_Export.Enabled = mi_Import_Csv.Enabled = mi_Datalink.Enabled = !pcd3Config.SimpleMode;
			tb_Datalink.Enabled = mi_Datalink.Enabled;
		}

		/// <summary>
		/// After the datalink dialog is accepted, warns about the maximum APDU and opens the editor
		/// of the server property whose info text is "JumpFromDataLink", with the warning attached
		/// as its message.
		/// </summary>
		private void mi_Datalink_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
            frmBACNetDataLink frmDataLink = new frmBACNetDataLink(pcd3Config){pcd3Datalink = pcd3Config.pcd3Datalink};
			if(frmDataLink.ShowDialog(this) != DialogResult.OK) return;
			SetPrjModified(true);
			var mess = GalraRo.Strings.PcdStrings.MESS_MAX_APDU;
			MessageBox.Show(this, mess, GalraRo.Strings.PcdStrings.
				ATTENTION_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			var serv = pcd3Config.GetServerDevice();
			Jump2TreeTag(serv);
			if(serv == null) return;
			foreach(PCD3Property prop in serv.PropList)
			{
				if(prop.sInfo.Trim() != "JumpFromDataLink") continue;
				prop.sMessage = mess;
				// The property must be selected first, since the double-click handler edits the
				// selected row; it does not read the null arguments.
				Jump2Property(prop);
				lv_Properties_DoubleClick(null, null);
				return;
			}

		}

		/// <summary>
		/// Show Filter-Dialog
		/// </summary>
		private void mi_Filter_Click(object sender, System.EventArgs e)
		{
			leftSelectedNode = null;
			frmFilter frm = new frmFilter(pcd3Config);
			if(frm.ShowDialog(this) == DialogResult.OK)
			{
				// BuildTree discards all nodes, so the old selection is found again by its Tag
				// through TreeContainsNode.
				var tp = tv_Device.SelectedNode;
				bool root = tp == null || tp.Parent == null;
				BuildTree();
				tv_Device.ExpandAll();
				if(!root && tv_Device.SelectedNode != null) tv_Device.SelectedNode.Expand();
				var ctp = TreeContainsNode(tp);
				if(tp != null && ctp != null)
				{
					tv_Device.SelectedNode = ctp;
					ctp.EnsureVisible();
				}

				tb_Filter.ImageIndex = frm.Filter ? 10 : 9;
			}
		}

		/// <summary>
		/// Each sort command acts only when it changes the mode, which keeps exactly one of the two
		/// checks set.
		/// </summary>
		private void mi_SortByType_Click(object sender, System.EventArgs e)
		{
			leftSelectedNode = null;
			if(mi_SortByName.Checked)
			{
				mi_SortByName.Checked = false;
				mi_SortByType.Checked = true;
				ResortTree();
			}
		}

		private void mi_SortByName_Click(object sender, System.EventArgs e)
		{
			leftSelectedNode = null;
			if(mi_SortByType.Checked)
			{
				mi_SortByType.Checked = false;
				mi_SortByName.Checked = true;
				ResortTree();
			}
		}
		private void mi_Left_Sort_Click(object sender, System.EventArgs e)
		{
			leftSelectedNode = null;
			if(mi_SortByName.Checked)
				mi_SortByType_Click(sender, e);
			else
				mi_SortByName_Click(sender, e);
		}

		/// <summary>
		/// Imports one or more EDE files with the properties chosen in frmEDEPropertyChoice; after
		/// success, the tree is rebuilt from the model.
		/// </summary>
		private void mi_ImportEde_Click(object sender, System.EventArgs e)
		{
			leftSelectedNode = null;
			openDlgEde.CheckFileExists = true;
			openDlgEde.Multiselect = true;
			if(openDlgEde.ShowDialog(this) != DialogResult.OK) return;

			frmEDEPropertyChoice frmEDE = new frmEDEPropertyChoice(pcd3Config) {BackColor = BackColor};
			// The user exited the dialog w/o completing his choices
			if(frmEDE.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			EDEFile ede = new EDEFile(pcd3Config);
			// Now import the file(s)
			bool ret = ede.Import(this, openDlgEde.FileNames, frmEDE.Result);
			// An error has already been reported, so leave
			if(!ret)
			{
				return;
			}

			SetPrjModified(true);
			BuildTree();

			var mess = String.Format("Import done");
			MessageBox.Show(mess, "Import EDE", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void mi_ShowHelp_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			ShowHelp(null);
		}

		/// <summary>
		/// The CsvFile's Pathname is reported together with the result.
		/// </summary>
		private void mi_ExportCsv_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			Cursor cOld = Cursor;
			Cursor = Cursors.WaitCursor;
			CsvFile csv = new CsvFile(pcd3Config);
			bool ret = csv.Export(this);
			Cursor = cOld;

			string mess = String.Format("Export to {0}\n{1}", csv.Pathname, ret ? "Done" : "Failed");
			MessageBox.Show(mess, "Export CSV", MessageBoxButtons.OK, ret ? MessageBoxIcon.Information : MessageBoxIcon.Error);
		}

		private void mi_Import_Csv_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			Cursor cOld = Cursor;
			Cursor = Cursors.WaitCursor;
			CsvFile csv = new CsvFile(pcd3Config);
			bool ret = csv.Import(this, "");
			Cursor = cOld;
			
			string mess = String.Format("Import from {0}\n{1}", csv.Pathname, ret ? "Done" : "Fail");
			MessageBox.Show(mess, "Import CSV", MessageBoxButtons.OK, ret ? MessageBoxIcon.Information : MessageBoxIcon.Error);
		}

		/// <summary>
		/// Exceptions from the upload/merge run are shown as an error box instead of leaving the
		/// handler.
		/// </summary>
		private void mi_UplMerge_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			UploadMerge uploadMerge = new UploadMerge(pcd3Config);
			try
			{
				uploadMerge.Run(this);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, GalraRo.Strings.PcdStrings.ERROR_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void mi_ExportExcel_Click(object sender, EventArgs e)
		{
			leftSelectedNode = null;
			Cursor cOld = Cursor;
			Cursor = Cursors.WaitCursor;
			ExcelFile eef = new ExcelFile(pcd3Config);
			bool ret = eef.Export(this);
			Cursor = cOld;
		}

		private void mi_ImportExcel_Click(object sender, EventArgs e)
		{
		}

		#region Project
		/// <summary>
		/// Update des Titels im Wnd
		/// </summary>
		public void UpdateWndText()
		{
			string sRO = bPrjReadOnly ? " (Read-Only)" : "";
			// Example: "plant.bnt* [Plant] - App (Read-Only)", where the asterisk marks unsaved
			// edits.
			if(bPrjModified)
				this.Text = pcd3Config.FileName + "* [" + pcd3Config.PrjName + "] - " + sVerInfo.cAppName + sRO;
			else
				this.Text = pcd3Config.FileName + " [" + pcd3Config.PrjName + "] - " + sVerInfo.cAppName + sRO;
		}

		/// <summary>
		/// Projektmodifikation setzen
		/// </summary>
		public void SetPrjModified(bool bMod)
		{
			bPrjModified = bMod;
			UpdateWndText();

			// Save stays enabled in both states, so an unmodified project can still be saved.
			tb_Save.Enabled = true;
			mi_Save.Enabled = true;
		}

		/// <summary>
		/// Projekt speichern
		/// </summary>
		public void SaveProject(bool bSaveAs)
		{
			// Prüft auf bSaveAs für das S&peichern unter...
			if(String.IsNullOrEmpty(pcd3Config.sPrjFile) || bSaveAs)
			{
				if(!String.IsNullOrEmpty(pcd3Config.sPrjFile))
				{
					saveDlgPrj.FileName = Path.GetFileName(pcd3Config.sPrjFile);
					saveDlgPrj.InitialDirectory = Path.GetDirectoryName(pcd3Config.sPrjFile);
				}
				saveDlgPrj.OverwritePrompt = true;
				// Cancelling the dialog abandons the save without touching the modified flag.
				if(saveDlgPrj.ShowDialog() == DialogResult.OK)
				{
					pcd3Config.sPrjFile = saveDlgPrj.FileName;
				}
				else return;
			}

			// Speichern
			if(!String.IsNullOrEmpty(pcd3Config.sPrjFile))
			{
				var cpFile = new BACNetFile(pcd3Config);
				// Derived files are written only after the project file itself was saved, and the
				// modified flag is cleared at that point.
				if(cpFile.Export(this, pcd3Config.sPrjFile))
				{
					SetPrjModified(false);
					var ede = new EDEFile(pcd3Config);
					ede.Export(this, 2, 2);
					ede.Export(this, 1, -1);
					var txt = new TextFile(pcd3Config);
					txt.Export();
					//Export SymbolFile
					var allServerObjects = pcd3Config.DeviceList.Cast<PCD3Device>().Where(x => x.IsServer()).SelectMany(x=>x.ObjList.Cast<PCD3Object>());
					var allClientObjects = pcd3Config.DeviceList.Cast<PCD3Device>().Where(x=>!x.IsServer()).SelectMany(x=>x.ObjList.Cast<PCD3Object>());

					var symbolFile = new SymbolFile(pcd3Config);
					// The symbol file is written only while some server object with shortcut TR or
					// TR-M has an "HDLog Entry" property whose value is not "---"; otherwise it is
					// deleted.
					bool loggingEnabled = allServerObjects
						.Where(t => t.sShortcut == "TR" || t.sShortcut == "TR-M")
						.SelectMany(obj => obj.PropList.Cast<PCD3Property>().Where(prop => prop.sName.StartsWith("HDLog Entry") && ((string)(prop.oValue)) != "---"), (obj, prop) => obj).Any();

					if(loggingEnabled)
						symbolFile.Export();
					else
						symbolFile.Delete();

					var clientSymbolFile = new ClientSymbolDefinitionFile(pcd3Config);
					// Client symbol data is one tuple per client property flagged
					// clientSymbolCreate: device, object and property, with a null object for
					// device-level properties.
					var clientDevices = pcd3Config.DeviceList.Cast<PCD3Device>().Where(x => !x.IsServer())
						.SelectMany(dev => dev.PropList.Cast<PCD3Property>().Where(prop => prop.clientSymbolCreate), (dev, prop) => new Tuple<PCD3Device, PCD3Object, PCD3Property>(dev, null, prop));

					var dataFromObjects = allClientObjects.SelectMany(obj => obj.PropList.Cast<PCD3Property>()
						.Where(prop => prop.clientSymbolCreate), (obj, prop) => new Tuple<PCD3Device, PCD3Object, PCD3Property>(obj.Device, obj, prop));

					var allData = dataFromObjects.Concat(clientDevices).ToArray();

					string[] messages;
					if(allData.Any())
					{
						clientSymbolFile.Export(allData, out messages);
					}
					else
					{
						clientSymbolFile.Delete(out messages);
					}

					if(messages.Length > 0)
					{
						var diag = new DisplayListOfString("Symbol errors", messages);
						DialogResult dr = diag.ShowDialog(this);
					}
				}
			}

			// Projekt-ReadOnly?
			try
			{
				// Reading the attributes of a missing file throws; the error goes to the status
				// bar and the log, and the title and list are not refreshed.
				FileAttributes attrib = File.GetAttributes(pcd3Config.sPrjFile);
				bPrjReadOnly = (attrib & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
			}
			catch(Exception ex)
			{
				log.Error("SaveProject", ex);
				SetMessage(ex.Message, false, true);
				Program.OutputLog.Add(ex.Message + "\n", Color.Red);
				return;
			}

			UpdateWndText();
			UpdateProps();
		}

		/// <summary>
		/// Create a new project
		/// </summary>
		public void NewProject()
		{
			// Check whether current project should be stored
			bool bRc = true;
			// The current project is closed only after the save prompt allows it, and a new
			// datalink replaces the old one so its settings do not carry over.
			if(bPrjModified)
			{
				PerformSaveProject(true, out bRc);
			}
			if(!bRc) return;

			// Close current project
			CloseProject();
			// Create new datalink
			pcd3Config.pcd3Datalink = new PCD3Datalink();

			// Reset Message
			sCompiler = "";
			SetMessage(sCompiler, false);

			// Create a device
			// This cannot be a simple Service mode project;
			// we need a server device, so assume a BACnet mode project.
			NewDevice(true);
		}

		/// <summary>
		/// Open an existing project
		/// </summary>
		public bool OpenProject(string sFileName)
		{
			// Close the existing project and open the new one
			CloseProject();
			// CloseProject has already run, so a file that cannot be read leaves an empty project;
			// a missing file fails here when its attributes are read.
			try
			{
				FileAttributes attrib = File.GetAttributes(sFileName);
				bPrjReadOnly = (attrib & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
			}
			catch(Exception ex)
			{
				log.Error(string.Format("OpenProject {0}",sFileName), ex);
				SetMessage(ex.Message, false, true);
				Program.OutputLog.Add(ex.Message + "\n", Color.Red);
				return false;
			}
			var cpFile = new BACNetFile(pcd3Config);
			// Import fills pcd3Config; non-fatal problems come back in sError and go to the output
			// log.
			bool bRetVal = cpFile.Import(this, sFileName, true);
			// A failed import returns false.
			if(bRetVal)
			{
				if (cpFile.sError.Count != 0)
				{
					Program.OutputLog.AddLines(cpFile.sError, Color.Red);
				}
				BuildTree();
				// sPrjFile is set only after a successful import, because CloseProject cleared it.
				pcd3Config.sPrjFile = sFileName;
				UpdateProps();
				UpdateWndText();
			}
			else
				return false;

			// Check for server presence
			bool hasServer = pcd3Config.DeviceList.Cast<PCD3Device>().Any(dev => dev.IsServer());
			if(!hasServer)
			{
				// Wait another second
				if(bLoad)
					NewDevice(true);
				else
				{
					w4wFor = Wait4What.NewDev;
					timWait4Load.Enabled = true;
					if(sCompiler != "")
						SetMessage(sCompiler, false);
				}
			}
			else
			{
				// With a server present, the compiler message is posted with navigation; without
				// one it is only displayed, since the new-device dialog comes first.
				if(sCompiler != "")
					SetMessage(sCompiler, true);
			}

			// convert the properties on all objects
			pcd3Config.ConvertAllProperties();

			// update subscribed messages
			_mess.NotifNewOpen(sFileName);

			return true;
		}

		/// <summary>
		/// Close current project
		/// </summary>
		public void CloseProject()
		{
			// Clears the view and the model and forgets the file name; the datalink and the CPU
			// path are left as they are.
			tv_Device.Nodes.Clear();
			lv_Properties.Items.Clear();
			pcd3Config.DeviceList.Clear();
			pcd3Config.sPrjFile = "";
			UpdateWndText();
			sb_ObjCount.Text = "";
			SetMessage("", false);
		}

		#endregion

		/// <summary>
		/// Asks for a new device and adds it to the model and the tree. Once a server exists only
		/// clients can be created; otherwise the dialog starts on server with the choice open, and
		/// bForceServer is passed to the dialog.
		/// </summary>
		private void NewDevice(bool bForceServer)
		{
			frmNewDevice frmDev = new frmNewDevice(pcd3Config);
			frmDev.bForceServer = bForceServer;
			frmDev.sServerPresetPath = pcd3Config.ServerPresetPath;
			frmDev.sProjectPresetPath = pcd3Config.ProjectPresetPath;

			if(pcd3Config.CheckIfServerExist())
			{
				frmDev.rb_Client.Checked = true;
				frmDev.gb_CSMode.Enabled = false;
			}
			else
			{
				frmDev.rb_Server.Checked = true;
				frmDev.gb_CSMode.Enabled = true;
			}

			if(frmDev.ShowDialog(this) == DialogResult.OK)
			{
				PCD3Device pDev = null;

				// Choosing another standard reloads the definitions before the device is built
				// from them; a failed read closes the form.
				if(frmDev.PreviousStandard != frmDev.CurrentStandard)
				{
					String standardBnpPath = SolviNor.BnpUtils.GetBnpFilePathFromStandard(frmDev.CurrentStandard.ToString(), null);
					if(!pcd3Config.ReadConfigXML(standardBnpPath))
					{
						MessageBox.Show(this, String.Format(
							GalraRo.Strings.PcdStrings.NO_CONFIG_READ,
							Path.GetFileName(standardBnpPath)));
						this.Close();
						return;
					}
				}

				if(frmDev.cb_Mask.Items.Count >= 0 && frmDev.cb_Mask.SelectedItem != null)
				{
					string s = frmDev.cb_Mask.SelectedItem.ToString();
					// Same preset naming as for objects: the second character 'P' selects the
					// project folder.
					string f = s[1] == 'P' ? pcd3Config.ProjectPresetPath : pcd3Config.ServerPresetPath;
					s = s.Remove(0, 4);
					pDev = pcd3Config.GetPresetDevice(f, s, int.Parse(frmDev.ud_ID.Text), string.Empty, frmDev.rb_Server.Checked);

					if(pDev != null)
					{
						pDev.sName = frmDev.tb_Name.Text;
					}
				}
				else
				{
					pDev = new PCD3Device();
					if(frmDev.rb_Server.Checked)
					{
						pDev.Init(pcd3Config.DefaultServerDevice, int.Parse(frmDev.ud_ID.Text), string.Empty, true);
						pDev.sName = frmDev.tb_Name.Text;
					}
					else
					{
						// A client with a device name gets ID 0; an unnamed client uses the
						// entered ID.
						int iID = frmDev.DeviceName == String.Empty ? int.Parse(frmDev.ud_ID.Text) : 0;
						pDev.Init(pcd3Config.DefaultClientDevice, iID, frmDev.DeviceName, false);
						pDev.sName = frmDev.tb_Name.Text;
					}
				}

				// Check, whether user selection of character set has to be updated
				if(pDev != null && frmDev.cb_CharSet.SelectedItem != null)
				{
					var cstype = frmDev.cb_CharSet.SelectedItem as PCD3Config.ChoiceValueType;
					if(cstype!=null) pDev.CharacterSet = cstype.sWriteVal;
				}
				if (pDev != null && frmDev.cb_Standard.SelectedItem != null)
				{
					var cstype = frmDev.cb_Standard.SelectedItem as PCD3Config.ChoiceValueType;
					if (cstype != null) pDev.Standard = cstype.sWriteVal;
				}
				bool insert = true;
				// A preset device loaded with errors is inserted only if the user answers Yes.
				if(pDev != null && pDev.bError)
				{
					insert = (MessageBox.Show(
						this,
						String.Format(GalraRo.Strings.
						              PcdStrings.ERR_MAIN_DEVPRESET, pDev.sMessage),
						GalraRo.Strings.PcdStrings.ERROR_HEAD,
						MessageBoxButtons.YesNo, MessageBoxIcon.Error) ==
					          DialogResult.Yes);
				}
				if(insert)
				{
					pcd3Config.AddDevice(pDev);
					var tNode = AddDeviceNode(pDev);
					tv_Device.Sort();
					if(tNode != null)
					{
						tv_Device.SelectedNode = tNode;
						tNode.EnsureVisible();
					}
					SetPrjModified(true);
				}
			}
		}

		/// <summary>
		/// Common save gate. ask shows Yes/No/Cancel, and without asking it behaves like Yes. bRet
		/// true means the caller may go on, either after a save or after No, which discards the
		/// edits by clearing the modified flag. Cancel, or a save that leaves the project modified
		/// (dialog cancelled or export failed), gives false.
		/// </summary>
		internal void PerformSaveProject(bool ask, out bool bRet)
		{
			bRet = true;
			DialogResult rslt;
			if(ask)
			{
				rslt = MessageBox.Show(this, GalraRo.Strings.PcdStrings.SAVE_PROJ,
				                       GalraRo.Strings.PcdStrings.SAVE_PROJ_HEAD,
				                       MessageBoxButtons.YesNoCancel,
				                       MessageBoxIcon.Question);
			}
			else
				rslt = DialogResult.Yes;
			switch(rslt)
			{
				case DialogResult.Yes:
					// A read-only file is saved through the Save As dialog.
					SaveProject(bPrjReadOnly);
					if(bPrjModified)
						bRet = false;
					break;
				case DialogResult.No:
					break;
				case DialogResult.Cancel:
					bRet = false;
					break;
			}

			// Sonderfall: Read-Only
			if(bRet)
				SetPrjModified(false);
		}

		#region Help

		/// <summary>
		/// A null keyword opens the table of contents, any other keyword the keyword index; a
		/// hidden form created once serves as the help owner.
		/// </summary>
		public void ShowHelp(string keyword)
		{
			HelpNavigator navigator = HelpNavigator.TableOfContents;
			if(keyword != null)
				navigator = HelpNavigator.KeywordIndex;

			if(helpHiddenForm == null)
				helpHiddenForm = new Form();

			Help.ShowHelp(helpHiddenForm, pcd3Config.HelpFile, navigator, keyword);
		}

		#endregion

		#region Jump2

		/// <summary>
		/// Selects the object of dev with the given shortcut and instance number, stopping at the
		/// first match.
		/// </summary>
		public void Jump2Object(PCD3Device dev, string shortcut, int nID)
		{
			if(dev == null) return;
			log.DebugFormat("Jump2Object: {0}.{1}.{2} {3} {4}", dev.sName, dev.sShortcut, dev.nID, shortcut, nID);
			foreach(PCD3Object obj in dev.ObjList)
			{
				if(obj.sShortcut != shortcut || obj.nID != nID) continue;
				Jump2TreeTag(obj);
				return;
			}
		}
		/// <summary>
		/// The name is compared after trimming the argument.
		/// </summary>
		public void Jump2Object(PCD3Device dev, string name)
		{
			if(dev == null || name == null) return;
			log.DebugFormat("Jump2Object: {0}.{1}.{2} {3}", dev.sName, dev.sShortcut, dev.nID, name);
			foreach(PCD3Object obj in dev.ObjList)
			{
				if(obj.sName != name.Trim()) continue;
				Jump2TreeTag(obj);
				return;
			}
		}

		/// <summary>
		/// Selects the node first, so that AfterSelect lists its properties, then selects the
		/// property with the given definition; when none matches, the list selection is left alone.
		/// </summary>
		public void Jump2Property(object obj, string sDefinition)
		{
			log.DebugFormat("Jump2Property: {0}", sDefinition);
			PCD3Property p = null;
			if(obj is PCD3Object) p = (obj as PCD3Object).GetProperty(sDefinition);
			else if(obj is PCD3Device) p = (obj as PCD3Device).GetProperty(sDefinition);

			Jump2TreeTag(obj); Jump2Property(p);
		}

		/// <summary>
		/// Matches by reference, so a property without a row, being hidden or in a hidden group, is
		/// not selected.
		/// </summary>
		public void Jump2Property(PCD3Property prop)
		{
			if(prop == null) return;
			log.DebugFormat("Jump2Property: {0}", prop.sName);

			foreach(ListViewItem item in this.lv_Properties.Items)
			{
				if(item.Tag != prop) continue;

				lv_Properties.SelectedItems.Clear();
				item.Selected = true;
				this.lv_Properties.Focus();
				item.Focused = true;

				break;
			}
		}

		#endregion

		#region Mess

		private void SetMessage(string mess, bool bNav)
		{
			SetMessage(mess, bNav, false);
		}

		/// <summary>
		/// Shows a message in the info panel. A message starting with "Error" or "Warning" is split
		/// at colons and checked against the open project. Its header token is then classed as
		/// datalink, file header, device or object, and a readable text is built from it. With
		/// bNav, the tree and list then jump to the element, or the datalink dialog opens.
		/// </summary>
		internal void SetMessage(string mess, bool bNav, bool byErrMess)
		{
			log.DebugFormat("SetMessage: \"{0}\" {1} {2}", mess, bNav, byErrMess);
			if(mess.StartsWith("Error") || mess.StartsWith("Warning"))
			{
				// we don't post error messages while starting
				if(!bLoad)
					return;

				object tag = null;
				string sProp = null;
				MessType eType = MessType.Text;
				// Split into tokens at the colons
				// before doing the split, trim the input
				// We can have spaces at the beginning or end of Key or Value
				string mTrim = mess.Trim();
				// Example: "Error:,a.bnt,[L5,0]:HDR:PROP:detail" splits into "Error",
				// ",a.bnt,[L5,0]", "HDR", "PROP" and "detail", and token 2 is the header.
				string[] trimMsg = mTrim.Split(new Char[] {':'});

				// If the project name does not match, this will be -1
				// If the project does match, this will be the index to the start
				// of the error part of the string.
				int idxTrim = SetMessage_GetIdx(trimMsg, byErrMess);
				// Correct project, opened and ready to go!
				if(idxTrim >= 0 && trimMsg.Length > idxTrim)
				{
					// Put "Error" or "Warning" at the beginning of the string
					string s = trimMsg[0] + ": ";
					// A header starting with data_link, fd or bbmd refers to datalink settings and
					// "header" to the file header; anything else is looked up as a device or
					// object.
					string[] sHdr = BACNetFile.ParseHeader(trimMsg[idxTrim].Trim());
					if(sHdr != null && sHdr.Length > 0)
					{
						log.DebugFormat("sHdr: {0}", string.Join(" ", sHdr));
						bool bIdentify = true;
						switch(sHdr[0])
						{
							case "data_link":
							case "fd":
							case "bbmd":
								eType = MessType.Datalink; bIdentify = false; break;
							case "header":
								bIdentify = false; break;
						}
						if(bIdentify)
						{
							// Identify the BACNet device or object
							tag = this.GetHeaderObject(trimMsg[idxTrim].Trim());
							if(tag is PCD3Device)
							{
								s = s + GalraRo.Strings.PcdStrings.COMP_MESS_DEVICE +
									trimMsg[idxTrim].Trim();
							}
							else if(tag is PCD3Object)
							{
								s = s + GalraRo.Strings.PcdStrings.COMP_MESS_OBJECT +
									trimMsg[idxTrim].Trim();
							}
							else
							{
								s = s + GalraRo.Strings.PcdStrings.COMP_MESS_UNKNOWNREF + trimMsg[idxTrim]
									.Trim();
							}
							eType = MessType.Object;
						}

						// add Property?
						if(trimMsg.Length > idxTrim + 1)
						{
							switch(eType)
							{
								case MessType.Text:
									s = mess; break;
								case MessType.Datalink:
									s = s + GalraRo.Strings.PcdStrings.COMP_MESS_DATALINK + trimMsg[idxTrim].Trim() +
										": ";
									// Example: header HDR followed by the tokens "x" and "y" gives
									// "Error: " plus the datalink label plus "HDR: x:y", after the
									// trailing colon is trimmed.
									for(int i = idxTrim + 1; i < trimMsg.Length; ++i) s = s + trimMsg[i] + ":";
									s = s.TrimEnd(new Char[] {':'});
									break;
								case MessType.Object:
									// A single token after the header is appended after " - ".
									// With more tokens, one without a comma is the property name,
									// and the remaining tokens follow it joined by colons.
									if(trimMsg.Length == idxTrim + 2)
									{
										s = s + " - " + trimMsg[idxTrim + 1];
									}
									else if(trimMsg.Length >
									        idxTrim + 2) // sufficient elements after trimMsg[idxTrim + 1]
									{
										if(trimMsg[idxTrim + 1].IndexOf(",") > -1)
										{
											s = s + " - " + trimMsg[idxTrim + 1].Replace("'", "").Trim();
										}
										else
										{
											// Example: tokens "'Value'" and "too big" after the
											// header give sProp "Value" and a text ending in
											// "Value - too big".
											sProp = trimMsg[idxTrim + 1].Trim().Trim(new Char[] {'\''});
											s = s + GalraRo.Strings.
											         PcdStrings.COMP_MESS_PROPERTY + sProp +
											    " - ";
										}
										// Put the rest of the string on the output line, because it is useful
										// information
										for(int i = idxTrim + 2; i < trimMsg.Length; ++i) 
											s = s + trimMsg[i] + ":";

	                                    // Get rid of the the trailing colon, if present
										s = s.TrimEnd(new Char[] {':'});
									}
									break;
							} // end switch
							// modify message box...
							sb_Info.Text = s;
							sb_Info.ToolTipText = s;
						}
					}
					else
					{
						sb_Info.Text = mess;
						sb_Info.ToolTipText = mess;
					}
				}
				else
				{
					sb_Info.Text = mess;
					sb_Info.ToolTipText = mess;
				}

				// Navigation happens only when no form owned by this one is open.
				if(bNav && eType == MessType.Object && OwnedForms.Length == 0)
				{
					if(eType == MessType.Object) if(tag != null)
					{
						if(!string.IsNullOrEmpty(sProp))
							Jump2Property(tag, sProp);
						else
						{
							Jump2TreeTag(tag);
						}
					}
				}
				else if(bNav && eType == MessType.Datalink && OwnedForms.Length == 0)
				{
					// Hack: Some error messages don't pertain to the server device (fd_header),
					// so don't take the datalink dialog in Simple mode.
					if(!pcd3Config.SimpleMode)
					{
						// Before Load has finished, the datalink dialog is deferred to the timer.
						if(bLoad)
						{
							mi_Datalink_Click(this, new EventArgs());
						}
						else
						{
							w4wFor = Wait4What.DataLink;
							timWait4Load.Enabled = true;
						}
					}
				}
			} // if Error, Warning 
			else
			{
				sb_Info.Text = mess;
				sb_Info.ToolTipText = mess;
			}
		}

		/// <summary>
		/// Takes "kind:header:property", where token 1 names the device or object and token 2 the
		/// property definition to select.
		/// </summary>
		internal void SetXrefMessage(String symbolInfo)
		{
			log.DebugFormat("SetXrefMessage: \"{0}\"", symbolInfo);
			String [] sCmd = symbolInfo.Trim().Split(new Char[] {':'});
			object obj = this.GetHeaderObject(sCmd[1]);
			this.Jump2Property(obj, sCmd[2].Trim());
		}		

		#endregion

		/// <summary>
		/// It waits for bLoad, then performs the pending action once and closes the timer.
		/// </summary>
		private void timWait4Load_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if(bLoad && !bDone)
			{
				bDone = true;
				timWait4Load.Enabled = false;
				timWait4Load.Close();
				switch(w4wFor)
				{
					case Wait4What.DataLink:
						mi_Datalink_Click(this, new EventArgs()); break;
					case Wait4What.NewDev:
						NewDevice(true); break;
				}
			}
		}

		/// <summary>
		/// GetHeaderObject
		/// </summary>
		/// <returns> PCD3Device or PCD3Object </returns>
		private object GetHeaderObject(string sCmd)
		{
			var sHdr = BACNetFile.ParseHeader(sCmd);
			// Check for central device
			if(sHdr != null && sHdr.GetLength(0) == 2 && sHdr[0] == pcd3Config.DefaultServerDevice.sShortcut)
			{
				// A two-part header whose first part is the server device shortcut names the
				// server itself.
				return pcd3Config.GetServerDevice();
			}
				// local Objects
			if(sHdr!=null && sHdr.GetLength(0) == 2)
			{
				var pDev = pcd3Config.GetServerDevice();
				if(pDev == null) return null;
				foreach(PCD3Object oObj in pDev.ObjList)
				{
					// Other two-part headers are server objects, matched by shortcut and by
					// instance number compared as text.
					if(oObj.sShortcut == sHdr[0].Trim() && oObj.nID.ToString() == sHdr[1].Trim())
						return oObj;
				}
			}
				// remote Objects
			else if(sHdr!=null && sHdr.GetLength(0) == 3)
			{
				PCD3Device pDev = null;
				foreach(PCD3Device dev in pcd3Config.DeviceList)
				{
					// Three parts are device ID, type and instance, and the last device with that
					// ID wins. Example: "12", "AI", "3" finds device 12 and its object with
					// shortcut "AI_" plus sClientObjShortcut and ID 3.
					if(dev.nID.ToString() == sHdr[0].Trim()) pDev = dev;
				}
				
				if(pDev == null) return null;
				// A type equal to the default client device shortcut refers to the remote device
				// itself.
				if(sHdr[1] == pcd3Config.DefaultClientDevice.sShortcut)
				{
					return pDev;
				}
				else
				{
					foreach(PCD3Object oObj in pDev.ObjList)
					{
						string iD = sHdr[1].Trim() + "_" + pcd3Config.sClientObjShortcut;
						if(oObj.sShortcut == iD && oObj.nID.ToString() == sHdr[2].Trim())
							return oObj;
					}
				}
			}
			return null;
		}
		
		#region Event

		/// <summary>
		/// A double-click on the info panel while it shows an error or warning posts the compiler
		/// message again with navigation.
		/// </summary>
		private void stBar_DoubleClick(object sender, System.EventArgs e)
		{
			if(bsb_Info_Clicked)
			{
				if(sb_Info.Text.StartsWith("Error") || sb_Info.Text.StartsWith("Warning"))
					SetMessage(sCompiler, true);
			}
			bsb_Info_Clicked = false;
		}

		private void stBar_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
			bsb_Info_Clicked = (e.StatusBarPanel == sb_Info);
		}

		private void stBar_Click(object sender, System.EventArgs e)
		{
			bsb_Info_Clicked = false;
		}
		
		private void tv_Device_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only right presses record a node, which is null when no node is under the cursor;
			// left presses clear it, so context commands act on the right-clicked node.
			leftSelectedNode = e.Button == MouseButtons.Right ? tv_Device.HitTest(e.Location).Node : null;
		}

		/// <summary>
		/// Both context items are enabled again on every press. Right-clicking a Description row
		/// that cannot be edited disables Properties and Delete: the client-device row when
		/// description editing is off, and any client object's "(Description)" row.
		/// </summary>
		private void lv_Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mc_Right_Prop.Enabled = true;
			cm_Right_Del.Enabled = true;
			if(e.Button == MouseButtons.Right)
			{
				if(lv_Properties.SelectedItems.Count == 0) return;
				var p = lv_Properties.SelectedItems[0].Tag as PCD3Property;
				if(p == null) //Description
				{
					ListViewItem item = lv_Properties.SelectedItems[0];
					var dev = item.Tag as PCD3Device;
					//Client Device allowEditClientDescription is not enabled
					if(!pcd3Config.allowEditClientDescription && dev != null && !dev.IsServer() && item.Text == "Description")
					{
						//Only for client device
						mc_Right_Prop.Enabled = false;
						cm_Right_Del.Enabled = false;
					}
					var obj = item.Tag as PCD3Object;
					if(obj != null && !obj.Device.IsServer() && item.Text == "(Description)")
					{
						//Only for client device
						mc_Right_Prop.Enabled = false;
						cm_Right_Del.Enabled = false;
					}
				}
			}
		}
		
		#endregion

		#region public service
		/// <summary>
		/// Formats the text like String.Format and appends it to the output log; does nothing when
		/// no log exists.
		/// </summary>
		public void PrintToLog(String fmt, params object[] args)
		{
			if(Program.OutputLog == null) return;
			String str = String.Format(fmt, args);
			Program.OutputLog.Add(str);
		}
		#endregion

		private void mi_View_Popup(object sender, EventArgs e)
		{
			// Syncs the menu check with the log window's visibility each time the View menu opens.
			mi_LogFile.Checked = Program.OutputLog.Visible;
		}

		/// <summary>
		/// Names the kind of element a compiler message refers to; Object covers devices too, and
		/// Text is used for file-header messages.
		/// </summary>
		private enum MessType
		{
			Object,
			Datalink,
			Text
		}

    }
}
