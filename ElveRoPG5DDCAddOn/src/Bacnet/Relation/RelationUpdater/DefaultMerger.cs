using System;
using System.Linq;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

// ReSharper disable once CheckNamespace
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{ 
    /// <summary>
    /// // As for now, the DDC entries are only used when the BNT holds no entries of this type.
    /// </summary>
    /// <typeparam name="T"><see cref="IBacnetFileEntry"/></typeparam>
    internal class DefaultMerger<T> : IMerger, IInform where T : IBacnetFileEntry
    {
        public TaskResult Merge(IRelation relation)
        {
            var bntEntries = relation.GetAll<T>(FileSource.Bnt);

            // DDC entries are copied only when the BNT has none of type T. If any exist, the BNT
            // entries are kept unchanged.
            if (!bntEntries.Any())
            {
                var ddcEntries = relation.GetAll<T>(FileSource.Ddc);

                foreach (var ddcEntry in ddcEntries)
                {
                    relation.AddEntry(ddcEntry.SimpleCopy(), FileSource.Bnt, ddcEntry);
                }
            }
            
            return TaskResult.Success;
        }

        public event EventHandler<AbstractInformEventArgs> Inform;

        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            EventHandler<AbstractInformEventArgs> handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
