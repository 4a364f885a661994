using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    /// <summary>
    /// A step that relates DDC entries to BNT entries before any merging.
    /// </summary>
    internal interface IRelator : IInform
    {
        TaskResult Relate(IRelation relations);
    }
}
