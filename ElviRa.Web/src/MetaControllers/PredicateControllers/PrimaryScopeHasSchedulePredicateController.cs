/*
 * True when the context manager's PrimaryScopeSchedule reports IsNull as false. ContextManager
 * must be injected before Evaluate runs.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class PrimaryScopeHasSchedulePredicateController : IPredicateController, INeedContextManager
    {
        public bool Evaluate()
        {
            return !ContextManager.PrimaryScopeSchedule.IsNull;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
