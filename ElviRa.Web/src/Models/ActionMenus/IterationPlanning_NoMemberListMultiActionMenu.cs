/*
 * Like the member-list planning menu, but without UnassignOwners, which leaves 10 types plus an
 * optional RankSubmenu. The default item is MoveToIterationMultiAction.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationPlanning_NoMemberListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
           new[] { 
               typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction), 
               typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
               typeof(QuickSignupMultiAction), typeof (AssignToOwners),
               typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction),
               typeof(DeleteMultiAction)
           };

        public IterationPlanning_NoMemberListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                // The options must be registered for RankSubmenu's constructor to receive them.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            SetDefaultActionItem<MoveToIterationMultiAction>();
        }
    }
}
