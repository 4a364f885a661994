/*
 * Sets up the device folder, settings, device data and types in the constructor, in that order,
 * then waits for Start. RunSteps builds one BacnetParams that all queued commands share and runs
 * them on a CmdsWorker. When that worker completes, RunAlarming starts a second worker for the
 * alarming update. Both workers report through OnInform, which prints messages into the text box
 * and the console and answers questions with a modal message box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.DataAccess;
using ElveRo.PG5.DDC_Add_On.DataAccess.Finder;
using ElveRo.PG5.DDC_Add_On.Worker;
using ElveRo.PG5.LanguageManagement;

namespace ElveRo.PG5.DDC_Add_On.Forms
{
    /// <summary>
    /// Main window of the add-on. It loads the device data; Start runs the steps enabled in the
    /// settings (UpdateBacnet, UpdateDms, BacnetSave, BacnetLink, CompileBacnet), then the
    /// alarming update, and shows every message, the progress and the questions of the commands.
    /// </summary>
    internal class Form1 : Form
    {
        /// <summary>
        /// Looked up next to the running executable, not in the device folder.
        /// </summary>
        internal const string LanguageFile = "ElveRoPG5DDCAddOn.lng";
        /// <summary>
        /// Passed to the alarming update as its AlarmingFile, inside the device folder.
        /// </summary>
        internal const string DdcAlarmingFile = "DDC_Alarming.csv";

        private readonly LanguageManager _langMgr;
        private readonly DataManager _dataManager = new DataManager();
        private readonly RichTextBox _messages = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, Font = new Font(FontFamily.GenericMonospace, 9) };
        private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Bottom };
        private readonly CheckBox _deleteClients = new CheckBox { Text = "Delete client objects", AutoSize = true };
        /// <summary>
        /// Overwrite properties and Use blacklist start checked, the other two unchecked; their
        /// states are read again on each Start.
        /// </summary>
        private readonly CheckBox _overwriteProperties = new CheckBox { Text = "Overwrite properties", AutoSize = true, Checked = true };
        private readonly CheckBox _updateScaling = new CheckBox { Text = "Update scaling", AutoSize = true };
        private readonly CheckBox _useBlackList = new CheckBox { Text = "Use blacklist", AutoSize = true, Checked = true };
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        /// <summary>
        /// The end of a build the project manager started, 0 built, 2 cancelled, else failed.
        /// </summary>
        internal event EventHandler<SuccessEventArgs> BuildEnded;

        internal Form1(string devicePath)
        {
            Name = "Form1";
            Text = "DDC Add-on: " + devicePath;
            Size = new Size(800, 600);

            _langMgr = new LanguageManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LanguageFile));
            // The localisation attributes share one static LangMgr, so their texts come from this
            // language file in every form opened later.
            LocCategoryAttribute.LangMgr = _langMgr;
            LocDisplayNameAttribute.LangMgr = _langMgr;
            LocDescriptionAttribute.LangMgr = _langMgr;

            // DeviceFile combines this path with the DeviceProps of the loaded settings, so both
            // this line and the next have to run before the device data is loaded.
            DeviceInfo.Instance.Path = devicePath;
            SerializedSettings.Instance.LoadProperties();
            _dataManager.LoadDeviceData(CmdsWorker.DeviceFile);
            try
            {
                // Only a missing file is caught; any other exception from loading the types leaves
                // the constructor.
                _dataManager.LoadTypes();
            }
            catch (FileNotFoundException e)
            {
                // The standard of the types is read from the DDC file; without it the BACnet
                // update reports the missing file.
                OnInform(this, new InformEventArgs(new ClassifiedMessageText("@NoSuchFile", new object[] { e.FileName }, ClassifiedMessageText.Level.Error)));
            }

            AddButton("Start", (s, e) => RunSteps());
            AddButton("Options...", (s, e) => new OptionsForm().ShowDialog(this));
            // Enabled only when the types loaded; the state is not checked again later.
            AddButton("Blacklist...", (s, e) => new BlacklistForm(_dataManager).ShowDialog(this)).Enabled = _dataManager.TypesLoaded;
            _buttons.Controls.AddRange(new Control[] { _deleteClients, _overwriteProperties, _updateScaling, _useBlackList });
            Controls.Add(_messages);
            Controls.Add(_progress);
            Controls.Add(_buttons);

            // The event is static, so the handler is removed on close; otherwise the closed form
            // would stay referenced and keep being called.
            Pg5Messaging.BuildEnded += OnBuildEnded;
            FormClosed += (s, e) => Pg5Messaging.BuildEnded -= OnBuildEnded;
        }

        private Button AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            _buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Runs the enabled steps on a worker; the alarming update follows when they end.
        /// </summary>
        internal void RunSteps()
        {
            // The option checkboxes sit in the same panel, so they are locked together with the
            // buttons; only the alarming worker's completion unlocks them.
            _buttons.Enabled = false;
            var props = SerializedSettings.Instance.BacnetProps;
            string device = DeviceInfo.Instance.Path;
            string bntFile = Path.Combine(device, props.BntFile);

            // One instance goes to every command, and a command can change it, as CmdsWorker reads
            // ReassignIds back afterwards. UpdateExisting is decided once here from whether the
            // BNT file already exists, and the DMS output name is the device name from
            // FunctionPool plus the configured ending.
            var param = new BacnetParams
            {
                BacnetBntFile = bntFile,
                BacnetDdcFile = Path.Combine(device, props.DdcBntFile),
                DmsInFile = Path.Combine(device, props.DmsInFile),
                DmsOutFile = Path.Combine(device, FunctionPool.GetDeviceName(device) + props.DmsOutFileEnding),
                Types = _dataManager.Types,
                RelationTable = _dataManager.RelationTable,
                UpdateExisting = File.Exists(bntFile),
                ReassignIds = _dataManager.ReassignIds,
                DeleteClients = _deleteClients.Checked,
                OverwriteProperties = _overwriteProperties.Checked,
                UpdateScaling = _updateScaling.Checked,
                UseBlackList = _useBlackList.Checked
            };

            var worker = CreateWorker(param);
            // Queued in this order, each only when its setting is on.
            if (props.UpdateBnt) worker.AddCmd(new UpdateBacnetCmd(param));
            if (props.GenerateDms) worker.AddCmd(new UpdateDmsCmd(param));
            if (props.SaveBnt) worker.AddCmd(new BacnetSaveCmd(param));
            if (props.LinkBnt) worker.AddCmd(new BacnetLinkCmd(param));
            if (props.BuildChanges) worker.AddCmd(new CompileBacnetCmd());
            // The success flag is not looked at: the alarming update follows whether or not the
            // steps succeeded.
            worker.Completed += (s, success) => RunAlarming();
            worker.Execute();
        }

        private void RunAlarming()
        {
            string device = DeviceInfo.Instance.Path;
            // The SWEB file is looked up by Web5CsvFinder, given the device folder and the default
            // file under its WEB subfolder.
            var param = new AlarmingParams
            {
                AlarmingFile = Path.Combine(device, DdcAlarmingFile),
                SWebPath = Web5CsvFinder.Find(device, Path.Combine(device, "WEB", UpdateAlarmingCmd.DefaultSWebFile))
            };

            // No BacnetParams here; CmdsWorker reads its params only when an UpdateBacnetCmd is
            // queued, which this worker never has.
            var worker = CreateWorker(null);
            worker.AddCmd(new UpdateAlarmingCmd(param));
            // The only place that enables the panel again after Start.
            worker.Completed += (s, success) => _buttons.Enabled = true;
            worker.Execute();
        }

        private CmdsWorker CreateWorker(BacnetParams param)
        {
            var worker = new CmdsWorker(this, _dataManager, param);
            worker.Inform += OnInform;
            // The progress of both workers drives the same bar.
            worker.ProgressChanged += (s, e) => _progress.Value = e.ProgressPercentage;
            return worker;
        }

        /// <summary>
        /// Shows a message (also on the console) or asks a question of a command.
        /// </summary>
        private void OnInform(object sender, AbstractInformEventArgs e)
        {
            // Argument types other than the three handled below are ignored.
            var inform = e as InformEventArgs;
            if (inform != null)
            {
                string text = inform.Message.GetMessage(_langMgr);
                Console.WriteLine(text);
                // The caret moves to the end first, so the color applies to the appended text
                // only.
                _messages.SelectionStart = _messages.TextLength;
                _messages.SelectionColor = inform.Message.GetMsgColor();
                _messages.AppendText(text + Environment.NewLine);
                return;
            }

            var yesNo = e as VerificationYesNoEventArgs;
            if (yesNo != null)
            {
                // The answer is written back into the arguments, where the command that raised the
                // question reads it.
                yesNo.Result = Ask(yesNo.Headline, yesNo.Question, MessageBoxButtons.YesNo, yesNo.Icon);
                return;
            }

            var yesNoCancel = e as VerificationYesNoCancelEventArgs;
            if (yesNoCancel != null)
            {
                yesNoCancel.Result = Ask(yesNoCancel.Headline, yesNoCancel.Question, MessageBoxButtons.YesNoCancel, yesNoCancel.Icon);
            }
        }

        private DialogResult Ask(MessageText headline, MessageText question, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Headline and question form two lines; the window title serves as the caption.
            string text = headline.GetMessage(_langMgr) + Environment.NewLine + question.GetMessage(_langMgr);
            Console.WriteLine(text);
            return MessageBox.Show(this, text, Text, buttons, icon);
        }

        private void OnBuildEnded(uint result)
        {
            // Forwards the build result code unchanged to subscribers of BuildEnded.
            BuildEnded?.Invoke(this, new SuccessEventArgs(result));
        }
    }
}
