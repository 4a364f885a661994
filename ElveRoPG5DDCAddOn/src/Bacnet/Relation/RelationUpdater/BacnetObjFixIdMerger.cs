using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;

// ReSharper disable once CheckNamespace
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    /// <summary>
    /// Update process steps for FixId entries
    /// </summary>
    internal class BacnetObjFixIdMerger : BacnetObjMerger
    {
        /// <summary>
        /// Constructor oft <see cref="BacnetObjFixIdMerger"/>
        /// </summary>
        /// <param name="param">FixId params</param>
        internal BacnetObjFixIdMerger(BacnetParams param) : base(param)
        {}

        /// <summary>
        /// Merge the properties from ddc <see cref="BacnetObject"/>s to its corresponding ID <see cref="BacnetObject"/>s
        /// 'NextFreeInstanceNumber' from the BNT Bacnet Object is adjusted if needed
        /// </summary>
        protected override void UpdateExistingObjects()
        {
            // Only DDC objects already matched to a BNT object are handled here; unmatched ones
            // are added later by AddNewDdcsToBnt.
            foreach (var ddcBacObject in DdcBacnetObjContent)
            {
                var bntBacObject = ddcBacObject.CorrespondingEntry as BacnetObject;
                if (bntBacObject == null)
                {
                    continue;
                }
                
                // Runs before the merge so the stored next free id is raised past every existing
                // BNT index of this family before any new object is numbered.
                VerifyNextFreeId(bntBacObject);

                PropertyMerger.MergeProperties(bntBacObject, ddcBacObject);

                // Without overwrite, reference properties are taken from the DDC object
                // afterwards, so they point at DDC names until UpdateReferences rewrites them.
                if (!Params.OverwriteProperties)
                {
                    ResetRefProps(bntBacObject, ddcBacObject);
                }
            }
        }

        /// <summary>
        /// Adjusts "NextFreeInstanceNumber" of BACnet object if the currently found BACnet object has a higher index than "NextFreeInstanceNumber"
        /// </summary>
        /// <param name="bntObj">Currently found BACnet object</param>
        private void VerifyNextFreeId(BacnetObject bntObj)
        {
            // Non-translatable types keep their DDC index, so no counter has to be kept for them.
            if (Types.IsNonTranslatable(bntObj.Type))
            {
                return; //There's no need for a adjustment, as the Id can't change.
            }

            var bntNextFreeId = Types.GetNextTranslatedId(bntObj.Type);
            // Example: a stored next id of 5 and an object index of 7 give a new stored value of
            // 8. A missing stored value is treated the same way.
            if (bntNextFreeId == null || bntNextFreeId < bntObj.Index + 1)//adjusting nextFreeInstanceNumber
            {
                Types.SetNextTranslatedId(bntObj.FullFamilyName, bntObj.Index + 1);//+1 because nextFreeId should be higher than currentObj.
            }
        }

        /// <summary>
        /// Resets all reference properties in <param name="corrBntObj"/>
        ///     to the ones that are set in the DDC <see cref="BacnetObject"/> <param name="ddcObj"/>
        /// </summary>
        /// <param name="corrBntObj">BacnetObject from BNT <see cref="ContentRelations"/></param>
        /// <param name="ddcObj">BacnetObject from DDC <see cref="ContentRelations"/></param>
        private void ResetRefProps(BacnetObject corrBntObj, BacnetObject ddcObj)
        {
            if (!Types.HasRefProperty(ddcObj.Type))
            {
                return;
            }

            var refNames = Types.GetRefPropertiesForId(ddcObj.Type);

            foreach (var refName in refNames)
            {
                var normalizedBntName = corrBntObj.GetNormalizedPropertyName(refName);
                var normalizedDdcName = ddcObj.GetNormalizedPropertyName(refName);
                // A reference property missing on either side is skipped, and the BNT value stays
                // as it is.
                if (!string.IsNullOrEmpty(normalizedBntName) && !string.IsNullOrEmpty(normalizedDdcName))
                {
                    // ReSharper disable once AssignNullToNotNullAttribute - already validated
                    corrBntObj.Properties[normalizedBntName] = ddcObj.Properties[normalizedDdcName];
                }
            }
        }

        /// <summary>
        /// Add all DDC <see cref="BacnetObject"/>s to the BNT <see cref="ContentRelations"/>, which doesn't point to a corresponding BNT
        /// <see cref="BacnetObject"/>
        /// </summary>
        protected override void AddNewDdcsToBnt()
        {
            // Materialised once so the dictionary keys and the sorted loop below work on the same
            // set of objects.
            var ddcBntObjects = DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry == null).ToArray();

            // Key is the DDC original and value is its copy. Indexes are written to the copies
            // only, so the DDC objects keep the ids their references use.
            var ddcCopiesToDdcRefs = new Dictionary<BacnetObject, BacnetObject>();
            foreach (var ddc in ddcBntObjects)
            {
                ddcCopiesToDdcRefs.Add(ddc, ddc.SimpleCopy() as BacnetObject);
            }

            // Numbering runs in type then index order, so new ids follow the DDC order within each
            // family.
            var sortedDdcBntObjects = ddcBntObjects.OrderBy(obj => obj.Type).ThenBy(obj => obj.Index);

            uint newId;
            foreach (var ddcObj in sortedDdcBntObjects)
            {
                newId = FindUnusedBntIndex(ddcObj);

                ddcCopiesToDdcRefs[ddcObj].Index = newId;
            }

            foreach (var ddcCopyToDdcRef in ddcCopiesToDdcRefs)
            {
                // The DDC object is passed as the related entry, so the relation table links each
                // copy back to its source.
                Relation.AddEntry(ddcCopyToDdcRef.Value, FileSource.Bnt, ddcCopyToDdcRef.Key);

                #region log
                // Logs the new object together with its former DDC index.
                Logger.NewObject(ddcCopyToDdcRef.Value, ddcCopyToDdcRef.Key.Index);
                #endregion
            }
        }

        /// <summary>
        /// Finds the next free index in the BNT <see cref="ContentRelations"/>.
        /// If Keep: the Id of the BACnet object is returned as is
        /// If Translate: the next found free BACnet object index is returned
        /// </summary>
        /// <param name="newDdcObj">BacnetObject, that shall be added to the BNT <see cref="ContentRelations"/></param>
        /// <returns>Next index for same type and family in BNT <see cref="ContentRelations"/></returns>
        private uint FindUnusedBntIndex(BacnetObject newDdcObj)
        {
            // Non-translatable types keep their DDC index even if a BNT object already uses it.
            if (Types.IsNonTranslatable(newDdcObj.Type))
            {
                return newDdcObj.Index;
            }
            
            var nextFree = GetCurrentNextFree(newDdcObj);
            var storedIdtoReturn = Types.GetNextTranslatedId(newDdcObj.Type);

            uint returnId;
            // Example: BNT max index 9 and a stored value of 4 return 10 and store 11. A stored
            // value of 12 returns 12 and stores 13. The stored value is the one read before this
            // call.
            if (storedIdtoReturn == null || storedIdtoReturn < nextFree)
            {
                returnId = nextFree + 1;
            }            
            else
            {
                returnId = (uint)storedIdtoReturn;
            }

            // Each call stores the next value, so new objects in one family get consecutive ids.
            Types.SetNextTranslatedId(newDdcObj.FullFamilyName, returnId + 1);
            return returnId;
        }

        /// <summary>
        /// Get next free bacnet object index in the BNT <see cref="ContentRelations"/>
        /// </summary>
        /// <param name="newDdcObj">BacnetObject, that shall be added to the BNT <see cref="ContentRelations"/></param>
        /// <returns>Next free index in the BNT <see cref="ContentRelations"/></returns>
        private uint GetCurrentNextFree(BacnetObject newDdcObj)
        {
            var bacObjsWithSameType = BntBacnetObjContent.Where(
                idobj => idobj.FullFamilyName.Equals(newDdcObj.FullFamilyName)).ToList();

            // An empty family gives 0, so the first translated id becomes 1 when nothing is
            // stored.
            if (bacObjsWithSameType.Count == 0)
            {
                return 0;
            }

            // Only objects already in the BNT content are counted, not ids handed out earlier in
            // the same run; those are covered by the stored next id.
            return bacObjsWithSameType.Max(obj => obj.Index);
        }

        /// <summary>
        /// Merging of the new BacnetObjects in BNT won't change their reference.
        /// After all objects are processed the DDC references must be replaced with the corresponding BNT references.
        /// </summary>
        protected override void UpdateReferences()
        {
            // Matched pairs only. New objects are not rewritten here, so their references keep the
            // DDC names.
            var referenceMap = new Dictionary<string, string>();
            foreach (var ddcFixed in DdcBacnetObjContent.Where(obj => obj.CorrespondingEntry is BacnetObject))
            {
                var bntFixed = ddcFixed.CorrespondingEntry as BacnetObject;
                referenceMap[ddcFixed.GetReferenceString()] = bntFixed.GetReferenceString();
            }
            ReplaceReferences(referenceMap);
        }

        /// <summary>
        /// Replace all the DDC references with the corresponding BNT references. Every property
        /// value gets all replacements in a single pass, so replaced text is not replaced again.
        /// </summary>
        /// <param name="referenceMap">DDC reference strings mapped to their BNT reference strings</param>
        private void ReplaceReferences(Dictionary<string, string> referenceMap)
        {
            if (referenceMap.Count == 0)
            {
                return;
            }

            var pattern = string.Join("|", referenceMap.Keys.Select(key => Regex.Escape(key)).ToArray());
            foreach (var bntobj in BntBacnetObjContent)
            {
                // reference property
                if (Types.HasRefProperty(bntobj.Type))
                {
                    var refProps = Types.GetRefPropertiesForId(bntobj.Type);
                    foreach (var refProp in refProps)
                    {
                        var normalizedName = bntobj.GetNormalizedPropertyName(refProp);
                        if (!string.IsNullOrEmpty(normalizedName))
                        {
                            // ReSharper disable once AssignNullToNotNullAttribute - already validated
                            bntobj.Properties[normalizedName] = Regex.Replace(bntobj.Properties[normalizedName], pattern, m => referenceMap[m.Value]);
                        }
                    }
                }
            }
        }    
    }
}
