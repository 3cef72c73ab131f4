/*
 * The upstream counterpart of the downstream action. It has the same license check, dialog class
 * and localized-Tag title, and differs only in its action name and Tag.
 */
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    public class AssignUpstreamDependencyMultiAction : MultiselectMvcModalActionItem
    {
        public AssignUpstreamDependencyMultiAction() : base("Dependencies", "AssignUpstream") {
            ModalPopupTitle = Locator.Resolve<ILocalizer>().Resolve(Tag);
            // This class name is shared with the downstream action, so both modals get the same
            // styling hook.
            ModalDialogClass = "assign-dependencies";
        }

        public override bool Visible {
            get { return AssignDependenciesSubmenu.DependencyColumnName.IsLicensed(LicenseDimension.Named); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Assign Dependencies'Upstream"; }
        }
    }
}
