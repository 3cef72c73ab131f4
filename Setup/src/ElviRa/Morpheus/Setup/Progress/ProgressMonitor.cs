using System;

namespace ElviRa.Morpheus.Setup.Progress
{
	/// <summary>
	/// This abstract class basically provides the interface supported
	/// by the ProgressMonitor for reporting progress of any kind.
	/// </summary>
    public abstract class ProgressMonitor
    {
        #region Severity
        /// <summary>
        /// Messages are reported with a severity.
        /// </summary>
        public enum Severity
        {
            /// <summary>
            /// Severity is informational.
            /// </summary>
            Info,
            /// <summary>
            /// Severity is a warning. Action can continue.
            /// </summary>
            Warning,
            /// <summary>
            /// Severity is a non-fatal error. Action may be able to continue.
            /// </summary>
            Error,
            /// <summary>
            /// Severity is a fatal error. Action should be aborted.
            /// </summary>
            Fatal
        }
        #endregion

        #region Message
        /// <summary>
        /// Relay a message to the user.
        /// </summary>
        /// <param name="msg">The message to be shown.</param>
        public void Message(string msg) { Message(msg, Severity.Info, null); }

        /// <summary>
        /// Relay a message to the user, typically coupled with a warning.
        /// </summary>
        /// <param name="msg">The message to be shown.</param>
        /// <param name="ex">The exception that is the source of the message.</param>
        public void Message(string msg, Exception ex) { Message(msg, Severity.Warning, ex); }

        /// <summary>
        /// Relay a message to the user.
        /// </summary>
        /// <param name="msg">The message to be shown.</param>
        /// <param name="sev">The severity of the message.</param>
        public void Message(string msg, Severity sev) { Message(msg, sev, null); }

        /// <summary>
        /// Relay a message to the user.
        /// </summary>
        /// <param name="msg">The message to be shown.</param>
        /// <param name="ex">The exception that is the source of the message.</param>
        /// <param name="sev">The severity of the message.</param>
        public abstract void Message(string msg, Severity sev, Exception ex);
        #endregion

        /// <summary>
        /// Indent any subsequent messages.
        /// </summary>
        public abstract void Indent();
        /// <summary>
        /// Outdent any subsequent messages.
        /// </summary>
        public abstract void Outdent();

        /// <summary>
        /// Prepare the monitor for a certain number of internal steps.
        /// </summary>
        /// <param name="stepcount">The number of steps which will be performed.</param>
        public abstract void PrepareSteps(int stepcount);
        /// <summary>
        /// Mark a single step is complete.
        /// </summary>
        public abstract void StepForward();
        /// <summary>
        /// Mark that a single step is incomplete.
        /// </summary>
        public abstract void StepBackward();

        /// <summary>
        /// Determines whether to show a 'Cancel' button. To show this button
        /// assign true to this instance variable.
        /// </summary>
        public abstract bool AbortEnabled { get; set; }
        /// <summary>
        /// Whether the user has requested to cancel the running process.
        /// With 'AbortEnabled' is false, this should always return false.
        /// </summary>
        public abstract bool AbortRequested { get; }
    }

	/// <summary>
	/// A const implementation of the progress monitor. Allows the ability
	/// to use the using syntax, and handle close operations.
	/// </summary>
    public abstract class DisposableProgressMonitor : ProgressMonitor, IDisposable
    {
        /// <summary>
        /// Gives the monitor a chance to close any screens and release resources.
        /// </summary>
        public abstract void Dispose();
    }
}
