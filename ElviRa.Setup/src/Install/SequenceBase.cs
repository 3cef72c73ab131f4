/*
 * Groups child steps and drives them through the execute, commit and rollback phases, using
 * counters that record how far each phase got. _executed counts every step whose Execute was
 * started, including one that threw, so rollback undoes steps in reverse starting from that one.
 * _committed trails _executed during commit. Commit and rollback keep going past failing steps and
 * throw one collected error at the end. All three public phases are gated by a condition that is
 * evaluated once and cached, so later phases agree with the first decision.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install {
    public abstract class SequenceBase : InstallStep, IEnumerable<InstallStep> {
        private readonly string _description;
        protected Func<bool> Condition;
        /// <summary>
        /// Null until the first phase asks; after that the cached result is reused.
        /// </summary>
        private bool? _conditionresult;

        protected SequenceBase(string description, Func<bool> condition) {
            _description = description ?? "Multiple steps";
            Condition = condition;
        }

        public void Add(InstallStep step) { _steps.Add(step); }

        protected InstallStep Step(int i) { return _steps[i]; }

        public virtual string Description { get { return _description; } }

        /// <summary>
        /// Sum of the children's counts, e.g. three plain steps report 6.
        /// </summary>
        public override int StepCount {
            get {
                int steps = 0;
                for (int i = 0; i < _steps.Count; i++) {
                    steps += Step(i).StepCount;
                }
                return steps;
            }
        }

        protected bool ConditionResult(ProgressMonitor monitor) {
            if (!_conditionresult.HasValue) {
                _conditionresult = CheckCondition(monitor);
            }
            return _conditionresult.Value;
        }

        private bool CheckCondition(ProgressMonitor monitor) {
            // No condition means the sequence always runs.
            if (Condition == null) return true;
            using (monitor.Section("Check condition " + Description)) {
                bool result = Condition();
                monitor.Message(string.Format("result = {0}", result));
                return result;
            }
        }

        /// <summary>
        /// Index of the next step to execute; a step counts as executed as soon as its Execute is
        /// called.
        /// </summary>
        private int _executed;
        private int _committed;

        protected readonly List<InstallStep> _steps = new List<InstallStep>();

        protected void ExecuteSteps(ProgressMonitor monitor) {
            // Repeated calls after all steps have run do nothing.
            if (_executed == _steps.Count) return;
            using (monitor.Section("Execute " + Description)) {
                while (_executed < _steps.Count) {
                    // The post-increment counts the step before it runs. For example, with three
                    // steps where the second fails, _executed is 2, and Rollback undoes steps 1
                    // and 0.
                    Step(_executed++).Execute(monitor);
                }
            }
        }

        protected void CommitSteps(ProgressMonitor monitor) {
            // Only steps that were executed and not yet committed are committed, in order.
            if (_committed == _executed) return;
            using (monitor.Section("Commit " + Description)) {
                CommitPhaseErrors errors = null;
                while (_committed < _executed) {
                    try {
                        Step(_committed++).Commit(monitor);
                    } catch(Exception e) {
                        monitor.Message("An error occurred during the commit phase; setup will continue.", e);
                        if (errors == null) {
                            errors = new CommitPhaseErrors();
                        }
                        errors.Add(e);
                    }
                }
                if (errors != null) {
                    throw errors;
                }
            }
        }

        protected void RollbackSteps(ProgressMonitor monitor) {
            // Rollback walks down from the last executed step and leaves _executed at zero, so a
            // second call does nothing.
            if (_executed == 0) return;
            using (monitor.Section("Rollback " + Description)) {
                RollbackPhaseErrors errors = null;
                while (_executed > 0) {
                    try {
                        Step(--_executed).Rollback(monitor);
                    } catch (Exception e) {
                        monitor.Message("An error occurred during the rollback phase; rollback will continue.", e);
                        if (errors == null) {
                            errors = new RollbackPhaseErrors();
                        }
                        errors.Add(e);
                    }
                }
                if (errors != null) {
                    throw errors;
                }
            }
        }

        /// <summary>
        /// Each child executes and commits on its own through ExecuteTransacted. A failure is
        /// collected while the remaining steps still run, and _committed counts only the successful
        /// ones.
        /// </summary>
        protected void ExecuteStepsTransacted(ProgressMonitor monitor) {
            using (monitor.Section("Executing " + Description)) {
                UninstallErrors errors = null;
                while (_executed < _steps.Count) {
                    try {
                        Step(_executed++).ExecuteTransacted(monitor);
                        ++_committed;
                    } catch (Exception e) {
                        monitor.Message("An error occurred during execution; setup will continue.", e);
                        if (errors == null) {
                            errors = new UninstallErrors();
                        }
                        errors.Add(e);
                    }
                }
                if (errors != null) {
                    throw errors;
                }
            }
        }

        public sealed override void Execute(ProgressMonitor monitor) {
            // The condition is checked, and cached, on the first of these three calls.
            if (ConditionResult(monitor)) _Execute(monitor);
        }

        public sealed override void Commit(ProgressMonitor monitor) {
            if (ConditionResult(monitor)) _Commit(monitor);
        }

        public sealed override void Rollback(ProgressMonitor monitor) {
            if (ConditionResult(monitor)) _Rollback(monitor);
        }

        protected abstract void _Execute(ProgressMonitor monitor);
        protected abstract void _Commit(ProgressMonitor monitor);
        protected abstract void _Rollback(ProgressMonitor monitor);

        public IEnumerator<InstallStep> GetEnumerator() {
            return _steps.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
