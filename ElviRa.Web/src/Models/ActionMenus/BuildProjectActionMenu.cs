/*
 * Builds the build-project row menu from four action types. Each type's constructor takes the
 * BuildProjectActionMenuDto given to Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildProjectActionMenu : ActionMenu
    {
        public BuildProjectActionMenu(BuildProjectActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }

        /// <summary>
        /// Static fields are initialized before any instance constructor runs, so the base call
        /// sees this array even though it is declared later.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(BuildProjectEditAction), typeof(BuildProjectInactivateAction), typeof(BuildProjectReactivateAction), typeof(BuildProjectDeleteAction)  };
    }
}
