/*
 * A menu item that runs the "QuickSignup" action. It appears only when quick actions are enabled
 * in the model configuration and is always enabled.
 */
using System.Web.Mvc;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ActionMenus
{
    public class QuickSignupMultiAction : MultiselectExecuteActionItem
    {
        public QuickSignupMultiAction() : base("QuickSignup")
        {
        }

        public override bool Visible
        {
            get { return Locator.Resolve<IModelConfiguration>().QuickActions.Enabled.Value; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'QuickSignup"; }
        }
    }
}
