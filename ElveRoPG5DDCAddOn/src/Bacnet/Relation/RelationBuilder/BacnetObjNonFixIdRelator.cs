/*
 * Pairs each DDC-side BACnet object with a BNT-side object when existing content is being updated;
 * otherwise it clears the BNT BACnet objects and stops. Relate stores the relation and snapshots
 * both sides into arrays, which the helper methods then read. For each DDC object it picks a
 * strategy by type: non-translatable types match on equal type and index, while the others match
 * on a description property within the same family. Matches are recorded through MakeRelation, and
 * a DDC object with no match is left unrelated.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    /// <summary>
    /// Builds relation between standard bacnet objects, which ids are not fixed
    /// </summary>
    internal class BacnetObjNonFixIdRelator : IRelator, IInform
    {
        /// <summary>
        /// Snapshots taken by Relate on the update path; they stay unset when Relate returns early.
        /// </summary>
        private BacnetObject[] _ddcBacnetObjContnent;
        private BacnetObject[] _bntBacnetObjContnent;
        private readonly BacnetParams _params;
        private readonly BacnetTypes _types;
        private IRelation _relation;

        internal BacnetObjNonFixIdRelator(BacnetParams param)
        {
            _params = param;
            _types = _params.Types;
        }

        public TaskResult Relate(IRelation relations)
        {
            // Stored first because both helper methods call MakeRelation through this field.
            _relation = relations;

            // Without UpdateExisting no pairing is done: the BNT BACnet objects are cleared and
            // the snapshots are never taken.
            if (!_params.UpdateExisting)
            {
                _relation.ClearAll<BacnetObject>(FileSource.Bnt);

                return TaskResult.Success;
            }

            _ddcBacnetObjContnent = relations.GetAll<BacnetObject>(FileSource.Ddc).ToArray();
            _bntBacnetObjContnent = relations.GetAll<BacnetObject>(FileSource.Bnt).ToArray();

            foreach (var object_ in _ddcBacnetObjContnent)
            {
                if (_types.IsNonTranslatable(object_.Type))
                {
                    LaodNonTranslatableRelations(object_);
                }
                else
                {
                    LoadTranslatableRelations(object_);
                }
            }

            return TaskResult.Success;
        }

        private void LaodNonTranslatableRelations(BacnetObject ddcNtObj)
        {
            // When several BNT objects share the type and index, the first in array order wins.
            var found = _bntBacnetObjContnent.FirstOrDefault(obj => obj.Type.Equals(ddcNtObj.Type) && obj.Index == ddcNtObj.Index);

            if(found != null)
            {
                _relation.MakeRelation(ddcNtObj, found);
            }
        }

        private void LoadTranslatableRelations(BacnetObject ddcObject)
        {
            var descriptionType = _types.GetDescriptionType(ddcObject.Type);
            var descrType = _types.DescriptionTypeToString(descriptionType);
            // The key is found by substring containment, so the first key in enumeration order
            // that contains the description type string is used. If there is none, the object
            // stays unrelated.
            var ddcPropName = ddcObject.Properties.Keys.FirstOrDefault(key => key.Contains(descrType));
          
            if (string.IsNullOrEmpty(ddcPropName))
                return;

            var ddcPropValue = GetPropertyValue(ddcObject, ddcPropName, descriptionType);

            // Candidates must share the DDC object's FullFamilyName and report ContainsProperty
            // for the DDC key. The first candidate whose description compares equal is related.
            var bntFamilyObjs = _bntBacnetObjContnent.Where(obj => obj.FullFamilyName.Equals(ddcObject.FullFamilyName) && obj.ContainsProperty(ddcPropName));
            var found = bntFamilyObjs.FirstOrDefault(obj =>
            {
                var value = GetPropertyValue(obj, ddcPropName, descriptionType);
                return CompareDescription(ddcPropValue, value);
            });

            if (found != null)
            {
               _relation.MakeRelation(ddcObject, found);
            }
        }

        private string GetPropertyValue(BacnetObject obj, string propertyName, DescriptionType desc)
        {
            var value = obj.Properties[propertyName];

            // Only PresentValueLong values are reduced to the text inside the first parenthesised
            // group, e.g. "1 (Off|On)" becomes "Off|On". When nothing matches, the raw value is
            // returned.
            if (desc == DescriptionType.PresentValueLong)
            {
                var match = _presentValueTextRe.Match(value);

                if (match.Success)
                {
                    value = match.Groups[1].ToString();
                }
            }

            return value;
        }

        private static bool CompareDescription(string propValue, string currentObjectPropValue)
        {
            // Only the part before the first "||" is compared. For example, "Temp||0.1" and
            // "Temp||1" are equal. A value without "||" is compared whole.
            var currentScaleName = propValue.Split(new string[] { "||" }, StringSplitOptions.None);
            var objectScaleName = currentObjectPropValue.Split(new string[] { "||" }, StringSplitOptions.None);
            return currentScaleName[0] == objectScaleName[0];
        }


        /// <summary>
        /// Lazy capture of the allowed characters between "(" and ")", used by GetPropertyValue.
        /// </summary>
        private readonly Regex _presentValueTextRe = new Regex(@"\(([\w'-.\söäüÖÄÜéàèÉÀÈç|?]+?)\)");


        public event EventHandler<AbstractInformEventArgs> Inform;
        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            var handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
