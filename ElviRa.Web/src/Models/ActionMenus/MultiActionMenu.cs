/*
 * Base for multi-select menus that adds a settable button style and an optional script root.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MultiActionMenu : DefaultActionMenu
    {
        protected MultiActionMenu(IEnumerable<Type> actionItemTypes, string scriptRoot = null) : base(actionItemTypes, scriptRoot)
        {
        }

        /// <summary>
        /// Every new menu starts as inlinemultiaction until a caller sets another value.
        /// </summary>
        public ButtonClass.ButtonType ButtonType { get; set; } = ButtonClass.ButtonType.inlinemultiaction;
    }
}
