/*
 * A multi-select menu for iteration scheduling lists: 11 types, with RankSubmenu added only when
 * rank options are given and ranking is visible. MoveToIterationMultiAction is the default entry.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationSchedulingListMultiActionMenu : MultiActionMenu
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

        public IterationSchedulingListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                // Registers the options so that resolving RankSubmenu can use them.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            SetDefaultActionItem<MoveToIterationMultiAction>();
        }
    }
}
