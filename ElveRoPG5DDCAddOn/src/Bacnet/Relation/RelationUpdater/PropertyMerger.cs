/*
 * Makes a BNT object's properties follow a DDC object's. DDC properties unknown to the BNT object
 * are added. Keys that match under the normalized name but are spelled differently are replaced by
 * the DDC key and value. Identical keys are overwritten only when OverwriteProperties is on. BNT
 * properties with no DDC counterpart are removed. When UseBlackList is on, ignored names are
 * skipped in both passes, checked with '#' removed and trimmed against the DDC object's type. Each
 * change is logged before it is applied.
 */
using System;
using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    /// <summary>
    /// Merges properties of bacnet objects
    /// </summary>
    internal class PropertyMerger : IPropertyMerger
    {
        private readonly BacnetParams param;
        private readonly BacnetTypes types;

        protected BacnetLogger Logger => BacnetLogger.Instance;

        internal PropertyMerger(BacnetParams param)
        {
            this.param = param;
            types = param.Types;
        }

        public void MergeProperties(ObjectEntry bntObj, ObjectEntry ddcObj)
        {
            // Starts as every BNT key; each key matched by a DDC property is removed, so the keys
            // left at the end exist only on the BNT side.
            var totalKeys = new HashSet<string>(bntObj.Properties.Keys);

            foreach (var property in ddcObj.Properties)
            {
                var ddcKey = property.Key;
                var bntKey = bntObj.GetNormalizedPropertyName(ddcKey);
                // Removes every '#' and trims, e.g. "#Description " becomes "Description", for the
                // blacklist lookup only.
                var ddcShrtKey = ddcKey.Replace("#", "").Trim();

                // A blacklisted DDC property is not added, renamed or overwritten.
                if(param.UseBlackList && types.IgnoreProperty(ddcObj.Type, ddcShrtKey))
                    continue;
                
                // An empty normalized name means the BNT object has no matching property, so the
                // DDC key and value are added.
                if (string.IsNullOrEmpty(bntKey))
                {
                    Logger.UpdatedObject(types, bntObj, ddcKey, null, property.Value, null);
                    bntObj.Properties.Add(ddcKey, property.Value);
                }
                else
                {
                    totalKeys.Remove(bntKey);

                    // On a spelling difference the old key is dropped and the DDC key is added
                    // with the DDC value, whether or not OverwriteProperties is set.
                    if (!ddcKey.Equals(bntKey))
                    {
                        Logger.UpdatedObject(types, bntObj, ddcKey, bntKey, property.Value, bntObj.Properties[bntKey]);
                        bntObj.Properties.Remove(bntKey);
                        bntObj.Properties.Add(ddcKey, property.Value);
                    }
                    else if (param.OverwriteProperties)
                    {
                        if (!param.UseBlackList || !types.IgnoreProperty(ddcObj.Type, ddcShrtKey))
                        {
                            UpdateOverwriteProperty(bntObj, bntKey, property.Value);
                        }
                    }
                }
            }

            // The remaining keys are BNT-only and are deleted unless blacklisted.
            foreach (var property in totalKeys)
            {
                var ddcShrtKey = property.Replace("#", "").Trim();
                if (param.UseBlackList && types.IgnoreProperty(ddcObj.Type, ddcShrtKey))
                    continue;

                Logger.UpdatedObject(types, bntObj, null, property, null, bntObj.Properties[property]);
                bntObj.Properties.Remove(property);
            }
        }


        private void UpdateOverwriteProperty(ObjectEntry bntObj, string bntPropName, string ddcPropValue)
        {
            // Values are split on "||" into a base part and a scale part. For example, BNT
            // "Temp||0.1" against DDC "Temp||1" has equal bases and differing scales, so it is
            // replaced only when UpdateScaling is on. BNT "Temp||1" against DDC "Press||1" differs
            // in base and is always replaced.
            var bntValue = bntObj.Properties[bntPropName].Split(new string[] { "||" }, StringSplitOptions.None);
            var ddcValue = ddcPropValue.Split(new string[] { "||" }, StringSplitOptions.None);

            if (bntValue[0] == ddcValue[0])
            {
                // A scale update needs both values to carry a second segment; if either lacks
                // "||", equal bases leave the value untouched.
                if (bntValue.Length > 1 && ddcValue.Length > 1 && bntValue[1] != ddcValue[1] && param.UpdateScaling)
                {
                    var newScaleValue = string.Join("||", ddcValue);
                    // Logged before assignment so the old BNT value is still available to the
                    // logger.
                    Logger.UpdatedObject(types, bntObj, bntPropName, bntPropName, ddcPropValue, bntObj.Properties[bntPropName]);
                    bntObj.Properties[bntPropName] = newScaleValue;
                }
            }
            else
            {
                Logger.UpdatedObject(types, bntObj, bntPropName, bntPropName, ddcPropValue, bntObj.Properties[bntPropName]);
                bntObj.Properties[bntPropName] = ddcPropValue;
            }
        }
    }
}
