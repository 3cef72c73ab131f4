using System;
using ElviRa.Morpheus.Setup.Progress;

namespace ElviRa.Morpheus.Setup.Install
{
    /// <summary>
    /// A step necessary to achieve a portion of an installation or uninstallation.
    /// Subclasses should implement their own Execute, Commit and Rollback steps.
    /// </summary>
    /// <example>
    /// <code>
    /// //opening a connection:
    /// ProgressMonitor monitor = ...
    /// connstring = "Server=dbaserver; Database=CriticalData; Uid=peon; Pwd=letmein;";
    /// InstallStep tryConnecting = new OpenDbConnection(connstring);
    /// InstallStep installApp = new InstallApplication(...);
    /// try
    /// {
    ///     tryConnecting.ExecuteTransacted(monitor);
    /// }
    /// catch(Exception ex)
    /// {
    ///     Console.Error.WriteLine("Unable to install MyCoolApp. Details: " + ex.Message);
    ///     return 1;
    /// }
    /// connstring = GetConnStringFromConfig();
    /// tryConnecting.Execute(monitor);
    /// installApp.ExecuteTransacted(monitor);
    /// //only commit OpenDbConnection if the app installed properly
    /// //This could lead to bad state if the app didn't install properly but the connection string was used anyway
    /// tryConnecting.Commit(monitor);
    /// tryConnecting = null;
    /// return 0;
    /// </code>
    /// </example>
    public abstract class InstallStep
    {
        /// <summary>
        /// The Execute step of an install. should be committable or rollbackable.
        /// Executors should throw an exception if this step fails entirely.
        /// </summary>
        /// <param name="monitor">The monitor that will track the progress of this step.</param>
        public abstract void Execute(ProgressMonitor monitor);

        /// <summary>
        /// Commit the changes executed by this step.  Depending on the implementation,
        /// this might mean deleting an old version of something, or something more complex.
        /// </summary>
        /// <param name="monitor"></param>
        public abstract void Commit(ProgressMonitor monitor);

        /// <summary>
        /// Rollback the changes executed by this step. Should restore the state of the
        /// program's environment to its original configuration.
        /// </summary>
        /// <param name="monitor"></param>
        public abstract void Rollback(ProgressMonitor monitor);

        /// <summary>
        /// The default of 2 is one progress tick for Execute and one for Commit.
        /// </summary>
        public virtual int StepCount { get { return 2; } }

        /// <summary>
        /// Try executing, with the explicit understanding that if Execute throws an exception,
        /// all changes from this step's Execute step will be rolled back, and the exception
        /// propagated up the stack.
        /// </summary>
        /// <param name="monitor"></param>
        public virtual void ExecuteTransacted(ProgressMonitor monitor)
        {
            try
            {
                Execute(monitor);
            }
            catch (Exception e)
            {
                // The failure is reported before rollback begins. Subclasses change only this
                // message.
                monitor.Message(TransactionFailureMessage, ProgressMonitor.Severity.Error, e);
                try
                {
                    Rollback(monitor);
                }
                catch (Exception rollbackErrors)
                {
                    // When rollback also fails, both the execute error and the rollback errors are
                    // thrown together. Commit is never reached after an execute failure.
                    throw new ExecutePhaseErrors(e, rollbackErrors);
                }
                throw new ExecutePhaseErrors(e);
                
            }
            // Commit runs only when Execute completed without throwing. Errors from Commit
            // propagate and are not followed by a rollback.
            Commit(monitor);
        }

        protected virtual string TransactionFailureMessage
        {
            get
            {
                return "An error occurred during execution; installation will roll back.";
            }
        }
    }
}
