/*
 * Runs wizard steps in order as modal dialogs and supports going back. Each step can skip itself
 * in PreActivate, and skipped steps are never recorded. The dialog result decides the next move:
 * OK records the step and advances, Retry returns to the last completed step, and Cancel or Abort
 * ends the run with false. While a dialog is open, a CloseHandler hooked to its Closing event
 * checks the step before OK and asks for confirmation before cancelling, and can keep the window
 * open.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Setup.Wizard
{
    public class Sequence
    {
        private readonly string _appname;
        
        public Sequence() : this("Setup")
        {
        }
        public Sequence(string appname)
        {
            _appname = appname;
        }
        private readonly ArrayList _steps = new ArrayList();

        public void Add(IStep step)
        {
            _steps.Add(step);
        }

        public bool Execute()
        {
            int i = 0;
            // Indices of steps accepted with OK, so Retry can return to the previous shown step.
            var completedSteps = new Stack();

            while (i < _steps.Count)
            {
                IStep step = Step(i);
                if (step.PreActivate() == false)
                {
                    i++;
                    continue;
                }

                // The argument tells the step whether an earlier completed step exists to go back
                // to.
                Form window = step.GetForm(completedSteps.Count > 0);
                // The handler is attached only while the dialog is modal and detached afterwards.
                using (new CloseHandler(window, step, _appname)) window.ShowDialog();

                switch (window.DialogResult)
                {
                    case DialogResult.OK:
                        step.Proceeded();
                        completedSteps.Push(i);
                        i++;
                        break;
                    case DialogResult.Retry:
                        // Trace: steps A, B, C where B skips itself. A is accepted (push 0), B is
                        // skipped, and Retry on C pops 0, so A is shown again and B is never
                        // revisited.
                        i = (int)completedSteps.Pop();
                        break;
                    case DialogResult.Cancel:
                    case DialogResult.Abort:
                        return false;
                    default:
                        // Any other dialog result is rejected with an exception rather than
                        // ignored.
                        throw new ApplicationException(string.Format("Unsupported DialogResult: {0}", window.DialogResult));
                }
            }
            return true;
        }

        private IStep Step(int i)
        {
            return (IStep)_steps[i];
        }

        /// <summary>
        /// Validates and confirms closing of one step's dialog; setting e.Cancel keeps the dialog
        /// open.
        /// </summary>
        class CloseHandler : IDisposable
        {
            private Form _window;
            private IStep _step;
            private readonly string _appname;
            private System.ComponentModel.CancelEventHandler _handler;

            public CloseHandler(Form window, IStep step, string appname)
            {
                _window = window;
                _step = step;
                _appname = appname;
                _handler = WindowClosing;
                _window.Closing += _handler;
            }
            
            #region IDisposable Members

            public void Dispose()
            {
                // The null check makes a second Dispose harmless.
                if (_handler != null)
                {
                    _window.Closing -= _handler;
                    _handler = null;
                }
            }

            #endregion

            public void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                switch (_window.DialogResult)
                {
                    case DialogResult.OK:
                        string message = null;
                        // If the step refuses, its message is shown as a warning and the close is
                        // cancelled, so the user stays on the step.
                        if (_step.Proceeding(out message) == false)
                        {
                            MessageBox.Show(_window, message, string.Format("{0} cannot proceed", _appname), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                            break;
                        }

                        // A non-empty message from an accepting step becomes a Yes/No question,
                        // and any answer other than Yes keeps the dialog open.
                        if (message != null && message.Length > 0)
                        {
                            var result = MessageBox.Show(_window, message + GlobalBase.ProceedPrompt, _appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            e.Cancel = result == DialogResult.Abort || result == DialogResult.Cancel || result == DialogResult.No;
                        }
                        break;
                    case DialogResult.Abort:
                    case DialogResult.Cancel:
                        // Quitting needs confirmation; No cancels the close and keeps the wizard
                        // running.
                        if (MessageBox.Show(_window, string.Format("Do you really want to quit {0}?", _appname),
                            "Confirm Cancellation Request", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        break;
                }
            }
        }
    }
}
