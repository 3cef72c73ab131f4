/*
 * Plain sequence that executes and commits its child steps in order through SequenceBase and rolls
 * back the executed ones in reverse, optionally gated by a condition.
 */
using System;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install {
    public class InstallSequence : SequenceBase {
        public InstallSequence() : this(null, null) {}
        public InstallSequence(string description) : this(description, null) { }
        public InstallSequence(Func<bool> condition) : this(null, condition) { }

        /// <summary>
        /// A null description becomes "Multiple installation steps", and a null condition means the
        /// steps always run.
        /// </summary>
        public InstallSequence(string description, Func<bool> condition) : base(description ?? "Multiple installation steps", condition) { }


        protected override void _Execute(ProgressMonitor monitor) {
            ExecuteSteps(monitor);
        }
        protected override void _Commit(ProgressMonitor monitor) {
            CommitSteps(monitor);
        }
        protected override void _Rollback(ProgressMonitor monitor) {
            RollbackSteps(monitor);
        }
    }
}
