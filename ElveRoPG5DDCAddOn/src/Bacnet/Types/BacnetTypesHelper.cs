/*
 * Moves per-type settings between a BacnetTypes object and plain data. Next translated ids become
 * a dictionary keyed by type name, and ignored properties become a blacklist keyed by type and
 * property. Each Add method writes stored data into the types, and each Extract method builds the
 * data back from them.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Types
{
    using System.Collections.Generic;
    using System.Linq;
    using Common;

    public class BacnetTypesHelper
    {
        public static void AddTranslatedIndices(BacnetTypes types, Dictionary<string, uint> translatedIndices)
        {
            if (translatedIndices == null)
            {
                return;
            }

            foreach (var t in types.AllTypes)
            {
                // Every type is set, and types missing from the dictionary get 0. For example,
                // with {"T": 5}, type T gets 5 and all others get 0.
                types.SetNextTranslatedId(t.Family.FamilyName, translatedIndices.ContainsKey(t.Type) ? translatedIndices[t.Type] : 0);
            }
        }

        public static Dictionary<string, uint> ExtractTranslatedIndices(BacnetTypes types, bool onlyUsed = true)
        {
            Dictionary<string, uint> result = new Dictionary<string, uint>();
            if (types == null)
            {
                return result;
            }

            // With onlyUsed, types whose family's next id is 0 are left out. Dictionary.Add throws
            // if two types share a name.
            foreach (var t in types.AllTypes.Where(t => !onlyUsed || t.Family.NextTranslatedId > 0))
            {
                result.Add(t.Type, t.Family.NextTranslatedId);
            }

            return result;
        }

        public static void AddBlacklistData  (BacnetTypes types, BlackListData blacklist)
        {
            if (blacklist == null)
            {
                return;
            }

            // A blacklist made for another standard is ignored; an empty standard applies to any
            // standard.
            if (!string.IsNullOrEmpty(blacklist.BacnetStandard) && blacklist.BacnetStandard != types.UsedStandard)
            {
                return;
            }

            foreach (var t in types.AllTypes)
            {
                foreach (var p in t.Properties)
                {
                    // The key is the type and property joined by a dot, so type T and property P
                    // give "T.P". Properties not in the list are reset to not ignored.
                    var key = string.Format("{0}.{1}", t.Type, p);
                    bool ignored = false;
                    if (blacklist.BlackList.ContainsKey(key))
                    {
                        ignored = blacklist.BlackList[key];
                    }

                    t.SetIgnore(p, ignored);
                }
            }
        }

        public static BlackListData ExtractBlackListData(BacnetTypes types, bool onlyIgnored = true)
        {
            BlackListData result = new BlackListData();
            if (types == null)
            {
                return result;
            }

            result.BacnetStandard = types.UsedStandard;

            foreach (var t in types.AllTypes)
            {
                // With onlyIgnored only true entries are written; the Add side reads missing keys
                // as not ignored either way.
                foreach (var p in t.Properties.Where(p => !onlyIgnored || t.IsIgnored(p)))
                {
                    var key = string.Format("{0}.{1}", t.Type, p);
                    result.BlackList.Add(key, t.IsIgnored(p));
                }
            }
            
            return result;
        }
    }
}
