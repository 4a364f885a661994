using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    internal interface IPropertyMerger
    {
        /// <summary>
        /// Merges the properties of the DDC object into the BNT object.
        /// </summary>
        void MergeProperties(ObjectEntry bntObj, ObjectEntry ddcObj);
    }
}
