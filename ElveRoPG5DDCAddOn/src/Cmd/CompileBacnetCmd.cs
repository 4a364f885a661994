/*
 * Asks a running PG5 instance to build the device's .saia5pc file and blocks until the build
 * reports its outcome or a timeout passes. DoAction first uses Pg5Messaging to check that the
 * device's .saia5pj project is open. It then hooks the main form's BuildEnded event, whose outcome
 * sets the shared result and signals a ManualResetEvent. A Build call that returns false sets
 * Failed and signals at once.
 */
using System.Threading;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.Forms;
using Form1 = ElveRo.PG5.DDC_Add_On.Forms.Form1;

namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    internal class CompileBacnetCmd : AbstractCmd
    {
        protected override ClassifiedMessageText StartText
        {
            get { return new ClassifiedMessageText("@StartCompilation", new object[] { SerializedSettings.Instance.BacnetProps.BntFile }); }
        }

        protected override TaskResult DoAction()
        {
            ManualResetEvent resetEvent = new ManualResetEvent(false);
            string projectPath = FunctionPool.GetFile(DeviceInfo.Instance.ProjectPath, ".saia5pj");
            string saiaPcFile = FunctionPool.GetFile(DeviceInfo.Instance.Path, ".saia5pc");
            // Shared with the BuildEnded handler, which can overwrite it from whichever thread
            // raises the event.
            var result = TaskResult.Success;

            using (Pg5Messaging pg5Messaging = new Pg5Messaging())
            {
                if (pg5Messaging.IsProjectOpened(projectPath) == false)
                {
                    ClassifiedMessageText classifiedText = new ClassifiedMessageText("@ProjectNotOpen", ClassifiedMessageText.Level.Error);
                    OnInform(new InformEventArgs(classifiedText));
                    return TaskResult.Failed;
                }

                Form1 form1 = Application.OpenForms["Form1"] as Form1;
                // If the form is not open, no handler is attached, so only a failed Build call can
                // signal and the wait below runs its full length.
                if (form1 != null)
                {
                    form1.BuildEnded += (sender, args) =>
                    {
                        switch (args.Result)
                        {
                            case SuccessEventArgs.ResultType.Successful:
                                result = TaskResult.Success;
                                break;

                            case SuccessEventArgs.ResultType.Cancelled:
                                result = TaskResult.Cancelled;
                                break;

                            case SuccessEventArgs.ResultType.Failed:
                            default:
                                result = TaskResult.Failed;
                                break;
                        }
                        resetEvent.Set();
                    };
                }

                bool success = pg5Messaging.Build(saiaPcFile, true, false);
                if (success == false)
                {
                    result = TaskResult.Failed;
                    resetEvent.Set();
                }
            }

            // WaitOne takes milliseconds, so this is 15 seconds; on timeout the result is returned
            // as it stands, which is Success unless the handler or the Build check changed it.
            const int waitSec = 15000;
            resetEvent.WaitOne(waitSec); // wait for max. seconds
            return result;
        }
    }
}
