/*
 * True when the scope context holds at least one entry, using LINQ Count() on it. ContextManager
 * must be injected before Evaluate runs.
 */
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ScopeContextIsNotEmptyPredicateController : IPredicateController, INeedContextManager
    {
        public bool Evaluate()
        {
            return ContextManager.ScopeContext.Count() > 0;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
