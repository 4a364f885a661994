/*
 * Reads the DDC and BNT BACnet object files, matches their entries through a RelationSolver,
 * writes the solved entries back to the BNT file and records the matched BACnet object ids in the
 * relation table. DoAction runs the steps in a fixed order: it checks the files, reconciles the
 * reassign-id flag with the serialized settings, reads both files, configures the solver in
 * DefineJobs, solves, writes, and finally refills the relation table. DefineJobs has to run after
 * CheckAndUpdateReassignIdParameter, because it branches on param.ReassignIds and that check may
 * change it. Any exception during these steps is reported as an error message and makes the task
 * fail.
 */
namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    using System;
    using System.Collections.Generic;
    using Bacnet;
    using Bacnet.Entities;
    using Bacnet.Relation;
    using RelationBuilder = Bacnet.Relation.RelationBuilder;
    using RelationUpdater = Bacnet.Relation.RelationUpdater;
    using Bacnet.Types;
    using Common.Events;
    using Common.Properties;
    using Common.Validator;
    using Cmd.Params;
    using DataAccess;
    using SolviNor;

    /// <summary>
    /// Client logic to update BACnet object file.
    /// </summary>
    internal class UpdateBacnetCmd : AbstractCmd
    {
        private readonly BacnetParams param;
        private readonly RelationSolver solver;
        private readonly BacnetTypes types;
        private readonly Dictionary<BacnetId, BacnetId> relationTable;

        /// <summary>
        /// The solver is created per command, so the relators and updaters that DefineJobs adds
        /// belong to this instance only.
        /// </summary>
        public UpdateBacnetCmd(BacnetParams param)
        {
            this.param = param;
            this.types = param.Types;
            this.relationTable = param.RelationTable;
            solver = new RelationSolver();
        }

        private BacnetLogger Logger
        {
            get { return BacnetLogger.Instance; }
        }

        protected override ClassifiedMessageText StartText
        {
            get
            {
                return new ClassifiedMessageText("@StartBACnet",
                                                    new object[] { SerializedSettings.Instance.BacnetProps.BntFile });
            }
        }

        protected override TaskResult DoAction()
        {
            try
            {
                // A failed check has already been reported through OnInform, so the method only
                // returns the failure and reads nothing.
                if (!CheckFiles())
                {
                    return TaskResult.Failed;
                }

                // This may switch param.ReassignIds to true, which DefineJobs later uses to choose
                // its mergers and relators.
                if (!CheckAndUpdateReassignIdParameter())
                {
                    return TaskResult.Failed;
                }

                BacnetFileReaderWriter bacnetService = new BacnetFileReaderWriter(types);

                List<IBacnetFileEntry> ddcEntry =
                                bacnetService.Read(
                                    new BacnetFileReaderWriter.BacnetFile(param.BacnetDdcFile, FileSource.Ddc));

                List<IBacnetFileEntry> bntEntry =
                                bacnetService.Read(
                                    new BacnetFileReaderWriter.BacnetFile(param.BacnetBntFile, FileSource.Bnt));

                if (param.UpdateExisting)
                {
                    Logger.UpdatedBacnetFile();
                }
                else
                {
                    Logger.NewBacnetFile();
                }

                DefineJobs();

                // The handler is attached before Solve so that messages raised while solving reach
                // this command's listeners.
                solver.Inform += (sender, args) => OnInform(args);

                var result = solver.Solve(ddcEntry, bntEntry);

                // A result other than success is returned unchanged before anything is written, so
                // the BNT file and the relation table keep their previous contents.
                if (result != TaskResult.Success)
                {
                    return result;
                }

                var results = solver.GetResults();

                bacnetService.Write(
                    new BacnetFileReaderWriter.BacnetFile(param.BacnetBntFile, FileSource.Bnt), results);

                // The relation table is refreshed only after the write has returned without an
                // exception.
                UpdateRelationTable();

                Logger.WriteLogFile();
            }
            catch (Exception e)
            {
                // Reading, solving or writing can throw; the exception message is reported at
                // error level, and steps that already completed are not undone.
                var msg =
                    new ClassifiedMessageText(
                        "@ErrorDuringUpdate", new object[] { e.Message }, ClassifiedMessageText.Level.Error);
                
                OnInform(new InformEventArgs(msg));

                return TaskResult.Failed;
            }

            return TaskResult.Success;
        }

        /// <summary>
        /// Relators and updaters for text entries, undefined objects and device objects, plus the
        /// ClientObjRelator, are always added. The client-object merger and the BACnet object
        /// relator and merger depend on the id mode: without reassigning, the no-reassign variants
        /// keep ids fixed. With reassigning, the fix-id variants are used when
        /// BntUtils.GetFixFboxIds on the DDC file returns true, and the non-fix-id variants with a
        /// DefaultMerger for ClientObject are used otherwise.
        /// </summary>
        private void DefineJobs()
        {
            solver.AddRelator(new RelationBuilder.ClientObjRelator(param));

            solver.AddRelator(new RelationBuilder.DefaultRelator<TextEntry>(param));
            solver.AddRelator(new RelationBuilder.DefaultRelator<UndefinedObject>(param));
            solver.AddRelator(new RelationBuilder.DeviceObjectRelator(param));

            solver.AddUpdater(new RelationUpdater.DefaultMerger<TextEntry>());
            solver.AddUpdater(new RelationUpdater.DefaultMerger<UndefinedObject>());
            solver.AddUpdater(new RelationUpdater.DeviceObjectMerger(param));

            if (!param.ReassignIds)
            {
                solver.AddUpdater(new RelationUpdater.ClientObjFixIdMerger());
                solver.AddRelator(new RelationBuilder.BacnetObjNoReassignRelator(param));
                solver.AddUpdater(new RelationUpdater.BacnetObjNoReassignMerger(param));
            }
            else if (BntUtils.GetFixFboxIds(param.BacnetDdcFile))
            {
                solver.AddUpdater(new RelationUpdater.ClientObjFixIdMerger());
                solver.AddRelator(new RelationBuilder.BacnetObjFixIdRelator(param));
                solver.AddUpdater(new RelationUpdater.BacnetObjFixIdMerger(param));
            }
            else
            {
                solver.AddUpdater(new RelationUpdater.DefaultMerger<ClientObject>());
                solver.AddRelator(new RelationBuilder.BacnetObjNonFixIdRelator(param));
                solver.AddUpdater(new RelationUpdater.BacnetObjNonFixIdMerger(param));
            }
        }

        private void UpdateRelationTable()
        {
            // The table is cleared first, so pairs from an earlier run do not remain.
            relationTable.Clear();

            foreach (var relation in solver.GetRelations())
            {
                // Only relations whose key and value are both BacnetObject are kept, each stored
                // as the key's (Type, Index) mapped to the value's (Type, Index).
                if (relation.Key is BacnetObject && relation.Value is BacnetObject)
                {
                    var first = (relation.Key as BacnetObject);
                    var second = (relation.Value as BacnetObject);

                    relationTable.Add(new BacnetId(first.Type, first.Index), new BacnetId(second.Type, second.Index));
                }
            }
        }

        /// <summary>
        /// Cases: equal flags return true with nothing changed. If the settings reassign but the
        /// parameter does not, the parameter is forced to true. If the parameter reassigns but the
        /// settings do not, the check fails with an error only when an existing file is being
        /// updated, and succeeds otherwise.
        /// </summary>
        private bool CheckAndUpdateReassignIdParameter()
        {
            bool serializedReassignIds = SerializedSettings.Instance.BacnetProps.ReassignIds;

            if (param.ReassignIds == serializedReassignIds)
            {
                return true;
            }

            // Ids are reassigned in the existing settings, so they are reassigned here too.
            if (!param.ReassignIds && serializedReassignIds)
            {
                param.ReassignIds = true;

                return true;
            }
            
            // User wants to reassign ids and the existing settings don't.
            if (param.ReassignIds && !serializedReassignIds)
            {
                // Updating an existing file is not possible.
                // We don't know if some field information maybe would be lost.
                if (param.UpdateExisting)
                {
                    var msg = new InformEventArgs(
                            new ClassifiedMessageText("@ReassignActivationError" , ClassifiedMessageText.Level.Error));
                    OnInform(msg);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The DDC file is always required, while a missing BNT file is accepted unless
        /// UpdateExisting is set.
        /// </summary>
        private bool CheckFiles()
        {
            if (!DdcFileExists())
            {
                return false;
            }

            if (param.UpdateExisting && !BntFileExists())
            {
                return false;
            }

            return true;
        }

        private bool DdcFileExists()
        {
            var validator = new FileValidator(param.BacnetDdcFile);

            if (!validator.IsValid())
            {
                // The message shows the file name from the serialized settings, not the path held
                // in param.
                var msg = new ClassifiedMessageText(
                        "@NoSuchFile", new object[] { SerializedSettings.Instance.BacnetProps.DdcBntFile },
                        ClassifiedMessageText.Level.Error);
                
                OnInform(new InformEventArgs(msg));
                
                return false;
            }

            return true;
        }

        private bool BntFileExists()
        {
            var validator = new FileValidator(param.BacnetBntFile);

            if (!validator.IsValid())
            {
                var msg = new ClassifiedMessageText(
                        "@NoSuchFile", new object[] { SerializedSettings.Instance.BacnetProps.BntFile },
                        ClassifiedMessageText.Level.Error);
                
                OnInform(new InformEventArgs(msg));
                
                return false;
            }

            return true;
        }
    }
}
