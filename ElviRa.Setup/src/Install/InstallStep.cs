/*
 * Base for every install step: Execute makes the change, Commit finalizes it and Rollback undoes
 * it, while ExecuteTransacted chains them for a single step.
 */
using System;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install {
    public abstract class InstallStep {
        public abstract void Execute(ProgressMonitor monitor);
        public abstract void Commit(ProgressMonitor monitor);
        public abstract void Rollback(ProgressMonitor monitor);

        /// <summary>
        /// Progress units the step reports, by default two, matching the StepForward calls in
        /// Execute and Commit.
        /// </summary>
        public virtual int StepCount { get { return 2; } }

        /// <summary>
        /// If Execute throws, the error is logged and Rollback runs. Then an ExecutePhaseErrors is
        /// thrown that holds the execute error plus any rollback error. Commit runs only after a
        /// successful Execute, and its errors propagate unwrapped.
        /// </summary>
        public virtual void ExecuteTransacted(ProgressMonitor monitor) {
            try {
                Execute(monitor);
            } catch (Exception executeException) {
                monitor.Message(TransactionFailureMessage, ProgressMonitor.Severity.Error, executeException);
                try {
                    Rollback(monitor);
                } catch (Exception rollbackException) {
                    throw new ExecutePhaseErrors(new []{executeException, rollbackException});
                }
                throw new ExecutePhaseErrors(new []{executeException});
            }
            Commit(monitor);
        }

        protected virtual string TransactionFailureMessage { get { return "An error occurred during execution; installation will roll back."; } }
    }
}
