/*
 * Runs a two-stage pipeline over a relation set built fresh from the DDC and BNT entry lists. All
 * registered relators run first to link entries, then all registered mergers fold DDC data into
 * the BNT side. Steps are registered through AddRelator and AddUpdater before Solve is called.
 * GetResults and GetRelations read the relation set that Solve creates, so they must only be
 * called after Solve. Inform events raised by each step are forwarded to this solver's
 * subscribers.
 */
using System;
using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationBuilder;
using ElveRo.PG5.DDC_Add_On.Bacnet.Relation.RelationUpdater;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Common.Events;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Relation
{
    /// <summary>
    /// Solver for relations between DDC <see cref="IBacnetFileEntry" />s and  BNT <see cref="IBacnetFileEntry" />s.
    /// </summary>
    internal class RelationSolver : IInform
    {
        private readonly List<IRelator> _preUpdaters;
        private readonly List<IMerger> _updaters;
        private IRelation _relations;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RelationSolver()

        {
            _preUpdaters = new List<IRelator>();
            _updaters = new List<IMerger>();
        }

        /// <summary>
        /// Start to relate and solve.
        /// </summary>
        /// <param name="ddcContent">DDC content</param>
        /// <param name="bntContent">BNT content</param>
        /// <returns></returns>
        internal TaskResult Solve(List<IBacnetFileEntry> ddcContent, List<IBacnetFileEntry> bntContent)
        {
            // Each call replaces the relation set, so the results of an earlier run are no longer
            // reachable afterwards.
            _relations = new ContentRelations(ddcContent, bntContent);

            foreach (IRelator relator in _preUpdaters)
            {
                IRelator r = relator;
                // Passes the step's messages on as if this solver had raised them.
                r.Inform += (sender, args) => OnInform(args);
                var result = relator.Relate(_relations);
                // The first non-success result ends the run. Later relators and all mergers are
                // skipped, but changes already made to the relation set stay in place.
                if (result != TaskResult.Success)
                {
                    return result;
                }
            }

            foreach (IMerger updater in _updaters)
            {
                IMerger u = updater;
                u.Inform += (sender, args) => OnInform(args);
                var result = updater.Merge(_relations);

                if (result != TaskResult.Success)
                {
                    return result;
                }
            }

            // If no steps are registered, the run still returns Success and leaves the relations
            // as they were built.
            return TaskResult.Success;
        }

        /// <summary>
        /// Get all BNT entries from the relations after updates.
        /// </summary>
        /// <returns>BNT entries after updates.</returns>
        internal List<IBacnetFileEntry> GetResults()
        {
            return _relations.GetBntEntries();
        }

        internal Dictionary<IBacnetFileEntry, IBacnetFileEntry> GetRelations()
        {
            return _relations.GetRelationTable();
        }

        internal void AddRelator(IRelator relator)
        {
            _preUpdaters.Add(relator);
        }

        internal void AddUpdater(IMerger updater)
        {
            _updaters.Add(updater);
        }

        /// <summary>
        /// Only the step lists are emptied, so the last Solve results stay readable.
        /// </summary>
        internal void ClearSteps()
        {
            _preUpdaters.Clear();
            _updaters.Clear();
        }

        public event EventHandler<AbstractInformEventArgs> Inform;

        protected virtual void OnInform(AbstractInformEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave it null.
            EventHandler<AbstractInformEventArgs> handler = Inform;
            handler?.Invoke(this, e);
        }
    }
}
