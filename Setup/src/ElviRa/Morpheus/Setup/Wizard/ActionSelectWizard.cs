/*
 * Drives the action-choice step and keeps the choice in the shared ActionSelectContext. The step
 * is skipped unless the context lists more than one possible action. When the page is shown it
 * preselects the context's current action, and it requires some action to be chosen before moving
 * on. The choice is then written back to the context.
 */
using System;
using System.Linq;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class ActionSelectWizard : BaseWizard
    {
        readonly ActionSelectContext _ctx;

        public ActionSelectWizard(FormInfo forminfo, ActionSelectContext ctx) : base(forminfo)
        {
            _ctx = ctx;
        }

        protected ActionSelectForm Form { get { return (ActionSelectForm)(_window); } }

        protected override BaseForm CreateForm()
        {
            return new ActionSelectForm(_forminfo);
        }

        public override bool PreActivate()
        {
            // A real choice needs two or more possible actions, so with one or none the step is
            // not offered.
            return _ctx.PossibleActions.Count() > 1;
        }

        protected override void ActivateForm()
        {
            // An action other than these three leaves the buttons untouched, so Proceeding blocks
            // until the user picks one.
            switch (_ctx.Action)
            {
                case SetupAction.Install:
                    Form.DoInstall = true;
                    break;

                case SetupAction.Upgrade:
                    Form.DoUpgrade = true;
                    break;

                case SetupAction.Uninstall:
                    Form.DoUninstall = true;
                    break;
            }
        }

        public override bool Proceeding(out string message)
        {
            if (Form.DoUninstall || Form.DoUpgrade || Form.DoInstall)
            {
                message = null;
                return true;
            }
            else
            {
                message = "Please choose one of the available actions to perform.";
                return false;
            }
        }

        public override void Proceeded()
        {
            // The buttons are tested in the order Install, Upgrade, Uninstall, and the first
            // checked one wins.
            if (Form.DoInstall)
            {
                _ctx.Action = SetupAction.Install;
            }
            else if (Form.DoUpgrade)
            {
                _ctx.Action = SetupAction.Upgrade;
            }
            else if (Form.DoUninstall)
            {
                _ctx.Action = SetupAction.Uninstall;
            }
        }
    }
}
