/*
 * Base for a wizard step. It creates the step's form on the first GetForm call and reuses it after
 * that, sets Back on each call, and lets subclasses refill the form in ActivateForm. By default
 * the step always proceeds.
 */
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Setup.Wizard
{
	public abstract class BaseWizard : IStep
	{
		protected readonly FormInfo _forminfo;
		protected BaseForm _window;

		public BaseWizard(FormInfo forminfo)
		{
			_forminfo = forminfo;
		}

		protected abstract BaseForm CreateForm();

		public virtual bool PreActivate()
		{
			return true;
		}

		public Form GetForm(bool isBackValid)
		{
			if (_window == null)
			{
				_window = CreateForm();
			}

			_window.BackEnabled = isBackValid;
			ActivateForm();
			return _window;
		}

		protected virtual void ActivateForm() {}

		public virtual bool Proceeding(out string message)
		{
			message = null;
			return true;
		}

		public virtual void Proceeded() {}
	}
}
