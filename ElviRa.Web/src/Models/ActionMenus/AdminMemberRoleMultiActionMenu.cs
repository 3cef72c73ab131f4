/*
 * Multi-action menu holding only AssignProjectRole, which the constructor also makes the default
 * action item.
 */
namespace ElviRa.Web.Models.ActionMenus {

    public class AdminMemberRoleMultiActionMenu : MultiActionMenu {
        public AdminMemberRoleMultiActionMenu() : base(ActionItemTypes)
        {
           SetDefaultActionItem<AssignProjectRole>();

        }
        private static readonly System.Type[] ActionItemTypes = new[] { typeof(AssignProjectRole) };

    }
}
