/*
 * Relates Ddc and Bnt objects like its base class, but by exact id only: there is no index
 * fallback, no type rewrite and no question when the relation table is empty. Bnt objects left
 * unlinked still go through the base class's unused handling and its single delete question.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    using System.Linq;
    using Entities;

    internal class BacnetObjNoReassignRelator : BacnetObjFixIdRelator
    {
        public BacnetObjNoReassignRelator(Cmd.Params.BacnetParams param)
            : base(param)
        {
        }

        protected override Cmd.TaskResult PureRelate()
        {
            // With an empty table and existing Bnt objects, all Bnt objects are removed without
            // asking.
            if (RelationTable.Count == 0 && BntBacnetObjContent.Any())
            {
                Relation.ClearAll<BacnetObject>(FileSource.Bnt);
            }

            foreach (var entry in RelationTable)
            {
                var ddcEntry = entry.Key;
                var bntEntry = entry.Value;

                //search by id
                var bntObj = BntBacnetObjContent.FirstOrDefault(obj => obj.GetTableEntryString() == bntEntry.ToString());
                // A pair whose Bnt id has no exact match is skipped.
                if (bntObj != null)
                {
                    var ddcObj = DdcBacnetObjContent.FirstOrDefault(obj => obj.GetTableEntryString() == ddcEntry.ToString());

                    if (ddcObj == null)
                    {
                        UnusedBntFound(bntObj);
                    }
                    else
                    {
                        Relation.MakeRelation(ddcObj, bntObj);
                    }
                }
            }

            foreach (var bntObj in BntBacnetObjContent.Where(obj => obj.CorrespondingEntry == null))
            {
                UnusedBntFound(bntObj);
            }

            return Cmd.TaskResult.Success;
        }
    }
}
