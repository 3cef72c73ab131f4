/*
 * Builds the project context menu from a fixed, ordered list of action item types, then hands the
 * project's dto to the base menu.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
    public class ProjectActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(ProjectAddChildAction),
            typeof(ProjectMoveAction),
            typeof(ProjectEditAction),
            typeof(ProjectInactivateAction),
            typeof(ProjectReactivateAction),
            typeof(ProjectExportAction),
            typeof(ProjectDeleteAction)
        };

        public ProjectActionMenu(ProjectActionMenuDto dto)
            : base(ActionItemTypes) {
            // Runs only after the base constructor has taken the type list.
            Inject(dto);
        }
    }
}
