/*
 * Updates device objects after relating. If the BNT side holds any device, each DDC device that
 * has a CorrespondingEntry has its properties merged into that entry by a PropertyMerger built
 * from the same params. If the BNT side has none, a simple copy of the first DDC device is added
 * there instead.
 */
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using System;
using System.Linq;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    /// <summary>
    /// Merges Device Objects
    /// </summary>
    internal class DeviceObjectMerger : IMerger, IInform
    {
        private readonly IPropertyMerger _propertyMerger;

        public DeviceObjectMerger(BacnetParams param)
        {
            _propertyMerger = new PropertyMerger(param);
        }

        public TaskResult Merge(IRelation relation)
        {
            var ddcContnet = relation.GetAll<DeviceObject>(FileSource.Ddc).ToArray();
            var bntContnet = relation.GetAll<DeviceObject>(FileSource.Bnt).ToArray();

            if (bntContnet.Length > 0)
            {
                // DDC devices with no CorrespondingEntry are skipped, so unrelated devices leave
                // the BNT side unchanged.
                foreach (var ddcObj in ddcContnet.Where(obj => obj.CorrespondingEntry != null))
                {
                    // The BNT entry is passed first as the target and the DDC object second as the
                    // source.
                    _propertyMerger.MergeProperties(ddcObj.CorrespondingEntry as DeviceObject,ddcObj);
                }
            }
            else
            {
                // Requires at least one DDC device; an empty DDC array makes the index access
                // throw.
                relation.AddEntry(ddcContnet[0].SimpleCopy(), FileSource.Bnt, ddcContnet[0]);
            }
          
            return TaskResult.Success;
        }

        public event EventHandler<AbstractInformEventArgs> Inform;
        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            var handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
