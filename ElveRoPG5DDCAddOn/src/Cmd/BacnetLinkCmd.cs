/*
 * Adds a BACnet file to the current PG5 device through Pg5Messaging, but only after checking that
 * the device's PG5 project is open. The base class reports the start and the result.
 */
using System.IO;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.Forms;

namespace ElveRo.PG5.DDC_Add_On.Cmd
{
	internal class BacnetLinkCmd : AbstractCmd
	{
		private readonly BacnetParams _param;

		protected override Common.Events.ClassifiedMessageText StartText
		{
			get
			{
				// The start text names the BntFile from the saved settings, while DoAction adds
				// the file given in the constructor's parameters.
				return new Common.Events.ClassifiedMessageText("@StartLinkBacnet", new object[] { SerializedSettings.Instance.BacnetProps.BntFile });
			}
		}

		internal BacnetLinkCmd(BacnetParams param)
		{
			_param = param;
		}

		protected override TaskResult DoAction()
		{
			var projectName = FunctionPool.GetFile(DeviceInfo.Instance.ProjectPath, ".saia5pj");
			var deviceName  = FunctionPool.GetFile(DeviceInfo.Instance.Path, ".saia5pc");
			using (var pg5Message = new Pg5Messaging())
			{
				// 1. Prüfung ob das erforderliche PG5-Projekt geöffnet ist.
				if (!pg5Message.IsProjectOpened(projectName))
				{
					// This error is raised in addition to the fail message that Do emits
					// afterwards.
					var info = new Common.Events.ClassifiedMessageText("@ProjectNotOpen", ClassifiedMessageText.Level.Error);
					OnInform(new InformEventArgs(info));
					return TaskResult.Failed;
				}
				// 2.a Datei einfügen
				return pg5Message.AddFile(_param.BacnetBntFile, true, deviceName) ? TaskResult.Success : TaskResult.Failed;
			}
		}

	}
}
