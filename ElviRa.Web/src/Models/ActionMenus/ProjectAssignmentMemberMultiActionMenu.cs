/*
 * Multi-action menu whose single item, AssignMemberToProjectAction, is passed to the base and also
 * set as the default action item.
 */
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectAssignmentMemberMultiActionMenu : MultiActionMenu
    {
        public ProjectAssignmentMemberMultiActionMenu()
            : base(ActionItemTypes)
        {

            SetDefaultActionItem<AssignMemberToProjectAction>();
        }
        private static readonly System.Type[] ActionItemTypes = new[] { typeof(AssignMemberToProjectAction) };

    }
}
