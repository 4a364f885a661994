/*
 * Links objects read from the Ddc source to objects in the Bnt source using a stored table of id
 * pairs, then deals with Bnt objects that are left unlinked. Relate copies both sources into
 * arrays and hands over to PureRelate, which subclasses may replace. Questions go to the user
 * through the Inform event, and the answer is read back from the returned event args. The delete
 * answer is cached in deleteUnused for the length of one Relate call.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cmd;
    using Cmd.Params;
    using Common.Events;
    using DDC_Add_On.Bacnet.Entities;

    internal class BacnetObjFixIdRelator : IRelator, IInform
    {
        protected readonly BacnetParams Params;

        protected BacnetObject[] DdcBacnetObjContent;

        protected BacnetObject[] BntBacnetObjContent;

        protected Bacnet.Types.BacnetTypes Types;

        /// <summary>
        /// Same dictionary instance as Params.RelationTable, keyed by Ddc id with the Bnt id as
        /// value, so changes made to it elsewhere are seen here.
        /// </summary>
        protected readonly Dictionary<BacnetId, BacnetId> RelationTable;

        /// <summary>
        /// Null means the delete question has not yet been asked in the current Relate call; after
        /// the first unused object it holds the user's answer.
        /// </summary>
        private bool? deleteUnused = null;

        protected IRelation Relation;

        internal BacnetObjFixIdRelator(BacnetParams param)
        {
            this.Params = param;
            this.Types = param.Types;
            this.RelationTable = param.RelationTable;
        }

        public TaskResult Relate(IRelation relations)
        {
            // Cleared first so each run asks the delete question again instead of reusing an
            // earlier answer.
            deleteUnused = null;
            this.Relation = relations;
            // Without UpdateExisting nothing is kept: translated ids are reset and every Bnt
            // object is removed. The arrays stay unfilled and PureRelate is not called.
            if (!Params.UpdateExisting)
            {
                Params.Types.ResetTranlatedIds();
                Relation.ClearAll<BacnetObject>(FileSource.Bnt);
                return TaskResult.Success;
            }

            DdcBacnetObjContent = Relation.GetAll<BacnetObject>(FileSource.Ddc).ToArray();
            BntBacnetObjContent = Relation.GetAll<BacnetObject>(FileSource.Bnt).ToArray();

            return PureRelate();
        }

        protected virtual TaskResult PureRelate()
        {
            // An empty table while the Bnt source still has objects means no stored pairing
            // exists. Cancel aborts the run, Yes removes all Bnt objects, and No goes on with them
            // as they are.
            if (RelationTable.Count == 0 && BntBacnetObjContent.Any())
            {
                var result = QuestionUserUnexpectedEmptyRelations();
                if (result.Result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return TaskResult.Cancelled;
                }
                if (result.Result == System.Windows.Forms.DialogResult.Yes)
                {
                    Relation.ClearAll<BacnetObject>(FileSource.Bnt);
                }
            }

            foreach (var entry in RelationTable)
            {
                var ddcEntry = entry.Key;
                var bntEntry = entry.Value;

                //search by id
                var bntObj = BntBacnetObjContent.FirstOrDefault(obj => obj.GetTableEntryString() == bntEntry.ToString());
                // With no exact id match, the code falls back to an object of the table entry's
                // family with the same index and gives it the table's type. For example, a Bnt
                // object in that family at index 7 with a different type is matched and retyped.
                // With no match either, the pair is dropped.
                if (bntObj == null)
                {
                    //search by index
                    bntObj = BntBacnetObjContent.FirstOrDefault(obj => obj.FullFamilyName == this.Types.GetFullFamilyname(bntEntry.Type) && obj.Index == bntEntry.Index);
                    if (bntObj == null)
                    {
                        continue;
                    }

                    bntObj.Type = bntEntry.Type;
                }

                // The Ddc side is matched by exact id only; a Bnt object whose Ddc partner is
                // missing counts as unused.
                var ddcObj = DdcBacnetObjContent.FirstOrDefault(obj => obj.GetTableEntryString() == ddcEntry.ToString());

                if (ddcObj == null)
                {
                    UnusedBntFound(bntObj);
                }
                else
                {
                    Relation.MakeRelation(ddcObj, bntObj);
                }
            }

            // Bnt objects that still have no CorrespondingEntry after the pass, including any that
            // no table entry reached, go through the same unused handling.
            foreach (var bntObj in BntBacnetObjContent.Where(o => o.CorrespondingEntry == null))
            {
                UnusedBntFound(bntObj);
            }

            return TaskResult.Success;
        }

        /// <summary>
        /// Asks at most once per Relate call. With three unused objects, for example, the dialog
        /// appears for the first, and the cached answer decides the other two. Any answer other
        /// than Yes keeps the objects.
        /// </summary>
        protected void UnusedBntFound(BacnetObject bntObj)
        {
            if (deleteUnused == null)
            {
                var result = QuestionUserDeleteUnusedBntObjects();
                deleteUnused = result.Result == System.Windows.Forms.DialogResult.Yes;
            }
            if (deleteUnused.Value)
            {
                Relation.RemoveEntry(bntObj, FileSource.Bnt);
            }
        }

        /// <summary>
        /// Raises Inform synchronously with a Yes/No/Cancel question naming the configured Bnt
        /// file. The handlers set the answer on the args, which are returned so the caller can read
        /// Result.
        /// </summary>
        protected VerificationYesNoCancelEventArgs QuestionUserUnexpectedEmptyRelations()
        {
            MessageText headLine = new MessageText("@UnexpectedEmptyBacnet", Common.Properties.SerializedSettings.Instance.BacnetProps.BntFile);
            MessageText question = new MessageText("@UpdateQuestion");

            var ve = new VerificationYesNoCancelEventArgs(headLine, question, System.Windows.Forms.MessageBoxIcon.Question);

            OnInform(ve);
            return ve;
        }

        protected VerificationYesNoEventArgs QuestionUserDeleteUnusedBntObjects()
        {
            MessageText headLine = new MessageText("@UnusedObjects", Common.Properties.SerializedSettings.Instance.BacnetProps.BntFile);
            MessageText question = new MessageText("@UpdateQuestion");

            var ve = new VerificationYesNoEventArgs(headLine, question, System.Windows.Forms.MessageBoxIcon.Question);

            OnInform(ve);
            return ve;
        }

        /// <summary>
        /// Backing field for Inform, touched only by the accessors and OnInform.
        /// </summary>
        private EventHandler<AbstractInformEventArgs> informDelegate;

        public event EventHandler<AbstractInformEventArgs> Inform
        {
            // Lock-free add: builds the combined delegate from the value read and swaps it in with
            // CompareExchange. It retries if another thread changed the field between the read and
            // the swap.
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
            // Same retry loop as add, using Delegate.Remove.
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
            // The local copy makes the null check and the call use the same delegate even if
            // another thread changes the field in between.
            EventHandler<AbstractInformEventArgs> handler = informDelegate;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
