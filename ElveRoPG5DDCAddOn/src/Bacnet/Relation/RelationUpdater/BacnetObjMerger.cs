/*
 * Defines the fixed order in which a merge pass updates the Bnt source from the Ddc source after
 * objects have been related. Merge stores the relation and reads both sources, then calls the
 * three abstract steps in turn: existing linked objects, new Ddc objects, then references.
 * Subclasses supply each step and share the relation, the two object sets, the type tables and a
 * property merger built from the same parameters. Messages for the user go out through the Inform
 * event.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cmd;
    using Cmd.Params;
    using Common.Events;
    using DDC_Add_On.Bacnet;
    using DDC_Add_On.Bacnet.Entities;
    using DDC_Add_On.Bacnet.Types;

    internal abstract class BacnetObjMerger : IMerger, IInform
    {
        protected BacnetParams Params
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the shared logger instance each time; the merger does not own it.
        /// </summary>
        protected BacnetLogger Logger
        {
            get { return BacnetLogger.Instance; }
        }

        protected IRelation Relation { get; set; }

        protected BacnetObject[] DdcBacnetObjContent { get; set; }

        /// <summary>
        /// Kept as the sequence GetAll returned, while the Ddc side is copied into an array.
        /// </summary>
        protected IEnumerable<BacnetObject> BntBacnetObjContent { get; set; }

        protected BacnetTypes Types
        {
            get;
            private set;
        }

        protected IPropertyMerger PropertyMerger { get; private set; }

        protected BacnetObjMerger(BacnetParams param)
        {
            this.Params = param;
            this.Types = Params.Types;
            // Each merger gets its own property merger, built from the same parameters.
            this.PropertyMerger = new PropertyMerger(param);
        }

        /// <summary>
        /// The steps run in a fixed order, with references handled last, after updating and adding
        /// have changed the Bnt source. The result is always Success; a step can only stop the
        /// merge by throwing.
        /// </summary>
        public TaskResult Merge(IRelation relation)
        {
            this.Relation = relation;
            DdcBacnetObjContent = relation.GetAll<BacnetObject>(FileSource.Ddc).ToArray();
            BntBacnetObjContent = relation.GetAll<BacnetObject>(FileSource.Bnt);

            UpdateExistingObjects();
            AddNewDdcsToBnt();
            UpdateReferences();

            return TaskResult.Success;
        }

        protected abstract void UpdateExistingObjects();

        protected abstract void AddNewDdcsToBnt();

        protected abstract void UpdateReferences();

        private EventHandler<AbstractInformEventArgs> informDelegate;
        /// <summary>
        /// Lock-free add and remove: each builds a new delegate from the value read and swaps it in
        /// with CompareExchange. It retries if another thread changed the field first.
        /// </summary>
        public event EventHandler<AbstractInformEventArgs> Inform
        {
            add
            {
                EventHandler<AbstractInformEventArgs> handler = informDelegate;
                EventHandler<AbstractInformEventArgs> lastHandler;
                do
                {
                    lastHandler = handler;
                    EventHandler<AbstractInformEventArgs> newHandler = (EventHandler<AbstractInformEventArgs>)System.Delegate.Combine(lastHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<AbstractInformEventArgs>>(ref informDelegate, newHandler, lastHandler);
                }
                while ((object)handler != (object)lastHandler);
            }
            remove
            {
                EventHandler<AbstractInformEventArgs> handler = informDelegate;
                EventHandler<AbstractInformEventArgs> lastHandler;
                do
                {
                    lastHandler = handler;
                    EventHandler<AbstractInformEventArgs> newHandler = (EventHandler<AbstractInformEventArgs>)System.Delegate.Remove(lastHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<AbstractInformEventArgs>>(ref informDelegate, newHandler, lastHandler);
                }
                while ((object)handler != (object)lastHandler);
            }
        }

        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            // The local copy keeps the null check and the call on the same delegate.
            EventHandler<AbstractInformEventArgs> handler = informDelegate;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
