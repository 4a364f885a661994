/*
 * Builds no pairings for the entry type T. When existing content is not updated, it clears every T
 * entry from the BNT source; otherwise the relation is left as is. Success is returned either way,
 * so T entries are carried over unchanged or dropped entirely.
 */
using System;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    /// <summary>
    /// Make relation between exact bacnet object e. g. custom object, alarm objects
    /// </summary>
    internal class DefaultRelator<T> : IRelator, IInform where T : IBacnetFileEntry
    {
        private readonly BacnetParams _params;

        internal DefaultRelator(BacnetParams param)
        {
            _params = param;
        }

        public TaskResult Relate(IRelation relations)
        {
            if (!_params.UpdateExisting)
            {
                // T selects which BNT entries are removed, so each instantiation affects only its
                // own entry type.
                relations.ClearAll<T>(FileSource.Bnt);
            }

            return TaskResult.Success;
        }

        public event EventHandler<AbstractInformEventArgs> Inform;
        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            var handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
