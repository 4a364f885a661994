/*
 * Merges Ddc objects into the Bnt source while keeping the ids already assigned. Linked objects
 * get their properties merged, and each unlinked Ddc object is copied into the Bnt source with its
 * own type and index. References are left untouched.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    using System;
    using System.Linq;
    using Cmd.Params;
    using DDC_Add_On.Bacnet.Entities;

    internal class BacnetObjNoReassignMerger : BacnetObjMerger
    {
        public BacnetObjNoReassignMerger(BacnetParams param)
            : base(param)
        {
        }

        protected override void UpdateExistingObjects()
        {
            foreach (var ddcObj in DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry != null))
            {
                // The as cast yields null when the linked entry is not an ObjectEntry.
                PropertyMerger.MergeProperties(ddcObj.CorrespondingEntry as ObjectEntry, ddcObj);
            }
        }

        protected override void AddNewDdcsToBnt()
        {
            foreach (var unlinkedDdcObj in DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry == null))
            {
                var newBntObj = unlinkedDdcObj.SimpleCopy() as BacnetObject;

                var oldBntObj = BntBacnetObjContent.FirstOrDefault(
                        obj => obj.Type == unlinkedDdcObj.Type && obj.Index == unlinkedDdcObj.Index);

                // A Bnt object with the same type and index would clash with the copy. It is
                // removed before the copy is added, linked to its Ddc object.
                if (oldBntObj != null)
                {
                    Relation.RemoveEntry(oldBntObj, FileSource.Bnt);
                }

                Relation.AddEntry(newBntObj, FileSource.Bnt, unlinkedDdcObj);

                Logger.NewObject(unlinkedDdcObj, unlinkedDdcObj.Index);
            }
        }

        protected override void UpdateReferences()
        {
        }
    }
}
