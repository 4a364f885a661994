/*
 * Runs a command as a fixed sequence and reports progress through the Inform event. Do raises a
 * start message from the subclass's StartText, calls the subclass's DoAction, then raises a result
 * message picked from the three message ids, followed by an "@EmptyLine" message. Subclasses
 * supply only StartText and DoAction, and may change the message ids before Do runs.
 */
using System;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Cmd
{
	internal abstract class AbstractCmd : IInform
	{
		public event EventHandler<AbstractInformEventArgs> Inform;

		/// <summary>
		/// Set by Do from DoAction and read by EndMessage to pick the closing message.
		/// </summary>
		private TaskResult _result;
		private string _failMessageId = "@Failed";
		private string _successMessageId = "@Success";
		private string _cancelMessageId = "@Cancelled";

		protected abstract Common.Events.ClassifiedMessageText StartText { get; }


		protected abstract TaskResult DoAction();

		protected string FailMessageId
		{
			get { return _failMessageId; }
			set { _failMessageId = value; }
		}

		protected string SuccessMessageId
		{
			get { return _successMessageId; }
			set { _successMessageId = value; }
		}

		protected string CancelMessageId
		{
			get { return _cancelMessageId; }
			set { _cancelMessageId = value; }
		}

		

		internal bool Do()
		{
			StartMessage();

			_result = DoAction();

			EndMessage();

			return _result == TaskResult.Success;
		}

		private void StartMessage()
		{
			OnInform(new InformEventArgs(StartText));
		}

		private void EndMessage()
		{
			Common.Events.ClassifiedMessageText info;

			// Any result other than Success or Cancelled falls back to the fail message, and
			// Cancelled is reported at Error level as well.
			switch (_result)
			{
				case TaskResult.Success:
					info = new Common.Events.ClassifiedMessageText(SuccessMessageId, ClassifiedMessageText.Level.Success);
					break;
				case TaskResult.Cancelled:
					info = new Common.Events.ClassifiedMessageText(CancelMessageId, ClassifiedMessageText.Level.Error);
					break;
				default:
					info = new Common.Events.ClassifiedMessageText(FailMessageId, ClassifiedMessageText.Level.Error);
					break;
			}

			OnInform(new InformEventArgs(info));

			info = new Common.Events.ClassifiedMessageText("@EmptyLine");
			OnInform(new InformEventArgs(info));
		}


		protected virtual void OnInform(AbstractInformEventArgs e)
		{
			if (Inform != null)
			{
				Inform(this, e);
			}
		}

	}
}
