/*
 * Defines the environment action menu: a fixed list of two action item types plus the environment
 * data those items read.
 */
using System;
using System.Collections.Generic;
namespace ElviRa.Web.Models.ActionMenus
{
    public class EnvironmentActionMenu : ActionMenu
    {
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(EnvironmentInactivateAction),
            typeof(EnvironmentReactivateAction),
        };

        public EnvironmentActionMenu(EnvironmentActionMenuDto dto) : base(ActionItemTypes) {
            // Runs only after the base constructor has already received the type list.
            this.Inject(dto);
        }
    }
}
