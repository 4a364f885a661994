/*
 * Runs queued commands one after another on a BackgroundWorker thread and forwards their messages
 * to subscribers, on the form's thread when ParentForm is set. Callers queue commands with AddCmd
 * and then call Execute, which runs the PreWork hook and starts WorkerOnDoWork with the command
 * list. Subclasses handle completion in OnRunWorkerCompleted and can query the queue with
 * ContainsCmd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Worker
{
    internal abstract class AbstractCmdsWorker : BackgroundWorker, IInform
    {
        private readonly List<AbstractCmd> _cmds = new List<AbstractCmd>();

        internal AbstractCmdsWorker()
        {
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;

            DoWork += WorkerOnDoWork;
            RunWorkerCompleted += OnRunWorkerCompleted;
        }

        protected abstract void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e);

        public event EventHandler<AbstractInformEventArgs> Inform;

        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            var handler = Inform;
            if (handler == null) return;

            // Invoke blocks the worker until the handler has run on the form's thread, so messages
            // arrive in the order they were raised.
            if (ParentForm != null && ParentForm.InvokeRequired)
            {
                ParentForm.Invoke((Action)(() => handler(this, e)));
            }
            else
            {
                handler(this, e);
            }
        }

        internal Form ParentForm { get; set; }

        internal void AddCmd(AbstractCmd cmd)
        {
            _cmds.Add(cmd);
        }

        internal void Execute()
        {
            PreWork();
            RunWorkerAsync(_cmds);
        }

        protected virtual void PreWork() { }

        private void WorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            // A null or wrong-type argument leaves the result true with no command run.
            e.Result = true;

            List<AbstractCmd> cmds = e.Argument as List<AbstractCmd>;
            if (cmds == null)
                return;

            int step = 1;
            foreach (var cmd in cmds)
            {
                cmd.Inform += (sd, ev) => OnInform(ev);
                bool success = cmd.Do();

                // Progress is the share of commands finished, e.g. 33, 66 and 100 for three
                // commands. Cancellation and failure are checked only after a command completes,
                // and both reset progress to 0 and skip the remaining commands.
                int percent = (100 * step++) / cmds.Count;
                ReportProgress(percent);

                if (CancellationPending)
                {
                    e.Cancel = true;
                    ReportProgress(0);
                    return;
                }

                if (success == false)
                {
                    e.Result = false;
                    ReportProgress(0);
                    return;
                }
            }
        }

        protected bool ContainsCmd<T>() where T : AbstractCmd
        {
            return _cmds.OfType<T>().Any();
        }
    }
}
