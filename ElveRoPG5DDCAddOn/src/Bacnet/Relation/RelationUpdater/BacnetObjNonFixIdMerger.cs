using System.Linq;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;

// ReSharper disable once CheckNamespace
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    /// <summary>
    /// Update process steps for NonFixId entries
    /// </summary>
    internal class BacnetObjNonFixIdMerger : BacnetObjMerger
    {
        /// <summary>
        /// Constructor oft <see cref="BacnetObjNonFixIdMerger"/>
        /// </summary>
        /// <param name="param">NonFixId params</param>
        public BacnetObjNonFixIdMerger(BacnetParams param) : base(param)
        {
        }

        /// <summary>
        /// Merge the properties from ddc <see cref="BacnetObject"/>s to its corresponding ID <see cref="BacnetObject"/>s.
        /// </summary>
        protected override void UpdateExistingObjects()
        {
            // Unmatched DDC objects are skipped here and added in AddNewDdcsToBnt.
            foreach (var bntObj in DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry != null))
            {
                PropertyMerger.MergeProperties(bntObj.CorrespondingEntry as ObjectEntry, bntObj);
            }
        }

        /// <summary>
        /// Add all DDC <see cref="BacnetObject"/>s to the BNT <see cref="ContentRelations"/>, which doesn't point to a corresponding BNT
        /// <see cref="BacnetObject"/>
        /// </summary>
        protected override void AddNewDdcsToBnt()
        {
            // Each new index is computed from the BNT content at that moment, and the same loop
            // adds the copy to it, so later objects in a family see earlier additions if that
            // content reflects new entries.
            foreach (var ddcBntObj in DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry == null))
            {
                var newIndex = FindUnusedBntIndex(ddcBntObj);

                var newBacObj = ddcBntObj.SimpleCopy() as BacnetObject;
                // The index is set on the copy, so the DDC object keeps its own id.
                newBacObj.Index = newIndex;
                                                            
                Relation.AddEntry(newBacObj, FileSource.Bnt, ddcBntObj);

                #region log
                Logger.NewObject(ddcBntObj, ddcBntObj.Index);
                #endregion
            }
        }

        /// <summary>
        /// Finds the next free index in the BNT <see cref="ContentRelations"/>.
        /// If existing objects are not updated: the Id of the BACnet object is returned as is
        /// Otherwise: the next found free BACnet object index is returned
        /// </summary>
        /// <param name="newDdcObj">BacnetObject, that shall be added to the BNT <see cref="ContentRelations"/></param>
        /// <returns>Next index for same type and family in BNT <see cref="ContentRelations"/></returns>
        private uint FindUnusedBntIndex(BacnetObject newDdcObj)
        {
            // Without UpdateExisting the DDC index is kept unchanged, even if it clashes with an
            // existing BNT index.
            if (!Params.UpdateExisting)
            {
                return newDdcObj.Index;
            }
            
            if (Types.IsNonTranslatable(newDdcObj.Type))
            {
                return newDdcObj.Index;
            }

            var allof = BntBacnetObjContent.Where(bnt => bnt.FullFamilyName == newDdcObj.FullFamilyName).ToList();

            // Example: BNT indexes 3 and 7 in the family give 8. An empty family keeps the DDC
            // index.
            return !allof.Any() ? newDdcObj.Index : allof.Max(obj => obj.Index) + 1;
        }

        /// <summary>
        /// Merging of the new BacnetObjects in BNT won't change their reference.
        /// No need to update references.
        /// </summary>
        protected override void UpdateReferences()
        {}
    }
}
