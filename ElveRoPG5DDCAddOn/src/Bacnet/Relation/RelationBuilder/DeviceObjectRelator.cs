/*
 * Relates the DDC device object to the BNT one and never relates more than one pair. Without
 * UpdateExisting, the BNT devices are cleared. Otherwise the DDC side must hold at least one
 * device, or an ApplicationException naming the configured DDC file is thrown. A missing BNT
 * device is created as a copy of the first DDC device. A DDC device with the BNT device's type and
 * index is related to it. Any other case asks the user through the Inform event whether to replace
 * the BNT device, and a refusal yields Cancelled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Properties;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    internal class DeviceObjectRelator : IRelator, IInform
    {
        private readonly BacnetParams _params;

        public TaskResult Result { get; private set; }

        internal DeviceObjectRelator(BacnetParams param)
        {
            _params = param;
        }

        public TaskResult Relate(IRelation relation)
        {
            if (!_params.UpdateExisting)
            {
                relation.ClearAll<DeviceObject>(FileSource.Bnt);
                return TaskResult.Success;
            }

            var ddcDeviceObjects = relation.GetAll<DeviceObject>(FileSource.Ddc).ToList();
            var bntDeviceObjects = relation.GetAll<DeviceObject>(FileSource.Bnt).ToList();

            if (ddcDeviceObjects.Count == 0)
            {
                throw new ApplicationException(string.Format("{0} file contains no DE object", SerializedSettings.Instance.BacnetProps.DdcBntFile));
            }

            // Only the first BNT device is considered; any further BNT devices are ignored.
            var bntDeObj = bntDeviceObjects.Count == 0 ? null : bntDeviceObjects[0];
            if (null == bntDeObj)
            {
                // Adds a simple copy of the first DDC device on the BNT side, passing the DDC
                // original as the third argument.
                relation.AddEntry(ddcDeviceObjects[0].SimpleCopy(), FileSource.Bnt, ddcDeviceObjects[0]);
                return TaskResult.Success;
            }


            // Searches every DDC device, not just the first. For example, a BNT device with index
            // 5 relates to whichever DDC device also has index 5 and the same type.
            var found = ddcDeviceObjects.Find(obj => obj.Type == bntDeObj.Type && obj.Index == bntDeObj.Index);
            if (null != found)
            {
                relation.MakeRelation(found, bntDeObj);
                return TaskResult.Success;
            }

            // The message carries the first DDC device's index and the BNT device's index.
            var text = new MessageText("@DeviceMergeProblem", ddcDeviceObjects[0].Index, bntDeObj.Index);
            var caption = new MessageText("@MergeProblemCaption");

            var eventArgs = new VerificationYesNoEventArgs(text, caption, MessageBoxIcon.Exclamation);
            // The answer is read from eventArgs.Result after the handlers return, so a handler has
            // to set it synchronously. Anything other than Yes ends with Cancelled.
            OnInform(eventArgs);
            if (eventArgs.Result == DialogResult.Yes)
            {
                // The BNT device is replaced by a copy of the first DDC device, not of a matched
                // one.
                relation.ReplaceEntry(bntDeObj, FileSource.Bnt, ddcDeviceObjects[0].SimpleCopy());
                return TaskResult.Success;
            }

            return TaskResult.Cancelled;
        }

        public event EventHandler<AbstractInformEventArgs> Inform;
        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            var handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
