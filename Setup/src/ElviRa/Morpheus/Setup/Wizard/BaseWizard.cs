/*
 * Base for each wizard step. The form is created on first request and then reused, so input
 * survives going back and forth, while Back enablement and ActivateForm are reapplied on every
 * request. Subclasses override PreActivate to skip the step, Proceeding to validate and Proceeded
 * to commit.
 */
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public abstract class BaseWizard : IStep
    {
        protected readonly FormInfo _forminfo;
        protected BaseForm _window;

        public BaseWizard(FormInfo forminfo)
        {
            _forminfo = forminfo;
        }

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

        protected abstract BaseForm CreateForm();

        protected virtual void ActivateForm()
        {
        }

        public virtual bool Proceeding(out string message)
        {
            message = null;
            return true;
        }

        public virtual void Proceeded() { }
    }

}
