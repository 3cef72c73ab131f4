/*
 * Builds the issue action menu. The base is given a static list of nine action item types, and
 * then the IssueActionMenuDto is passed to Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IssueActionMenu : ActionMenu
    {
        public IssueActionMenu(IssueActionMenuDto dto) : base(ActionItemTypes)
        {
            Inject(dto);
        }

        /// <summary>
        /// This field is static readonly, so it is initialized before any instance constructor
        /// runs, even though it is declared after the constructor.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(IssueEditAction), typeof(IssueGenerateStoryAction), typeof(IssueGenerateDefectAction),
            typeof(IssueCopyAction), typeof(IssueInactivateAction), typeof(IssueReactivateAction), typeof(IssueDeleteAction),
            typeof(IssueWatchAction), typeof(IssueUnwatchAction)
        };
    }
}
