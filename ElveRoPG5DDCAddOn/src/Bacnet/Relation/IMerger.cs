using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    /// <summary>
    /// A step that merges the related DDC entries into the BNT entries.
    /// </summary>
    internal interface IMerger : IInform
    {
        TaskResult Merge(IRelation relation);
    }
}
