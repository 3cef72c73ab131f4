/*
 * True when the context manager's PrimaryScopeContext reports IsNull as false. ContextManager must
 * be injected before Evaluate runs.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class PrimaryScopeExistsPredicateController : IPredicateController, INeedContextManager
    {
        public bool Evaluate()
        {
            return !ContextManager.PrimaryScopeContext.IsNull;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
