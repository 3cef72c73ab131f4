/*
 * Builds the goal action menu. The constructor gives the base a static list of seven action item
 * types, six of which take a GoalActionMenuDto in their constructors, and then passes the dto to
 * Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class GoalActionMenu : ActionMenu
    {
        public GoalActionMenu(GoalActionMenuDto dto) : base(ActionItemTypes)
        {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(GoalEditAction), typeof(GoalSummaryByProjectAction), typeof(GoalInactivateAction), typeof(GoalReactivateAction),
            typeof(GoalWatchAction), typeof(GoalUnwatchAction), typeof(GoalDeleteAction)
        };
    }
}
