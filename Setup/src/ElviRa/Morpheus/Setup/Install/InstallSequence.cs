using System;
using System.Collections;
using ElviRa.Morpheus.Setup.Progress;

namespace ElviRa.Morpheus.Setup.Install
{
    /// <summary>
    /// A composite install step of which the top-level step is optionally conditional on some external predicate.
    /// InstallSequences should be constructed, with the appropriate installsteps added, but not executed until
    /// a test of some condition is met. For example, if newer files are to be installed, the condition would be
    /// whether the old files are older than the new.
    /// <code>
    /// InstallSequence copyWeb = new InstallSequence();
    /// copyWeb.Add(new CopyFile(source, dest));
    /// copyWeb.Add(new DeleteFile(source));
    /// copyWeb.Condition = delegate() { return !IsSourceFileNewerThanDestination(source,dest);};
    /// </code>
    /// A null condition means the sequence always executes.
    /// </summary>
	public class InstallSequence : InstallStep {
        /// <summary>
        /// Counts steps that were started, including one that threw, so commit and rollback reach
        /// exactly those steps.
        /// </summary>
        private int _executed;
        public Predicate Condition;
        protected ArrayList _steps = new ArrayList();
        private string _description = "Multiple installation steps";
        private bool _conditionresult = true;

        /// <summary>
        /// Create a new Install sequence with the default description.
        /// </summary>
        public InstallSequence() : this(null, null) { }

        /// <summary>
        /// Create a new Install sequence with a customized description.
        /// </summary>
        /// <param name="description"></param>
        public InstallSequence(string description) : this(description, null) { }

        /// <summary>
        /// Create a new Install sequence with the default description, conditionally executed.
        /// </summary>
        /// <param name="condition">The condition that determines whether this sequence executes.</param>
        public InstallSequence(Predicate condition) : this(null, condition) { }

        /// <summary>
        /// Create a new Install sequence with a customized description, conditionally executed.
        /// </summary>
        /// <param name="description">Description of this sequence for Logging</param>
        /// <param name="condition">The condition that determines whether this sequence executes.</param>
        public InstallSequence(string description, Predicate condition)
        {
            if (description != null)
            {
                _description = description;
            }
            Condition = condition;
        }

        /// <summary>
        /// Add the specified step to this sequence.
        /// </summary>
        /// <param name="step">The step to add.</param>
        public void Add(InstallStep step)
        {
            _steps.Add(step);
        }

        private InstallStep Step(int i)
        {
            return (InstallStep)_steps[i];
        }

        public virtual string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// The total is the sum of the children, which matches the progress ticks their Execute and
        /// Commit calls produce.
        /// </summary>
        public override int StepCount
        {
            get
            {
                int count = 0;
                for(int i=0;i<_steps.Count;i++)
                {
                    count += Step(i).StepCount;
                }
                
                return count;
            }
        }

        public override void Execute(ProgressMonitor monitor)
        {
            if (Condition != null)
            {
                monitor.Message(String.Format("Check condition {0}", Description));
                // The condition is evaluated once, at Execute. A false result makes Commit and
                // Rollback no-ops as well.
                _conditionresult = Condition();
                monitor.Indent();
                monitor.Message(_conditionresult.ToString());
                monitor.Outdent();
            }
            if (!_conditionresult)
            {
                return;
            }
            monitor.Message(String.Format("Execute {0}", Description));
            try
            {
                monitor.Indent();
                for (int i = 0; i < _steps.Count; i++)
                {
                    // Incremented before Execute so a step that fails partway is still rolled
                    // back.
                    _executed++;
                    Step(i).Execute(monitor);
                }
            }
            finally
            {
                monitor.Outdent();
            }
        }

        public override void Commit(ProgressMonitor monitor)
        {
            if (!_conditionresult)
            {
                return;
            }
            monitor.Message(String.Format("Commit {0}", Description));
            CommitPhaseErrors errors = null;
            try
            {
                monitor.Indent();
                // Every executed step is committed even if an earlier one fails. Errors are
                // gathered and thrown together after the loop.
                for (int i = 0; i < _executed; i++)
                {
                    try
                    {
                        Step(i).Commit(monitor);
                    }
                    catch (Exception ex)
                    {
                        monitor.Message("An error occurred during the commit phase; setup will continue.", ex);
                        if (errors == null)
                        {
                            errors = new CommitPhaseErrors();
                        }
                        errors.Add(ex);
                    }
                }
            }
            finally
            {
                monitor.Outdent();
            }
            if (errors != null)
            {
                throw errors;
            }
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            if (!_conditionresult)
            {
                return;
            }
            monitor.Message(String.Format("Rollback {0}", Description));
            MultipleException errors = null;
            try
            {
                monitor.Indent();
                // Rolls back in reverse order of execution, so later steps are undone before the
                // earlier steps they depend on.
                for (int i = _executed; i-- > 0; )
                {
                    try
                    {
                        Step(i).Rollback(monitor);
                    }
                    catch (Exception ex)
                    {
                        monitor.Message("An error occurred during the rollback phase; rollback will continue.", ex);
                        if (errors == null)
                        {
                            errors = new MultipleException();
                        }
                        errors.Add(ex);
                    }
                }
            }
            finally
            {
                monitor.Outdent();
            }
            if (errors != null)
            {
                throw errors;
            }
        }

        /// <summary>
        /// The predicate takes no arguments; anything it needs has to be captured when it is
        /// created.
        /// </summary>
        public delegate bool Predicate();
	}

    /// <summary>
    /// A transacted InstallSequence that also requires rollback if any error occurs during steps after a transaction commit.
    /// </summary>
    public class PostTransactionInstallSequence : InstallSequence
    {
        public PostTransactionInstallSequence(string description) : base(description)
        { }

        protected override string TransactionFailureMessage
        {
            get
            {
                return "An error occurred during execution; you will need to run setup again.";
            }
        }
    }
}
