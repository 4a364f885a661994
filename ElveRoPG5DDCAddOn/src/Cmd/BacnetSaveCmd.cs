/*
 * Updates a PG5 device's .saia5pc file from a BACnet .bnt file by running an external command-line
 * tool and passing on its console output as messages. DoAction finds the .saia5pc file and stores
 * the executable path and argument string in fields. ExecuteCmdLine then starts the tool, streams
 * each output line to ProcOnOutputDataReceived and turns the exit code into the task result, so
 * DoAction must run first.
 */
using System;
using System.Diagnostics;
using System.IO;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    internal class BacnetSaveCmd : AbstractCmd
    {
        private static readonly string CmdLineApp = Path.Combine("BACnet", "GalraRourator.exe");
        /// <summary>
        /// Both paths are quoted so that a path with spaces stays one argument; {0} is the .bnt
        /// file and {1} the .saia5pc file.
        /// </summary>
        private const string CmdLineArgs = @"""{0}"" ""{1}"" /UPDATE";
        private string _exePath;
        private string _args;
        private readonly BacnetParams _param;

        protected override ClassifiedMessageText StartText
        {
            get { return new ClassifiedMessageText("@StartSaveBacnet"); }
        }

        internal BacnetSaveCmd(BacnetParams param)
        {
            _param = param;
        }

        protected override TaskResult DoAction()
        {
            string saia5pcfile = FunctionPool.GetFile(DeviceInfo.Instance.Path, ".saia5pc");
            // Without a .saia5pc file in the device folder there is nothing to update, so the tool
            // is never started.
            if (saia5pcfile == null)
            {
                ClassifiedMessageText classifiedText = new ClassifiedMessageText("@NoSaia5PcFile", ClassifiedMessageText.Level.Error);
                OnInform(new InformEventArgs(classifiedText));

                return TaskResult.Failed;
            }

            string saiaFolder = SaiaLib.GetSaiaPG5ApplicationDirectory();
            _exePath = Path.Combine(saiaFolder, CmdLineApp);
            _args = string.Format(CmdLineArgs, _param.BacnetBntFile, saia5pcfile);

            return ExecuteCmdLine();
        }

        private TaskResult ExecuteCmdLine()
        {
            // Redirecting standard output requires UseShellExecute to be false.
            ProcessStartInfo startInfo = new ProcessStartInfo(_exePath, _args)
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.OutputDataReceived += ProcOnOutputDataReceived;
            proc.Start();
            // Asynchronous reading must start after Start and before the wait, so lines reach the
            // handler while the tool runs.
            proc.BeginOutputReadLine();
            // The parameterless WaitForExit also waits for the redirected output to end, so every
            // line is passed on before the exit code is read; it has no timeout.
            proc.WaitForExit();

            TaskResult result = proc.ExitCode == 0 ? TaskResult.Success : TaskResult.Failed;
            proc.Close();
            return result;
        }

        private void ProcOnOutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.Data))
                return;

            string msg = e.Data.Trim();

            ClassifiedMessageText classifiedText;
            // ToUpper makes the prefix test case-insensitive, so "error: x" and "Error: x" both
            // become Error messages; lines with neither prefix are Info.
            if (msg.ToUpper().StartsWith("ERROR"))
            {
                classifiedText = new ClassifiedMessageText("@OnlyParam", new object[] { msg }, ClassifiedMessageText.Level.Error);
            }
            else if (msg.ToUpper().StartsWith("WARNING"))
            {
                classifiedText = new ClassifiedMessageText("@OnlyParam", new object[] { msg }, ClassifiedMessageText.Level.Warning);
            }
            else
            {
                classifiedText = new ClassifiedMessageText("@OnlyParam", new object[] { msg }, ClassifiedMessageText.Level.Info);
            }

            OnInform(new InformEventArgs(classifiedText));
        }
    }
}
