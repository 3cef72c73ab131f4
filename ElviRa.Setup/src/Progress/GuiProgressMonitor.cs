/*
 * Shows setup progress in a ProgressForm that runs on its own UI thread, and also logs every
 * message. The constructor starts that thread and waits until the form exists. Later calls from
 * the worker thread reach the form through its marshalling methods. Messages form a stack of
 * action texts, one entry per indentation level, and the form shows the whole stack. Messages
 * above Info also raise a blocking message box unless SuppressMessageBox is set. Dispose waits
 * until the form's handle exists, then closes it across threads.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ElviRa.Setup.Utility;
using ElviRa.Setup.Wizard;

namespace ElviRa.Setup.Progress
{
    public class GuiProgressMonitor : DisposableProgressMonitor
    {
        private readonly FormInfo _forminfo;
        private string _title;
        private ProgressForm _window;
        /// <summary>
        /// One entry per indentation level; the last entry holds the latest message at the current
        /// depth.
        /// </summary>
        private readonly ArrayList _actiontexts = new ArrayList(8);
        private Logger _logger;
        /// <summary>
        /// When true, warnings and errors are only logged and shown in the action text, with no
        /// dialog.
        /// </summary>
        public bool SuppressMessageBox = false;

        public GuiProgressMonitor(FormInfo forminfo, string title, Logger logger)
        {
            _forminfo = forminfo;
            _title = title;
            _logger = logger;
            logger.WriteLine(_title);

            // Run creates the form and runs its message loop on this new thread; _window is
            // assigned there.
            var thread = new Thread(Run);
            thread.Start();

            // Spins, yielding with Sleep(0), until Run has assigned _window, so later calls find a
            // form instead of skipping their updates.
            while (_window == null)
            {
                Thread.Sleep(0);
            }
        }

        public override void Message(string msg, Severity sev, Exception ex)
        {
            _logger.WriteLine(string.Format("{0}:{2} {1}", sev, msg, _tabs));
            if (ex != null)
            {
                _logger.WriteLine(string.Format("{0}:{1} [{2}] {3}", sev, _tabs, ex.GetType(), ex.Message));
            }

            // Trace: Section("A") adds "A", and Indent then adds an empty slot, giving ["A",""]. A
            // following Message("B") overwrites that slot, giving ["A","B"], which displays as "A"
            // and "B" on two lines.
            if (_actiontexts.Count == 0)
            {
                _actiontexts.Add(msg);
            }
            else
            {
                _actiontexts[_actiontexts.Count - 1] = msg;
            }
            if (_window != null) _window.SetActionText(ActionText);

            if (SuppressMessageBox) return;

            // Severity is ordered Info < Warning < Error < Fatal, so every level except Info gets
            // a dialog.
            if (sev > Severity.Info)
            {
                string title = string.Empty;
                MessageBoxIcon icon = MessageBoxIcon.None;
                switch (sev)
                {
                    case Severity.Warning:
                        title = "Warning";
                        icon = MessageBoxIcon.Exclamation;
                        break;
                    case Severity.Error:
                        title = "Error";
                        icon = MessageBoxIcon.Hand;
                        break;
                    case Severity.Fatal:
                        title = "Fatal Error";
                        icon = MessageBoxIcon.Hand;
                        break;
                }

                string combinedMsg = msg;
                if (ex != null)
                {
                    combinedMsg = string.Format("{0}\n\n{1}", msg, GetExceptionMessage(ex));
                }

                // The window is the owner, but the box is shown on the calling thread and blocks
                // it until OK is pressed.
                MessageBox.Show(_window, combinedMsg, title, MessageBoxButtons.OK, icon);
            }
        }

        public override void Indent()
        {
            base.Indent();
            // The new empty slot keeps messages at the deeper level from overwriting the parent's
            // line.
            _actiontexts.Add(string.Empty);
        }

        public override void Outdent()
        {
            base.Outdent();
            // Drops the deeper level's line; each Outdent has to match an earlier Indent, and
            // Section's returned object keeps them paired.
            _actiontexts.RemoveAt(_actiontexts.Count - 1);
        }

        string GetExceptionMessage(Exception e)
        {
            var sb = new StringBuilder();
            // Walks the InnerException chain from the outermost exception inward, one line per
            // exception.
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                sb.Append(FormattedExceptionMessage(ex)).Append("\r\n");
            }
            return sb.ToString();
        }

        private string FormattedExceptionMessage(Exception e)
        {
            if (e is SqlException)
            {
                var se = (SqlException)e;
                var sb = new StringBuilder();
                for (int i = 0; i < se.Errors.Count; i++)
                {
                    var err = se.Errors[i];
                    if (i > 0) sb.Append("\r\n");
                    if (!string.IsNullOrEmpty(err.Procedure) || err.LineNumber > 1)
                    {
                        sb.AppendFormat("[{0}] line {1}: ", err.Procedure, err.LineNumber);
                    }
                    sb.Append(err.Message);
                }
                return sb.ToString();
            }
            return e.Message;
        }

        public override void PrepareSteps(int stepcount)
        {
            // Once the form has closed and Run has cleared _window, progress calls are ignored.
            if (_window != null) _window.PrepareProgressBar(stepcount);
        }

        public override void StepForward()
        {
            if (_window != null) _window.AdvanceProgressBar(1);
        }
        public override void StepBackward()
        {
            if (_window != null) _window.AdvanceProgressBar(-1);
        }

        public override bool AbortEnabled
        {
            get { return false; }
            set { /*nothing*/}
        }

        public override bool AbortRequested
        {
            get { return false; }
        }

        private void Run()
        {
            _window = new ProgressForm(_title, _forminfo);
            Application.Run(_window);
            // Application.Run returns when the form closes; clearing the field makes later updates
            // no-ops.
            _window = null;
        }

        public override void Dispose()
        {
            // Copied to a local because the UI thread may set _window to null at any moment.
            var window = _window;
            if (window != null)
            {
                // BeginInvoke inside SafeClose needs a created handle, so this waits until the
                // form is created, or already disposed.
                while (!window.Created && !window.IsDisposed)
                {
                    Thread.Sleep(0);
                }
                window.SafeClose();
                _window = null;
            }
        }


        /// <summary>
        /// Joins all levels with CRLF; with an empty stack the result is an empty string.
        /// </summary>
        private string ActionText
        {
            get
            {
                var sb = new StringBuilder(1024);
                for (int i = 0; i < _actiontexts.Count; i++)
                {
                    if (i > 0) sb.Append("\r\n");
                    sb.Append((string)_actiontexts[i]);
                }
                return sb.ToString();
            }
        }
    }
}
