/*
 * Builds a menu holding only the publish action; unlike the other menus, it takes no dto and calls
 * no Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
    public class PublishProjectActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(PublishProjectAction),
        };

        public PublishProjectActionMenu() : base(ActionItemTypes) { }
    }
}
