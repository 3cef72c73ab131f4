using System;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Progress
{
	/// <summary>
	/// This is a progress monitor which does nothing.
	/// i.e. background profile
	/// </summary>
    public class InvisibleProgressMonitor : DisposableProgressMonitor
    {
        private readonly Logger _logger;
        private string _tabs = String.Empty;

        /// <summary>
        /// Create a new <code>InvisibleProgressMonitor</code>.
        /// </summary>
        public InvisibleProgressMonitor(string title, Logger logger)
        {
            _logger = logger;
            logger.WriteLine(title);
        }

        /// <param name="ex">The exception that may apply to this message</param>
        public override void Message(String msg, Severity sev, Exception ex)
        {
            _logger.WriteLine(String.Format("{0}:{2} {1}", sev, msg, _tabs));
        }

        /// <summary>
        /// Indent the informational messages.
        /// </summary>
        public override void Indent()
        {
            // Mirrors the window monitor's tab handling so log output is laid out alike.
            _tabs = new string('\t', _tabs.Length + 1);
        }

        /// <summary>
        /// Outdent the informational messages.
        /// </summary>
        public override void Outdent()
        {
            // Must pair with Indent; below zero the string length goes negative and throws.
            _tabs = new string('\t', _tabs.Length - 1);
        }

        /// <summary>
        /// Prepare the monitor for a certain number of internal steps.
        /// </summary>
        /// <param name="stepcount">The number of steps which will be performed.</param>
        public override void PrepareSteps(int stepcount) { }

        /// <summary>
        /// Mark a single step is complete.
        /// </summary>
        public override void StepForward() { }

        /// <summary>
        /// Mark that a single step is incomplete.
        /// </summary>
        public override void StepBackward() { }

        /// <summary>
        /// Determines whether to show a 'Abort' button. Change to true to
        /// show this button to the user.
        /// </summary>
        public override bool AbortEnabled
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Whether the user has requested to cancel the running process.
        /// With 'AbortEnabled' is false, this should always return false.
        /// </summary>
        public override bool AbortRequested { get { return false; } }

		/// <summary>
		/// Does nothing
		/// </summary>
        public override void Dispose() { }
	}
}
