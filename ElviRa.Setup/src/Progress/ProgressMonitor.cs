/*
 * Base for progress reporting. Overloads of Message funnel into one abstract method with a
 * severity and an optional exception. A shared Tabs object tracks nesting, and Section pairs a
 * message with an indent that is undone on dispose. Subclasses supply the output, step counting
 * and abort state, and the disposable variant adds Dispose.
 */
using System;
using ElviRa.Setup.Utility;
using ElviRa.Utility;

namespace ElviRa.Setup.Progress
{
    public abstract class ProgressMonitor
    {
        public enum Severity
        {
            Info = 0,
            Warning,
            Error,
            Fatal,
        }

        public void Message(string msg)
        {
            Message(msg, Severity.Info, null);
        }
        /// <summary>
        /// A message with an exception but no severity is treated as a Warning.
        /// </summary>
        public void Message(string msg, Exception ex)
        {
            Message(msg, Severity.Warning, ex);
        }
        public void Message(string msg, Severity sev)
        {
            Message(msg, sev, null);
        }
        public abstract void Message(string msg, Severity sev, Exception ex);

        /// <summary>
        /// Nesting depth shared with subclasses, which include it in their formatted lines.
        /// </summary>
        protected readonly Tabs _tabs = new Tabs();

        public virtual void Indent()
        {
            _tabs.Indent();
        }
        public virtual void Outdent()
        {
            _tabs.Outdent();
        }

        /// <summary>
        /// Logs the heading, indents, and returns an object that outdents when disposed, so a using
        /// block keeps indentation balanced even when an exception is thrown.
        /// </summary>
        public IDisposable Section(string msg)
        {
            Message(msg);
            Indent();
            return new OnDispose(Outdent);
        }

        public abstract void PrepareSteps(int stepcount);
        public abstract void StepForward();
        public abstract void StepBackward();

        public abstract bool AbortEnabled { get; set; }
        public abstract bool AbortRequested { get; }
    }

    public abstract class DisposableProgressMonitor : ProgressMonitor, IDisposable
    {
        public abstract void Dispose();
    }

}
