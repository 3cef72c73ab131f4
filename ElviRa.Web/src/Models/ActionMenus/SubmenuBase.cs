/*
 * Lets a submenu reuse full menu behaviour, including item types, injection and a default item,
 * while exposing the tag, visibility and enabled state of a single entry.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class SubmenuBase : DefaultActionMenu, ISubmenu
    {
        public abstract string Tag { get; }

        public abstract bool Visible { get; }

        public abstract bool Enabled { get; }

        protected SubmenuBase(IEnumerable<Type> actionItemTypes) : base(actionItemTypes, null)
        {

        }
    }
}
