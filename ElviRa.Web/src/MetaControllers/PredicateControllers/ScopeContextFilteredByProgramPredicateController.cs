/*
 * True when the context manager's ScopeLabelContext differs from Oid.Null. Unlike its sibling
 * controllers, ContextManager here has a public getter.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class ScopeContextFilteredByProgramPredicateController : IPredicateController, INeedContextManager
    {
        public IContextManager ContextManager { get; set; }

        public bool Evaluate()
        {
            return ContextManager.ScopeLabelContext != Oid.Null;
        }
    }    
}
