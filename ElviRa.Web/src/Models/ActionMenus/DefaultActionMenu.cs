/*
 * Adds a chosen default entry to a menu. SetDefaultActionItem records a type, and
 * GetDefaultActionItem looks that type up among the menu's item types and resolves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class DefaultActionMenu : ActionMenuBase, IDefaultActionMenu
    {
        private Type _defaultActionItemType;

        protected DefaultActionMenu(IEnumerable<Type> items, string scriptRoot) : base(items, scriptRoot)
        {

        }

        public void SetDefaultActionItem<T>()
        {
            _defaultActionItemType = typeof(T);
        }

        public T GetDefaultActionItem<T>()
        {
            // When no default was set, or the set type is not in the list, the first type is used.
            // An empty type list makes First throw, and nodes added as instances are never
            // considered.
            var defaultActionItemType = _actionItemTypes
                .FirstOrDefault(type => type == _defaultActionItemType) ?? _actionItemTypes.First();

            // The cast to T throws if the resolved node is not a T.
            return (T)Resolve<IMenuNode>(defaultActionItemType);
        }
    }
}
