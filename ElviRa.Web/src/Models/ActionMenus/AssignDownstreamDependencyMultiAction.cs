/*
 * A multiselect modal action for assigning downstream dependencies. It is licensed like its parent
 * submenu, and its dialog title is its own Tag passed through the localizer.
 */
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    public class AssignDownstreamDependencyMultiAction : MultiselectMvcModalActionItem
    {
        public AssignDownstreamDependencyMultiAction() : base("Dependencies", "AssignDownstream") {
            // Tag is read during construction. It returns a constant, so the title resolves
            // correctly even though it is taken from a virtual member.
            ModalPopupTitle = Locator.Resolve<ILocalizer>().Resolve(Tag);
            ModalDialogClass = "assign-dependencies";
        }

        public override bool Visible {
            get { return AssignDependenciesSubmenu.DependencyColumnName.IsLicensed(LicenseDimension.Named); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Assign Dependencies'Downstream"; }
        }
    }
}
