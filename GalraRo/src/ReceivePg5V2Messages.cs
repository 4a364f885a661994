/*
 * A hidden form exchanges string-named window messages with other processes and hands the work to
 * the main form through its synchronization context. The static constructor registers the messages
 * this side sends, so the static SendCommandLine works before any instance exists. The instance
 * constructor registers the messages WndProc matches. Queries that need an answer (save, changed
 * files, file edited) use Send, so the result is ready before WndProc returns. Notifications
 * (command line, error, xref) use Post and return at once. Strings travel as atom or molecule ids
 * in WParam or LParam, are read into one shared buffer, and Main must be set before any of them
 * arrive.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using SBacProlib;

namespace GalraRo
{
	/// <summary>
	/// Windows form (hidden) receiving & responding to PG5 V2 messages.
	/// </summary>
	public sealed partial class ReceivePg5V2Messages : Form
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		internal frmPCD3Main Main { get; set; }

		private readonly uint saiaSaveIfModified;
		private readonly uint saiaAnyChangedFiles;
		private readonly uint saiaIsFileEdited;
		private readonly uint saiaGetWindowHandle;
		private readonly uint saiaErrorMsg;
		private readonly uint saiaXrefMsg;

		private readonly uint tosaiaAckMsg;

		static readonly uint tosaiaNotifyNewOpen;
		static readonly uint toAppCommandLine;

		internal static uint ShutdownMessage { get; private set; }
		internal static string WindowName { get; private set; }

		/// <summary>
		/// Every handler reads into this one buffer, so each read overwrites the last. Handlers
		/// copy it to a string before a second read or a deferred call.
		/// </summary>
		private StringBuilder sb = new StringBuilder(1024);

		static ReceivePg5V2Messages()
		{
            tosaiaNotifyNewOpen = RegisterMessage("Saia52.NotifyNewOpen");
            toAppCommandLine = RegisterMessage("Saia52.CommandLine");

            WindowName = "Saia52:PCD3ConfigMessages";
            ShutdownMessage = RegisterMessage("Saia52.Shutdown");
        }

        /// <summary>
        /// Constructor - registering messages to react upon.
        /// </summary>
        public ReceivePg5V2Messages()
		{
			InitializeComponent();
			Text = WindowName;

			saiaSaveIfModified = RegisterMessage("Saia52.SaveIfModified");
			saiaIsFileEdited = RegisterMessage("Saia52.IsFileEdited");
			saiaAnyChangedFiles = RegisterMessage("Saia52.AnyChangedFiles");
			saiaGetWindowHandle = RegisterMessage("Saia52.GetWindowHandle");
			saiaErrorMsg = RegisterMessage("Saia52.ErrorMsg");
			saiaXrefMsg = RegisterMessage("Saia52.XrefMsg");

			tosaiaAckMsg = RegisterMessage("Saia52.MsgAck");
		}

		/// <summary>
		/// Send a atomized window title of a newly opened project.
		/// </summary>
		internal void NotifNewOpen(string file)
		{
            IntPtr hWnd = ApiUser32.FindWindow("Saia52:SpmWClass", null);
            ushort atomFile = ApiKernel32.GlobalAddAtom(file);

            // The file name crosses processes as a global atom id in wParam, and SendMessage waits
            // until the target window has handled it.
            ApiUser32.SendMessage(hWnd, tosaiaNotifyNewOpen, new UIntPtr(atomFile), UIntPtr.Zero);
		}

		/// <summary>
		/// Allows a newly launched process to send command line arguments
		/// </summary>
		internal static void SendCommandLine(IntPtr hWnd, string toSend)
		{
			ushort atomFile = Pg5Api.PgGlobalAddMolecule(toSend);
            // The receiving side reads the molecule from WParam and then deletes it (see the
            // toAppCommandLine branch). PostMessage does not wait for that to happen.
            ApiUser32.PostMessage(hWnd, toAppCommandLine, new UIntPtr(atomFile), UIntPtr.Zero);
		}

		/// <summary>
		/// Overriden window procedure.
		/// </summary>
		/// <param name="m">Received message</param>
		protected override void WndProc(ref Message m)
		{
			// The reply is the main form's handle, not this hidden form's handle.
			if (m.Msg == saiaGetWindowHandle)
				m.Result = Main.Handle;
			else if (m.Msg == saiaSaveIfModified)
			{
				log.Debug("Receive Saia52.SaveIfModified");
				bool ask = false;
				// Only an LParam of exactly 1 asks the user; zero and any other value mean no
				// prompt.
				if (m.LParam != IntPtr.Zero)
					ask = m.LParam.ToInt32() == 1;
				bool result = false;
				// Send blocks until the main context has set result, so the acknowledgement posted
				// to the caller's WParam window carries 1 or 0 in lParam.
				Main.m_context.Send(dummy => Main.PerformSaveProject(ask, out result), null);
                ApiUser32.PostMessage(m.WParam, tosaiaAckMsg, UIntPtr.Zero, (UIntPtr)(result ? 1u : 0u));
			}
			else if (m.Msg == saiaAnyChangedFiles)
			{
                log.Debug("Receive Saia52.AnyChangedFiles");
                var res = 0;
                Main.m_context.Send(dummy => Main.AnyChangedFiles(out res), null);
                m.Result = (IntPtr)res;
			}
			else if (m.Msg == saiaIsFileEdited)
			{
				int res = 0;
				if (m.LParam != IntPtr.Zero)
				{
					// LParam is a global atom id, and its name is read into sb, up to 255
					// characters. This branch does not delete the atom.
					ApiKernel32.GlobalGetAtomName((ushort)(int)m.LParam, sb, 255);
					log.DebugFormat("Receive Saia52.IsFileEdited {0}", sb);
					// sb is read on the main context, but Send blocks here, so no other handler
					// can overwrite it in between.
					Main.m_context.Send(dummy => Main.IsFileEdited(sb.ToString(), out res), null);
				}
				m.Result = (IntPtr)res;
			}
			else if (m.Msg == toAppCommandLine)
			{
				if (m.WParam != IntPtr.Zero)
				{
					Pg5Api.PgGlobalGetMoleculeName((ushort)(int)m.WParam, sb, 1024);
					Pg5Api.PgGlobalDeleteMolecule((ushort)(int)m.WParam);
					log.DebugFormat("Receive Saia52.CommandLine {0}", sb);
					//We need to allow the call to complate its execution or LaunchCommandLine will go wrong!!
					string cmdLine = sb.ToString();
					// cmdLine is a copy because Post returns at once and the next message may
					// overwrite sb before the callback runs.
					Main.m_context.Post(
						dummy => Main.CommandLine_ReceivedMessage(cmdLine), null);
					m.Result = (IntPtr)12336; // whatever return value...
				}
			}
			else if (m.Msg == saiaErrorMsg)
			{
				if (m.WParam != IntPtr.Zero && m.LParam != IntPtr.Zero)
				{
					// issuer of message
					ApiKernel32.GlobalGetAtomName((ushort)(int)m.WParam, sb, 255);
					// The sender's name is copied out before the second atom read reuses sb, and
					// it is used only for logging.
					string from = sb.ToString();
					string errMsg;

					// data of message
					ApiKernel32.GlobalGetAtomName((ushort)(int)m.LParam, sb, 255);
					errMsg = sb.ToString();

					log.DebugFormat("Receive Saia52.ErrorMsg {0} {1}", from, errMsg);

					Main.m_context.Post(
						dummy => Main.SetMessage(errMsg, true, true), null);
                    // Both atoms are deleted only after their text has been copied out. That
                    // happens only when both ids are nonzero; otherwise the message is ignored.
                    ApiKernel32.GlobalDeleteAtom((ushort)(int)m.WParam);
                    ApiKernel32.GlobalDeleteAtom((ushort)(int)m.LParam);
				}
			}
			else if (m.Msg == saiaXrefMsg)
			{
				if (m.WParam != IntPtr.Zero && m.LParam != IntPtr.Zero)
				{
					// issuer of message
					ApiKernel32.GlobalGetAtomName((ushort)(int)m.WParam, sb, 255);
					string from = sb.ToString();
					string symbolInfo;

					// data of message
					ApiKernel32.GlobalGetAtomName((ushort)(int)m.LParam, sb, 255);
					symbolInfo = sb.ToString();

					log.DebugFormat("Receive Saia52.XrefMsg {0} {1}", from, symbolInfo);

					Main.m_context.Post(
						dummy => Main.SetXrefMessage(symbolInfo), null);
                    ApiKernel32.GlobalDeleteAtom((ushort)(int)m.WParam);
                    ApiKernel32.GlobalDeleteAtom((ushort)(int)m.LParam);
                }
			}
			else
				base.WndProc(ref m);
		}

		/// <summary>
		/// Register window message we want to get.
		/// </summary>
		private static uint RegisterMessage(string mess)
		{
			// The same string gives the same id in every process, so sender and receiver agree on
			// the message number. A zero id means registration failed.
			var messID = ApiUser32.RegisterWindowMessage(mess);
			log.DebugFormat("RegisterMessage {0} = {1}", mess, messID);
			return messID;
		}
	}
}
