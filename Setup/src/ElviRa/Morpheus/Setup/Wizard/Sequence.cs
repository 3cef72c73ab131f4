/*
 * Runs wizard steps in order as modal dialogs, returning true when all are done and false if the
 * user cancels. Each step may skip itself, and a stack of shown step indexes lets Back return to
 * the last step actually displayed. While a dialog is open, CloseHandler runs the step's
 * validation and confirmation prompts before the window may close.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class Sequence
	{
		private readonly string _appname;

		private IStep Step(int i)
		{
			return (IStep) _steps[i];
		}

		public void Add(IStep step)
		{
			_steps.Add(step);
		}

		private ArrayList _steps = new ArrayList();


		public Sequence() : this("Setup")
		{
		}

		public Sequence(string appname)
		{
			_appname = appname;
		}

		public bool Execute()
		{
			Stack progress = new Stack();

			int s = 0;
			while (s < _steps.Count)
			{
				IStep step = Step(s);

				// Skipped steps are never pushed, so Back passes over them. For example, with step
				// 1 skipped, Retry on step 2 pops 0 and returns to step 0.
				if (!step.PreActivate())
				{
					++s;
					continue;
				}

				// The argument tells the step whether any earlier step was accepted.
				Form window = step.GetForm(progress.Count > 0);
				// The Closing handler is attached only for this dialog and removed on dispose.
				using (new CloseHandler(window, step, _appname))
				{
					window.ShowDialog();
				}

				switch(window.DialogResult)
				{
					case DialogResult.OK:
						step.Proceeded();
						progress.Push(s);
						++s;
						break;
					case DialogResult.Retry:
						s = (int) progress.Pop();
						break;
					case DialogResult.Cancel:
					case DialogResult.Abort:
						return false;
					default:
						// Any dialog result other than OK, Retry, Cancel or Abort is treated as an
						// error.
						throw new ApplicationException(string.Format("Unsupported DialogResult: {0}", window.DialogResult));
				}
			}

			return true;
		}

		#region CloseHandler

		private class CloseHandler : IDisposable
		{
			private Form _window;
			private IStep _step;
			private readonly string _appname;
			private CancelEventHandler _handler;

			public CloseHandler(Form window, IStep step, string appname)
			{
				_window = window;
				_step = step;
				_appname = appname;
				_handler = new CancelEventHandler(WindowClosing);
				_window.Closing += _handler;
			}

			public void Dispose()
			{
				if (_handler != null)
				{
					_window.Closing -= _handler;
					_handler = null;
				}
			}

			public void WindowClosing(Object sender, CancelEventArgs e)
			{
				switch (_window.DialogResult)
				{
					case DialogResult.OK:
						string message;
						// A false result shows the message and cancels the close, keeping the
						// dialog open. A true result with a message is a warning the user can
						// confirm or decline.
						if (!_step.Proceeding(out message))
						{
							MessageBox.Show(_window, message, string.Format("{0} cannot proceed", _appname), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							e.Cancel = true;
							return;
						}
						if (message != null && message.Length > 0)
						{
							DialogResult result = MessageBox.Show(_window, message + "\n\nDo you want to proceed with installation regardless?", _appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							e.Cancel = (result == DialogResult.Abort || result == DialogResult.Cancel || result == DialogResult.No);
						}

						return;

					case DialogResult.Cancel:
					case DialogResult.Abort:
						if (MessageBox.Show(_window, string.Format("Do you really want to quit {0}?", _appname), "Confirm Cancellation Request", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							e.Cancel = true;
							return;
						}
						return;
				}
			}
		}

		#endregion CloseHandler
	}
}
