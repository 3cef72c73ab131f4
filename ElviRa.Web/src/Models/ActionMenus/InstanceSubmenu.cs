/*
 * A submenu built from explicit node instances instead of resolved types. Items returns the
 * backing list itself, so nodes added later also appear.
 */
using System.Collections.Generic;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class InstanceSubmenu : ISubmenu
    {
        private readonly IList<IMenuNode> _instances;
        private IResolver _resolver;

        public abstract string Tag { get; }

        public abstract bool Visible { get; }

        public abstract bool Enabled { get; }

        protected InstanceSubmenu()
        {
            _instances = new List<IMenuNode>();
        }

        public void Add(IMenuNode instance)
        {
            _instances.Add(instance);
        }

        public IEnumerable<IMenuNode> Items
        {
            get { return _instances; }
        }

        protected void Inject<T>(T dto) where T : class
        {
            _resolver = _resolver == null
                            ? Locator.With(typeof(T), dto)
                            : _resolver.With(typeof(T), dto);
        }
    }
}
