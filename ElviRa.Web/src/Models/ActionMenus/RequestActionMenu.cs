/*
 * Builds the request context menu from an ordered list of item types, including three Separator
 * entries, and registers the request's dto with the base menu.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
    public class RequestActionMenu : ActionMenu {
        public RequestActionMenu(RequestActionMenuDto dto) : base(ActionItemTypes) { Inject(dto); }

        /// <summary>
        /// Declared after the constructor but still set first, since static initializers run before
        /// any instance is built. Template-only and non-template entries share this list, and their
        /// Visible checks choose which of them appear.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(TemplateGenerateRequestAction),
            typeof(RequestEditAction),
            typeof(Separator),
            typeof(RequestGenerateStoryAction),
            typeof(RequestGenerateEpicAction),
            typeof(RequestGenerateDefectAction),
            typeof(RequestGenerateIssueAction),
            typeof(Separator),
            typeof(RequestCopyAction),
            typeof(RequestTemplateCopyAction),
            typeof(RequestInactivateAction),
            typeof(RequestReactivateAction),
            typeof(RequestDeleteAction),
            typeof(Separator),
            typeof(RequestWatchAction),
            typeof(RequestUnwatchAction)
        }; 
    }
}
