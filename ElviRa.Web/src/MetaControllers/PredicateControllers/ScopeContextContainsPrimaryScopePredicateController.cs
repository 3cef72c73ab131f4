/*
 * True when the current scope context includes the primary scope context. Both are read from the
 * same context manager, which must first be set through the ContextManager setter.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ScopeContextContainsPrimaryScopePredicateController : IPredicateController, INeedContextManager
    {
        private IContextManager _contextManager;

        public bool Evaluate()
        {
            return _contextManager.ScopeContext.Contains(_contextManager.PrimaryScopeContext);
        }

        public IContextManager ContextManager
        {
            set { _contextManager = value; }
        }
    }
}
