/*
 * Defers its child steps to the commit stage. Execute and rollback do nothing, and commit runs
 * every step through ExecuteStepsTransacted.
 */
using System;
using ElviRa.Setup.Progress;
namespace ElviRa.Setup.Install {

    public class CommitSequence : SequenceBase {
        public CommitSequence() : this(null, null) {}
        public CommitSequence(string description) : this(description, null) {}
        /// <summary>
        /// A null description becomes "Multiple commit steps"; the condition is passed to the base
        /// unchanged.
        /// </summary>
        public CommitSequence(string description, Func<bool> condition) : base(description ?? "Multiple commit steps", condition) {}

        protected override void _Execute(ProgressMonitor monitor) {}
        protected override void _Commit(ProgressMonitor monitor) { ExecuteStepsTransacted(monitor); }
        protected override void _Rollback(ProgressMonitor monitor) {}
    }

}
