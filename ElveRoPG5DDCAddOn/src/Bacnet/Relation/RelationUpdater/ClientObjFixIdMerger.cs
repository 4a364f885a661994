/*
 * Copies every DDC client object into the BNT side and replaces any BNT client object that has the
 * same title. Merge takes array snapshots of both sides first, so removals and additions made
 * during the loop do not change what is iterated. The result is always Success.
 */
using System;
using System.Linq;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

// ReSharper disable once CheckNamespace
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    /// <summary>
    /// // a Client Object has a title, which must be unique.
    /// This title is not changed in the new merged file.
    /// </summary>
    internal class ClientObjFixIdMerger : IMerger, IInform
    {
        private ClientObject[] _ddcClientObjContent;
        private ClientObject[] _bntClientObjContent;
        private IRelation _relation;

        public TaskResult Merge(IRelation relation)
        {
            _relation = relation;

            // The relation is kept in a field so the loop can add and remove entries without
            // passing it along.
            _ddcClientObjContent = relation.GetAll<ClientObject>(FileSource.Ddc).ToArray();
            _bntClientObjContent = relation.GetAll<ClientObject>(FileSource.Bnt).ToArray();
      
            UpdateClientObject();

            return TaskResult.Success;
        }

        private void UpdateClientObject()
        {
            for (uint i = 0; i < _ddcClientObjContent.Length; i++)
            {
                var ddcClientObj = _ddcClientObjContent[i];
                
                // Titles are compared with ==, and only the first BNT match is taken.
                var bntClientObj = _bntClientObjContent.FirstOrDefault(
                    clientObj => clientObj.GetTitle() == ddcClientObj.GetTitle());

                if (bntClientObj != null)
                {
                    // Replace the bntClientObj with the ddcClientObj
                    _relation.RemoveEntry(bntClientObj, FileSource.Bnt);
                }

                // A DDC object is added even when no title matched, so it becomes a new BNT entry.
                // Passing the DDC original as the third argument links the copy to its source.
                var newClientObj = ddcClientObj.SimpleCopy();

                _relation.AddEntry(newClientObj, FileSource.Bnt, ddcClientObj);
            }
        }

        public event EventHandler<AbstractInformEventArgs> Inform;

        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            EventHandler<AbstractInformEventArgs> handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
