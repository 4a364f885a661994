/*
 * Clears all client objects on the BNT side only when existing content is not updated and client
 * deletion is requested. Every other combination leaves the relation untouched, and Success is
 * always returned.
 */
using System;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    /// <summary>
    /// Builds relation between client objects
    /// </summary>
    internal class ClientObjRelator : IRelator, IInform
    {
        private readonly BacnetParams _params;

        internal ClientObjRelator(BacnetParams param)
        {
            _params = param;
        }
        public TaskResult Relate(IRelation relations)
        {
            // Both flags are required. For example, UpdateExisting false with DeleteClients false
            // keeps the BNT clients.
            if (!_params.UpdateExisting && _params.DeleteClients)
            {
                relations.ClearAll<ClientObject>(FileSource.Bnt);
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
