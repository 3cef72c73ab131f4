/*
 * A multi-select menu for tracking lists without members: 10 types, including AssignToOwners but
 * not UnassignOwners, and an optional RankSubmenu. InactivateMultiAction is the fixed default
 * item.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationTracking_NoMemberListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
            new[] { 
                typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction), 
                typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
                typeof (QuickSignupMultiAction), typeof (AssignToOwners),
                typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction),
                typeof(DeleteMultiAction)
                };
        
        public IterationTracking_NoMemberListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                // Registered so that RankSubmenu is built with these options.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            SetDefaultActionItem<InactivateMultiAction>();
        }
    }
}
