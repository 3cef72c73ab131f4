/*
 * A multi-select menu for iteration planning member lists, made of 11 types with an optional
 * RankSubmenu at the end. The default item is MoveToIterationMultiAction, which is in the list, so
 * GetDefaultActionItem never needs its fallback here.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationPlanning_MemberListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
           new[] { 
               typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction), 
               typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
               typeof(QuickSignupMultiAction),
               typeof (AssignToOwners), typeof (UnassignOwners),
               typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction),
               typeof(DeleteMultiAction)
           };

        public IterationPlanning_MemberListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                // Makes the options available when RankSubmenu is resolved.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            SetDefaultActionItem<MoveToIterationMultiAction>();
        }
    }
}
