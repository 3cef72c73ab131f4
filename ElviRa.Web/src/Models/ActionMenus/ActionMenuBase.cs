/*
 * Holds a menu's entries as two lists, ready-made node instances and node types, and builds the
 * full sequence on demand. Items yields the instances first and then resolves each type, either
 * through the service locator or through a resolver that Inject has built up. Derived menus fill
 * these lists with Add and can name the controller action that renders the menu with
 * SetMenuAction. Types are resolved only while Items is enumerated, so an Inject call made after
 * Add still reaches those types if it happens before enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ElviRa.Web.Controllers;
using ElviRa.ServiceLocator;
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class ActionMenuBase : IActionMenu
    {
        protected IEnumerable<Type> _actionItemTypes;
        private readonly IList<IMenuNode> _instances;
        private string _menuAction;
        private readonly string _scriptRoot;
        private IResolver _resolver;

        public string MenuAction
        {
            get { return _menuAction; }
        }

        public string ScriptRoot
        {
            get { return _scriptRoot; }
        }

        protected ActionMenuBase(IEnumerable<Type> items, string scriptRoot)
        {
            _actionItemTypes = items;
            _instances = new List<IMenuNode>();
            _scriptRoot = scriptRoot;
        }

        public IEnumerable<IMenuNode> Items
        {
            get
            {
                // Resolution is deferred, so every enumeration of Items calls Resolve again for
                // each type.
                return _instances.Concat(_actionItemTypes.Select(x => Resolve<IMenuNode>(x)));
            }
        }

        public int ItemCount
        {
            // Counts without resolving anything: 15 types plus 1 instance gives 16.
            get { return _actionItemTypes.Count() + _instances.Count; }
        }

        protected void Add(params Type[] types)
        {
            // Concat returns a new sequence and leaves the old one unchanged, so the static type
            // arrays that derived menus pass in are never modified.
            _actionItemTypes = _actionItemTypes.Concat(types);
        }

        protected void Add<T>() where T : IMenuNode
        {
            Add(typeof(T));
        }

        protected void Add(IMenuNode instance)
        {
            _instances.Add(instance);
        }

        protected void SetMenuAction(string actionName)
        {
            _menuAction = actionName;
        }

        protected void SetMenuAction(Expression<Func<ActionMenuController, ActionResult>> route)
        {
            // The expression body must be a method call, or the cast throws: c => c.Foo() stores
            // "Foo".
            _menuAction = ((MethodCallExpression)route.Body).Method.Name;
        }

        protected void Inject<T>(T dto) where T : class
        {
            // The first call starts a resolver from Locator, and each later call adds to the
            // existing one, so several values can be registered by type.
            _resolver = _resolver == null
                            ? Locator.With(typeof (T), dto)
                            : _resolver.With(typeof (T), dto);
        }

        protected T Resolve<T>(Type t) where T : class, IMenuNode
        {
            // Falls back to the plain Locator when nothing was injected.
            return _resolver != null 
                ? _resolver.Resolve<T>(t)
                : Locator.Resolve<T>(t);
        }
    }
}
