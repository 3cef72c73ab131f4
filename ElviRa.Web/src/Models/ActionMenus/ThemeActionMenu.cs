/*
 * Builds the theme context menu from its ordered item types and passes the theme's dto to the base
 * menu; the listed theme actions take that dto in their constructors.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
    public class ThemeActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(ThemeAddChildAction), 
            typeof(ThemeEditAction),
            typeof(ThemeInactivateAction),
            typeof(ThemeReactivateAction), 
            typeof(ThemeDeleteAction),
            typeof(ThemeWatchAction),
            typeof(ThemeUnwatchAction)
        };

        public ThemeActionMenu(ThemeActionMenuDto dto)
            : base(ActionItemTypes) {
            Inject(dto);
        }
    }
}
