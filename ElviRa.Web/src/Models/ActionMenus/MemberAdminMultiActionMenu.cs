/*
 * Multi-action menu for member administration with five actions: assign default role, assign
 * manager, inactivate, reactivate and set notify-via-email. Assigning the default role is the
 * default action item.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class MemberAdminMultiActionMenu : MultiActionMenu
    {
        public MemberAdminMultiActionMenu()
            : base(ActionItemTypes)
        {
            SetDefaultActionItem<AssignDefaultRoleAction>();
        }

        /// <summary>
        /// Static field initializers finish before any instance is constructed, so declaring this
        /// array after the constructor still has it set when base receives it.
        /// </summary>
        private static readonly System.Type[] ActionItemTypes = new[]
                                                                    {
                                                                        typeof (AssignDefaultRoleAction),
                                                                        typeof (AssignManagerAction),
                                                                        typeof (MemberInactivateMultiAction),
                                                                        typeof (MemberReactivateMultiAction),
                                                                        typeof (SetNotifyViaEmailAction)
                                                                    };
    }
}
