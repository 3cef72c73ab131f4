/*
 * Wraps three optional delegates as an install step, so ad hoc actions can join a sequence with
 * execute, commit and rollback behaviour.
 */
using System;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install {
    public class LambdaInstallStep : InstallStep {
        private readonly string _description;
        private readonly Action _execute;
        private readonly Action _commit;
        private readonly Action _rollback;

        /// <summary>
        /// Any of the actions may be null; the description appears only in progress messages.
        /// </summary>
        public LambdaInstallStep(string description, Action execute, Action commit, Action rollback) {
            _description = description;
            _execute = execute;
            _commit = commit;
            _rollback = rollback;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            // Progress advances even when an action is missing, which keeps the count in line with
            // the default StepCount of two.
            if (_execute == null) return;
            monitor.Message("Execute " + _description);
            _execute();
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            if (_commit == null) return;
            monitor.Message("Commit " + _description);
            _commit();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            if(_rollback == null) return;
            monitor.Message("Rollback " + _description);
            _rollback();
        }
    }
}
