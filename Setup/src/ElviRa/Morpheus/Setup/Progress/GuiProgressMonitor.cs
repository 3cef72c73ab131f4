using System;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Wizard;
using System.Collections;
using System.Text;
using System.Threading;
using System.Data.SqlClient;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Progress
{
    /// <summary>
    /// A progress monitor which is shown to the user in a window.
    /// </summary>
    public class GuiProgressMonitor : DisposableProgressMonitor
    {
        private readonly FormInfo _forminfo;
        private string _title;
        private ProgressForm _window;
        private Logger _logger;

        private string _tabs = String.Empty;
        private ArrayList _actiontexts = new ArrayList(8);
        public bool SuppressMessageBox = false;

        /// <summary>
        /// Create a new <code>GuiProgressMonitor</code>.
        /// </summary>
        /// <param name="title">The text to display to the user when monitor is opened.</param>
        public GuiProgressMonitor(FormInfo forminfo, string title, Logger logger)
        {
            _forminfo = forminfo;
            _title = title;
            _logger = logger;
            
            logger.WriteLine(_title);

            // The form gets its own UI thread and message loop so it stays responsive while setup
            // work runs on the calling thread.
            Thread t = new Thread(Run);
            t.Start();
            // Spins until Run has assigned the form, so later calls find a window to talk to.
            while (_window == null)
                Thread.Sleep(0);
        }

        /// <param name="ex">The exception that may apply to this message</param>
        public override void Message(String msg, Severity sev, Exception ex)
        {
            // The format puts the indent tabs between the severity and the message, e.g.
            // "Info:\t\tCopying files".
            _logger.WriteLine(String.Format("{0}:{2} {1}", sev, msg, _tabs));

            // Each indent level keeps one line of action text; a message replaces the line of the
            // current level.
            if (_actiontexts.Count == 0)
                _actiontexts.Add(msg);
            else
                _actiontexts[_actiontexts.Count - 1] = msg;

            if (_window != null)
                _window.SetActionText(ActionText);

            if (SuppressMessageBox)
                return;

            // Only non-Info messages pop up a box, and the box blocks this calling thread until
            // dismissed.
            if (sev != Severity.Info)
            {
                string title = String.Empty;
                MessageBoxIcon icon = MessageBoxIcon.None;
                switch (sev)
                {
                    case Severity.Warning:
                        title = "Warning";
                        icon = MessageBoxIcon.Exclamation;
                        break;

                    case Severity.Error:
                        title = "Error";
                        icon = MessageBoxIcon.Error;
                        break;

                    case Severity.Fatal:
                        title = "Fatal Error";
                        icon = MessageBoxIcon.Error;
                        break;
                }

                string text = msg;
                if (ex != null)
                    text = String.Format("{0}\n\n{1}", msg, GetExceptionMessage(ex));
                
                MessageBox.Show(_window, text, title, MessageBoxButtons.OK, icon);
            }
        }

        /// <summary>
        /// Indent the informational messages.
        /// Clears the work message.
        /// </summary>
        public override void Indent()
        {
            // Each indent adds one tab and opens a fresh, empty action line for the new level.
            _tabs = new string('\t', _tabs.Length + 1);
            _actiontexts.Add(String.Empty);
        }

        /// <summary>
        /// Outdent the informational messages.
        /// Clears the work message.
        /// </summary>
        public override void Outdent()
        {
            // Must pair with Indent; outdenting at level zero makes a negative length and throws.
            _tabs = new string('\t', _tabs.Length - 1);
            _actiontexts.RemoveAt(_actiontexts.Count - 1);
        }

        /// <summary>
        /// Get the exception message.
        /// Wrap SQL exceptions to include the stored procedure and line number.
        /// </summary>
        /// <param name="e">exception to get message on</param>
        /// <returns>Exception message</returns>
        private string GetExceptionMessage(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            // Walks the whole inner exception chain, one formatted entry per line.
            while (e != null)
            {
                sb.Append(FormattedExceptionMessage(e)).Append("\r\n");
                e = e.InnerException;
            }
            return sb.ToString();
        }

        /// <summary>
        /// This returns the exception message with customized SQL exception
        /// </summary>
        /// <param name="e">exception to format</param>
        /// <returns>formatted exception message</returns>
        private string FormattedExceptionMessage(Exception e)
        {
            if (e is SqlException) // we unpack the Sql error messages specially
            {
                SqlException se = (SqlException)e;
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < se.Errors.Count; i++)
                {
                    SqlError err = se.Errors[i];
                    if (i > 0)
                        sb.Append("\r\n");
                    // The procedure and line prefix is added only when there is a procedure name
                    // or the line is other than 1.
                    if (err.Procedure.Length != 0 || err.LineNumber != 1)
                        sb.AppendFormat("[{0}] line {1}: ", err.Procedure, err.LineNumber);

                    sb.Append(err.Message);
                }

                return sb.ToString();
            }

            return e.Message;
        }

        /// <summary>
        /// Prepare the monitor for a certain number of internal steps.
        /// </summary>
        /// <param name="stepcount">The number of steps which will be performed.</param>
        public override void PrepareSteps(int stepcount)
        {
            if (_window != null)
                _window.PrepareProgressBar(stepcount);
        }
        /// <summary>
        /// Mark a single step is complete.
        /// </summary>
        public override void StepForward()
        {
            if (_window != null)
                _window.AdvanceProgressBar(1);
        }
        /// <summary>
        /// Mark that a single step is incomplete.
        /// </summary>
        public override void StepBackward()
        {
            if (_window != null)
                _window.AdvanceProgressBar(-1);
        }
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
        /// This method starts the <code>GuiProgressMonitor</code> window.
        /// It should not return until the monitor is closed.
        /// </summary>
        private void Run()
        {
            _window = new ProgressForm(_title, _forminfo) { HelpImageResourceName = "etl-only" };
            Application.Run(_window);
            // Cleared once the message loop ends, so later calls skip the closed form.
            _window = null;
        }
        /// <summary>
        /// Ensure that all resources are released, and
        /// the progress monitor window is closed. This
        /// method should return immediately.
        /// </summary>
        public override void Dispose()
        {
            ProgressForm window = _window;
            if (window != null)
            {
                // Closing before the handle exists would not reach the form, so this waits for
                // creation first.
                while (!window.Created && !window.IsDisposed)
                    Thread.Sleep(0);
                window.SafeClose();
                _window = null;
            }
        }

        /// <summary>
        /// Joins the per-level action lines, one level per line, for the progress form text box.
        /// </summary>
        private string ActionText
        {
            get
            {
                StringBuilder actionText = new StringBuilder(1024);
                for (int i = 0; i < _actiontexts.Count; i++)
                {
                    if (i > 0) actionText.Append("\r\n");
                    actionText.Append((string)_actiontexts[i]);
                }
                return actionText.ToString();
            }
        }
    }
}
