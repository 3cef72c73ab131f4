/*
 * Base for menus without a script root: it hands its item types to DefaultActionMenu and passes
 * null as the script root.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class ActionMenu : DefaultActionMenu
    {
        protected ActionMenu(IEnumerable<Type> actionItemTypes)
            : base(actionItemTypes, null)
        {
        }
    }
}
